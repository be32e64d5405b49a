/*
 * Maps a statement reply as a wrapper of header strings plus thirteen small classes, each holding
 * only a List<string> named Item. Every value, amounts and dates included, stays a string, so any
 * arithmetic or date handling needs parsing by the caller.
 */
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.NemLeje
{
    /// <summary>
    /// Each list-valued property is its own wrapper type rather than a bare list, so a value is
    /// reached through Property.Item, and both the wrapper and its list can be null.
    /// </summary>
    public class NortecStatementWrapper
    {
        public string ServerId { get; set; }
        public string Rate { get; set; }
        public string Session { get; set; }
        public string Return { get; set; }
        public string SettlementNext { get; set; }
        public string Digits { get; set; }
        public NortecSaldo Saldo { get; set; }
        public NortecSaldoPeriod SaldoPeriod { get; set; }
        public NortecCount Count { get; set; }

        public NortecFrom From { get; set; }

        public NortecTo To { get; set; }
        public NortecLocationText LocationText { get; set; }
        public NortecUnitText UnitText { get; set; }
        public NortecText Text { get; set; }
        public NortecAmount Amount { get; set; }
        public NortecDate Date { get; set; }
        public NortecPeriod Period { get; set; }
        public NortecSection Section { get; set; }
        /// <summary>
        /// Currency and Digits are plain strings, and nothing here applies them to the Amount
        /// items.
        /// </summary>
        public string Currency { get; set; }
        public NortecTexts Texts { get; set; }
        public string RetunTime { get; set; }
    }

    /// <summary>
    /// Nothing ties the Item lists' lengths to one another, so code that reads several of them by
    /// one index must check each Count first.
    /// </summary>
    public class NortecSaldo
    {
        public List<string> Item { get; set; }
    }

    public class NortecSaldoPeriod
    {
        public List<string> Item { get; set; }
    }

    public class NortecCount
    {
        public List<string> Item { get; set; }
    }

    public class NortecFrom
    {
        public List<string> Item { get; set; }
    }

    public class NortecTo
    {
        public List<string> Item { get; set; }
    }

    public class NortecLocationText
    {
        public List<string> Item { get; set; }
    }

    public class NortecUnitText
    {
        public List<string> Item { get; set; }
    }

    public class NortecText
    {
        public List<string> Item { get; set; }
    }

    public class NortecAmount
    {
        public List<string> Item { get; set; }
    }

    public class NortecDate
    {
        public List<string> Item { get; set; }
    }

    public class NortecPeriod
    {
        public List<string> Item { get; set; }
    }

    public class NortecSection
    {
        public List<string> Item { get; set; }
    }

    public class NortecTexts
    {
        public List<string> Item { get; set; }
    }
}
