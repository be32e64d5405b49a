/*
 * Shared layout state: child components set flags, then call MainLayoutStateHasChanged so the
 * layout re-renders.
 */
using System;

namespace Beboerweb.Client.Models {
    public class MainLayoutViewModel
    {
        public bool ShowBoardWebBtn { get; set; } = false;
        public bool DrawerOpened { get; set; } = false;
        public Action MainLayoutStateHasChanged { get; set; }
    }
}
