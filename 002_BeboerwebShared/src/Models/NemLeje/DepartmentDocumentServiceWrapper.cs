namespace Beboerweb.Shared.Models.NemLeje
{
    using System.Collections.Generic;

    /// <summary>
    /// usually used to deserialize a wrapper at the top of a json object.
    /// not used anymore, but when we upgrade to getGS appversion 55
    /// and use POST method on the http call, we should make this not list on the lower level,
    /// so that a json response with one filelist object is understood by c# deserializer.
    /// </summary>
    public class DepartmentDocumentServiceWrapper
    {
        /// <summary>
        /// Deserializes a list here, so a response holding one file object instead of an array will
        /// not bind.
        /// </summary>
        public List< File> selectedFiles { get; set; }
    }
}
