/*
 * Reports the result of turning a form into a PDF: a success flag, the PDF's URL and path,
 * messages, and one more URL.
 */
namespace Beboerweb.Shared.Models.MiscObjects
{
    public class FormToPdf
    {
        public bool Success { get; set; }
        public string PdfUrl { get; set; }
        public string PdfPath { get; set; }
        public string[] Messages { get; set; }
        public string PenneoUrl { get; set; }
    }
}
