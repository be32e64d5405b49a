/*
 * Bundles a tenancy's details with its signup data, fact list, blueprint file and deposit text.
 */
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.NemLeje
{
    public class TenancyDetailsResult
    {
        public string depositCustomText { get; set; }
        public Signup Signup { get; set; }
        public List<TenancyFact> Facts { get; set; }
        public TenancyNemlejeDetails Tenancy { get; set; }
        public File BluePrint { get; set; }
    }
}
