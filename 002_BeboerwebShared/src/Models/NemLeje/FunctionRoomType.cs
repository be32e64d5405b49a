namespace Beboerweb.Shared.Models.NemLeje
{
    /// <summary>
    /// A code with display text, mirrored by the lower-case FunctionroomType further down.
    /// </summary>
    public class FunctionRoomType
    {
        public int Code { get; set; }

        public string Text { get; set; }
    }
}
