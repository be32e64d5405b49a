/*
 * Holds one category record: its id and title, its parent category's id and name, three free-text
 * filter fields, and the names of the groups it is shared with.
 */
namespace Beboerweb.Shared.Models.Eltevia
{
    public class CategoryItem
    {

        public string FilterField1 { get; set; }
        public string FilterField2 { get; set; }
        public string FilterField3 { get; set; }
        public int Id { get; set; }
        public int ParentCategoryId { get; set; }
        public string ParentCategoryName { get; set; }
        public string Title { get; set; }
        public string ShareWithGroupNames { get; set; }

    }
}
