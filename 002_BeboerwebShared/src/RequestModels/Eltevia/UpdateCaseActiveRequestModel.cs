/*
 * Request body that sets the active flag of the case with the given Id.
 */
namespace Beboerweb.Shared.RequestModels.Eltevia
{
    public class UpdateCaseActiveRequestModel
    {
        public int Id { get; set; }

        public bool Active { get; set; }
    }
}
