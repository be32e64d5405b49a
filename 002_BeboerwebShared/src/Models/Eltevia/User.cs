namespace Beboerweb.Shared.Models.Eltevia
{
    /// <summary>
    /// A user tied to a form; no member is read by the client.
    /// </summary>
    public class User
    {
    }
}
