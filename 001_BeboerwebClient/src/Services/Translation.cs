/*
 * Holds one translation table together with the customer name and language it belongs to; all
 * three are set through the constructor and stay writable through public setters.
 */
using static Beboerweb.Shared.Translations.Languages;
using System.Collections;

namespace Beboerweb.Client.Services
{
    public class Translation
    {
        public string CustomerName { get; set; }
        public Language Language { get; set; }

        public Hashtable Hashtable { get; set; }

        public Translation(string customerName, Language language, Hashtable hashtable)
        {
            CustomerName = customerName;
            Language = language;
            Hashtable = hashtable;
        }
    }
}
