/*
 * Describes one menu entry and its nested entries. It holds a title, navigation type, URL, icon
 * and image, and the users or groups it applies to. Nesting is expressed both by ParentId and by
 * ChildItems, and an unset ParentId reads as 0.
 */
using System.Collections.Generic;


namespace Beboerweb.Shared.Models.Eltevia
{
    public class MenuNavigationItem
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string NavigationType { get; set; }
        public string Url { get; set; }
        public string Icon { get; set; }
        public string ExternalAccess { get; set; }
        public IList<UserOrGroup> UserOrGroup { get; set; }
        public string SystemName { get; set; }
        public string DesignTemplateUrl { get; set; }
        public int ParentId { get; set; }
        public IList<MenuNavigationItem> ChildItems { get; set; }
        public string ImageUrl { get; set; }
    }
}
