// Stand-in for the MatBlazor package (not served by the package registry), written from the client's uses.
// Only the enum values the client uses. Where a parameter may be left unset, the values start at 1 so
// that the unset default (0) means "none of these".
namespace MatBlazor
{
    public enum MatToastType { Success, Danger, Info, Warning, Dark }

    public enum MatToastPosition { TopCenter = 1 }

    public enum MatTooltipPosition { Left = 1, Right = 2 }

    public enum MatAppBarSectionAlign { End = 1 }

    public enum MatDrawerMode { Modal = 1 }
}
