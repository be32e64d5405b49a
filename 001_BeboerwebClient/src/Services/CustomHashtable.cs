using System.Collections;

namespace Beboerweb.Client.Services
{
    // This class is used to create data objects that are 
    // Compatible with handlebars.js 
    public class CustomHashtable
    {
        /// <summary>
        /// Wraps a Hashtable so that missing keys turn into a placeholder instead of null.
        /// </summary>
        private Hashtable hashtable = new Hashtable();

        public object this[string key]
        {
            get
            {
                object value = hashtable[key];

                // return handlebars expression
                return (value != null) ? value : "['" + key + "']";
            }
        }

        public void Add(string key, object value)
        {
            // Hashtable.Add throws on a duplicate key.
            hashtable.Add(key, value);
        }

        public void SetTable(Hashtable table)
        {
            // Replaces the table by reference, so later changes to the passed table show up here.
            hashtable = table;
        }

        public int Count
        {
            get { return hashtable.Count; }
        }
    }
}
