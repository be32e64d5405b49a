/*
 * Describes energy consumption data. CommonOverview lists a tenancy's meters with their counts and
 * gives per-type Resumes that set a week value against a comparison value. CommonValueSet carries
 * a measured series and a comparison series of CommonValue points, raw measurements with corrected
 * values, and meter links and ids. Counts and week values are decimal, while series and raw values
 * are double.
 */
using System;
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.Energy
{
    public class CommonMeter
    {
        public string type { get; set; }
        public string id { get; set; }

        public decimal count { get; set; }

        /// <summary>
        /// name and unit are internal, so only code inside this shared assembly can read or set
        /// them.
        /// </summary>
        internal string name { get; set; }

        internal string unit { get; set; }


    }
    public class CommonOverview
    {
        public List<CommonMeter> meters { get; set; }
        public string organisation { get; set; }
        public string tenancyid { get; set; }
        public List<EnergyTypeResumeListEntry> Resumes { get; set; }
    }
    public class EnergyTypeResumeListEntry
    {
        public string Link { get; set; }
        public string Type { get; set; }
        public decimal WeekValue { get; set; }
        public decimal WeekValueCompare { get; set; }

        public string unit { get; set; }
    }

    public class CommonValueSet
    {
        public string description { get; set; }
        public string unit { get; set; }
        public string descriptionCompare { get; set; }
        public List<CommonValue> values { get; set; }
        /// <summary>
        /// The comparison series has its own description, and nothing here requires it to match
        /// values in length or timestamps.
        /// </summary>
        public List<CommonValue> valuesCompare { get; set; }
        public List<string> meterLinks { get; set; }
        public List<RawValue> valuesRaw { get; set; }
        public List<string> MeterIDs { get; set; }
    }

    public class CommonValue
    {
        public double value { get; set; }
        public DateTime datetime { get; set; }
        public double pctOfMax { get; set; }
    }

    public class RawValue
    {
        public double Value { get; set; }
        /// <summary>
        /// Each raw measurement keeps both the measured Value and a CorrectedValue, so either one
        /// can be shown.
        /// </summary>
        public double CorrectedValue { get; set; }
        public DateTime MeasuredAt { get; set; }

        public int MeasurementID { get; set; }
    }



    public class EnergyImportResponse
    {
        public string status { get; set; }
    }


}
