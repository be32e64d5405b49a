/*
 * Request to create a signing case for an offer. It holds an identifier, the document URL and
 * title, the case title, offer-level success and fail URLs, and a list of SignerInformation
 * entries. Each entry carries its own name, role, email, success and failure URLs and a
 * SigningLink.
 */
namespace Beboerweb.Shared.Models.NemLeje.PenneoIntegration
{
    public class OfferSignCreateRequest
    {
        public string offerIdentificationNumber { get; set; }
        public string offerDocumentUrl { get; set; }
        public string offerSignSuccessUrl { get; set; }
        public string offerSignFailUrl { get; set; }
        public string offerDocumentTitle { get; set; }
        public string offerCaseTitle { get; set; }
        public System.Collections.Generic.List<SignerInformation> Signers { get; set; }
    }

    public class SignerInformation
    {
        public string Name { get; set; }
        public string Role { get; set; }
        public string Email { get; set; }
        public string SuccessUrl { get; set; }
        public string FailureUrl { get; set; }
        public string SigningLink { get; set; }
    }
}
