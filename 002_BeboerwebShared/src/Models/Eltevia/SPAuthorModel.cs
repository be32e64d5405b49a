namespace Beboerweb.Shared.Models.Eltevia
{
    /// <summary>
    /// Author or editor of a document library item; no member is read by the client.
    /// </summary>
    public class SPAuthorModel
    {
    }
}
