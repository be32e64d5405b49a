/*
 * Holds statement lines for one period together with a total. Nothing here sums Statements into
 * PeriodTotal, so the two agree only if the code that fills them keeps them so.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System;
    using System.Collections.Generic;

    public class NortecComputedStatementsWrapper
    {
        public DateTime PeriodStart { get; set; }
        public DateTime PeriodEnd { get; set; }
        public double PeriodTotal { get; set; }
        public List<NortecStatement> Statements { get; set; }
    }

    public class NortecStatement
    {
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public double Amount { get; set; }
    }
}
