namespace Beboerweb.Shared.RequestModels.Eltevia
{
    // used for getting the navigation items through the api
    public class GetNavigationRequestModel
    {

        /// <summary>
        /// Gets or sets the ExternalGroups.
        /// Only used when requesting navigation from an external middleware.
        /// </summary>
        public string[] ExternalGroups { get; set; }


        /// <summary>
        /// Channel and NavigationType are plain strings; no allowed values are checked here.
        /// </summary>
        public string Channel { get; set; }

        public string NavigationType { get; set; }
    }
}
