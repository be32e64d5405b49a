namespace Beboerweb.Shared.RequestModels.Eltevia
{
    using System;

    /// <summary>
    /// Represents a type used send post requests to get items list api.
    /// </summary>
    public class GetItemsListRequestModel
    {
        /// <summary>Gets or sets the Amount. of Items to get</summary>
        public int? Amount { get; set; }

        /// <summary>Gets or sets the Category id.</summary>
        public int? CategoryId { get; set; }

        /// <summary>Gets or sets the title of the group to filter the items by.</summary>
        public string FilterbyGroupTitle { get; set; }

        /// <summary>
        /// Gets or sets the item to get. Known values:
        /// evt,artikkel,enkelt,avanceretGruppeDebat,avanceretDebat,sag,sagsbehandling,contentpages.
        /// </summary>
        public string Itemtype { get; set; }

        /// <summary>
        /// Gets or sets the NextUrl recieved from a previous call to get items
        /// Overrides <code>Skip</code>.
        /// </summary>
        public string NextUrl { get; set; }

        /// <summary>
        /// Gets or sets the OrderBy column.
        /// Unknown column names might cause debug errors or error/empty responses
        /// Known column names: Title, Created.
        /// </summary>
        public string OrderBy { get; set; }

        /// <summary>
        /// Gets or sets the OrderDirection. ("asc" or "desc").
        /// </summary>
        public string OrderDirection { get; set; }

        /// <summary>
        /// Gets or sets the QueryString.
        /// A KQL query
        /// If this property is set AND ANY OTHER METHOD PARAMETER IS SET,
        /// the method paramters of this method will be added to the querystring
        /// </summary>
        public string QueryString { get; set; }

        /// <summary>Gets or sets the Tags.</summary>
        public string[] Tags { get; set; }

        /// <summary>Gets or sets the UpdatedAfterDate.</summary>
        public DateTime? UpdatedAfterDate { get; set; }

        /// <summary>Gets or sets the UpdatedBeforeDate.</summary>
        public DateTime? UpdatedBeforeDate { get; set; }

        /// <summary>Gets or sets the UsergroupObject.</summary>
        public string UsergroupObject { get; set; }

        /// <summary>
        /// Gets or sets the UserId. This value get injected with the id of the user requesting the items,
        /// therefore it does not need to be sent manually.
        /// Used to calculate, for example, how many user comments there are on article X.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>Gets or sets a value indicating whether  ShowArchived.</summary>
        public bool ShowArchived { get; set; }

        /// <summary>
        /// Gets or sets the ExternalGroups.
        /// Only used when requeting items from an external middleware.
        /// </summary>
        public string[] ExternalGroups { get; set; }
    }
}
