/*
 * Holds a map point (Lat, Lng) for a company, department or tenancy number, with the lookup
 * address, a category and a three-state nullable Empty flag.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class NemlejeCoordinate{
        public double? Lat { get; set; }
        public double? Lng { get; set; }
        public int? CompanyNo { get; set; }
        public int? DepartmentNo { get; set; }
        public int? TenancyNo { get; set; }
        public string LookupAddress { get; set; }
        public string Category { get; set; }
        public bool? Empty { get; set; }
}
}
