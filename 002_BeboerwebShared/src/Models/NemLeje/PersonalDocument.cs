/*
 * Describes one document by file name, URL, category, date, source and number, with an
 * offer-document flag and an origin note.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System;


    public class PersonalDocument
    {
        public string Filename { get; set; }

        public string Url { get; set; }

        public string Category { get; set; }

        public DateTime Date { get; set; }

        public string Source { get; set; }

        public int DocNo { get; set; }

        public bool IsOfferDoc { get; set; }

        public string OriginNote { get; set; }


        /// <summary>
        /// These four tenancy flags are independent bools, and nothing here stops several being
        /// true at once or all being false.
        /// </summary>
        public bool IsCurrentTenant { get; set; }
        public bool IsBiTenancy { get; set; }
        public bool IsOldTenancy { get; set; }
        public bool IsCommingTenancy { get; set; }
    }
}
