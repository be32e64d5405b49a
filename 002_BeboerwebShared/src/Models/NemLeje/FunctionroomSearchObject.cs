/*
 * A function room as found by a search, with flags for how it matched, its images, documents and
 * checked dates, plus a small type class.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System;
    using System.Collections.Generic;

    public class FunctionRoomSearchObject
    {
        /// <summary>
        /// room may be null if a search object is built without one.
        /// </summary>
        public FunctionRoom room { get; set; }

        public bool matchsearch { get; set; }

        public bool freeOnDate { get; set; }

        public bool enoughRoom { get; set; }

        public bool matchRoomType { get; set; }

        public bool icanWish { get; set; }

        public bool isinternal { get; set; }

        public int c { get; set; }

        public int d { get; set; }

        public int t { get; set; }

        public List< File> images { get; set; }

        public List< File> documents { get; set; }

        public List<DateTime> datesChecked { get; set; }
    }

    /// <summary>
    /// FunctionroomType uses lower-case members and is separate from FunctionRoomType, which has
    /// Code and Text.
    /// </summary>
    public class FunctionroomType
    {
        public string text { get; set; }

        public int code { get; set; }
    }
}
