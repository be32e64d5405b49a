/*
 * Loads translation texts by downloading a tab-separated file, parsing it into a DataTable, and
 * reducing it to a Hashtable that maps each tag to its text for one language and a fixed customer.
 * Three sets are layered: default-EN, then default-<LANG>, then <customer>-<LANG>, with later
 * layers overwriting earlier ones. The result is kept for 30 seconds in the memory cache per
 * language/customer pair. setLanguage writes it to session storage as "tags" together with
 * "language". getTags reads session storage first and only reloads when the table is missing or
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;

using Newtonsoft.Json;

using Beboerweb.Shared.Models.MiscObjects;
using System.Linq;
using System.Text.RegularExpressions;
using Beboerweb.Shared.Models.Eltevia;

//https://docs.microsoft.com/en-us/azure/architecture/patterns/cache-aside

namespace Beboerweb.Client.Services
{
    public class TestClient
    {
        private readonly ISessionStorageService _sessionStorage;
        private readonly HttpClient _client;
        private readonly ILogger<TenantClient> _logger;
        private readonly IJSRuntime _jsRuntime;
        private readonly IMemoryCache _memoryCache;
        public Hashtable tags;

        public TestClient(HttpClient client, ILogger<TenantClient> logger, ISessionStorageService sessionStorage, IJSRuntime jsRuntime, IMemoryCache memoryCache)
        {
            _client = client;
            _logger = logger;
            _sessionStorage = sessionStorage;
            _jsRuntime = jsRuntime;
            _memoryCache = memoryCache;

        }

        public async Task<Hashtable> getTags()
        {
            var dt = await _sessionStorage.GetItemAsync<Hashtable>("tags");
            // A missing or empty table triggers a reload; the re-read below depends on setLanguage
            // having written "tags" first.
            if (dt == null || dt.Count == 0)
            {
                var language = await _sessionStorage.GetItemAsync<string>("language");
                // Falls back to "da" when no language has been stored yet.
                if (String.IsNullOrEmpty(language))
                    language = "da";

                await setLanguage(language);
                dt = await _sessionStorage.GetItemAsync<Hashtable>("tags");
            }

            return dt;
        }

        public async Task setLanguage(string language)
        {
            // The customer part of the lookup is fixed, so every language switch resolves against
            // the same customer-specific set.
            var customer = "ixvitra";
            var ht = await getStrings(language, customer);
            await _sessionStorage.SetItemAsync("tags", ht);
               // The language is stored after the tags, so a stored language always has a matching
               // table already saved.
               await _sessionStorage.SetItemAsync("language", language);

        }
      

        private async Task<Hashtable> getStrings(string languageID, string customerID)
        {
            // The cache key combines both inputs, e.g. "da" and "cust" give "da_cust". Each pair
            // is cached separately.
            var cacheEntry = languageID + "_" + customerID;
            Hashtable ht = await _memoryCache.GetOrCreateAsync(cacheEntry, async e =>
            {
                // The expiry is absolute: calls within 30 seconds of the first reuse the table,
                // and later calls download the file again.
                e.SetOptions(new MemoryCacheEntryOptions
                {
                    AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(30)
                });


                DataTable tags = await getTagsFromBlob();

                var customers = new List<string>();
                var translationTagAndIndexes = new List<TranslationTagAndIndex>();
                var translationTagListEntries = new List<TranslationTagListEntry>();

                int i = 0;
                foreach (DataRow tagRow in tags.Rows)
                {
                    // getTagsFromBlob adds the header line both as column names and as the first
                    // row, which is why row 0 is read here as set names.
                    if (i == 0) //header line
                    {
                        foreach (var fields in tagRow.ItemArray)
                        {
                            if (!String.IsNullOrEmpty(fields.ToString()))
                            {
                                // A set name's position in this list matches its column only while
                                // no earlier header cell is empty, because empty cells are
                                // skipped.
                                customers.Add(fields.ToString());
                            }
                        }

                    }
                    else // tag values
                    {
                        var tag = tagRow[0].ToString();
                        translationTagAndIndexes.Add(new TranslationTagAndIndex
                        {
                            index = i, tag = tagRow[0].ToString()
                        });

                        int ix = 0;
                        foreach (var fields in tagRow.ItemArray)
                        {
                            // ix > 0 skips the tag column. Cells that getTagsFromBlob set to null
                            // are stored as DBNull, whose ToString is empty, so they are skipped
                            // and a lower layer's value shows through.
                            if (!String.IsNullOrEmpty(fields.ToString()) && ix > 0)
                            {
                                var tlevalues = new TranslationTagListEntry
                                {
                                    setname = customers[ix],
                                    tag = tag,
                                    value = fields.ToString()
                                };

                                translationTagListEntries.Add(tlevalues);
                            }
                            ix++;
                        }
                    }
                    i++;
                }

                // Example: for tag "hello" with default-EN "Hello", default-DA "Hej" and cust-DA
                // "Hej med dig", language "da" gives "Hej med dig". If the cust-DA cell is empty,
                // the result is "Hej".
                var filteredTags = new Hashtable();

                // first fill out the default-EN
                var entriesToBeFilled = translationTagListEntries.Where(t=>t.setname == "default-EN");
                foreach (var entry in entriesToBeFilled)
                {
                    filteredTags[entry.tag] = entry.value;

                }

                // then fill out the default -language specific
                var langdefault = "default-" + languageID.ToUpper();
                // The language is upper-cased, so "da" matches the set named "default-DA"; the
                // match is exact and case-sensitive.
                entriesToBeFilled = translationTagListEntries.Where(t => t.setname == langdefault);
                foreach (var entry in entriesToBeFilled)
                {
                    filteredTags[entry.tag] = entry.value;

                }

                // then fill out the company-language specific
                var customerAndLanguage = customerID.ToLower() + "-" + languageID.ToUpper();
                // The customer is lower-cased and the language upper-cased, so "Cust" and "da"
                // select the set "cust-DA".
                entriesToBeFilled = translationTagListEntries.Where(t => t.setname == customerAndLanguage);
                foreach (var entry in entriesToBeFilled)
                {
                    filteredTags[entry.tag] = entry.value;

                }
                return filteredTags;
            });
            return ht;
        }

        /// <summary>
        /// Downloads the translation file and parses it as tab-separated lines. The first line
        /// supplies the column titles, and every line, the first included, becomes a row.
        /// </summary>
        public async Task<DataTable> getTagsFromBlob()
        {
            // translation data
            string url = "https://translation-storage.example/translation/tags.txt";

            var result = await _client.GetStringAsync(url);

            // Splits on CRLF, CR or LF, so files with any line-ending style parse the same way. A
            // trailing line ending produces one final empty line.
            string[] lines = Regex.Split(result, "\r\n|\r|\n");

            DataTable dataTable = new DataTable();
            bool create_columns = true;
            foreach (string line in lines)
            {
                string[] fields = line.Split('\t');
                if (create_columns)
                {
                    foreach (string title in fields)
                    {
                        DataColumn dataColumn = new DataColumn(title);
                        dataColumn.AllowDBNull = true;
                        dataTable.Columns.Add(dataColumn);
                    }
                    // There is no skip after creating the columns, so the header line also falls
                    // through and is added as the first data row.
                    create_columns = false;
                }
                for (int i = 0; i < fields.Length; i++)
                {
                    // Empty fields become null so that the row stores DBNull for them.
                    if (fields[i] == "")
                    {
                        fields[i] = null;
                    }

                }
                // A row that fails to add is skipped, and parsing continues with the next line.
                try
                {
                    // Take drops fields beyond the column count. A line with fewer fields is added
                    // with the remaining columns left empty.
                    dataTable.Rows.Add(fields.Take(dataTable.Columns.Count).ToArray());
                }
                catch(Exception e)
                {
                    var b = e.ToString();
                }
            }
            return dataTable;
        }
    }
}
