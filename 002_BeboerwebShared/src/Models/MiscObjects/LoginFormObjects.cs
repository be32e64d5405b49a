/*
 * Holds small input models validated through data annotations: a sample name model, an email login
 * form, and an email-plus-password login form. It also holds two translation entries that pair a
 * tag with either an index or a set name and value.
 */
using System.ComponentModel.DataAnnotations;

namespace Beboerweb.Shared.Models.MiscObjects
{
    public class ExampleModelx
    {
        /// <summary>
        /// A name of 11 characters fails with "Name is too long.", a name of exactly 10 passes, and
        /// Required rejects null or empty.
        /// </summary>
        [Required]
        [StringLength(10, ErrorMessage = "Name is too long.")]
        public string Name { get; set; }
    }

    class LoginFormObjects
    {

    }
    public class LoginFormEmail
    {
        [Required]
        [EmailAddress]
        public string Email { get; set; }
    }
    public class LoginFormEmailPassword
    {
        [Required]
        [EmailAddress]
        public string Email { get; set; }
        /// <summary>
        /// MinLength(3) rejects "ab" and accepts "abc", and no upper limit is set. A null password
        /// passes MinLength, so it is Required that stops it.
        /// </summary>
        [Required]
        [MinLength(3)]
        public string Password { get; set; }
    }

    public class TranslationTagAndIndex
    {
        public int index { get; set; }
        public string tag { get; set; }
    }
    public class TranslationTagListEntry
    {
        public string setname { get; set; }
        public string tag { get; set; }
        public string value { get; set; }
    }
}
