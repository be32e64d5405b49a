/*
 * Adds a CaseActive flag to all fields of SaveCommentsRequestModel.
 */
namespace Beboerweb.Shared.RequestModels.Eltevia
{
    public class SaveCaseCommentRequestModel : SaveCommentsRequestModel
    {
        public bool CaseActive { get; set; }
    }
}
