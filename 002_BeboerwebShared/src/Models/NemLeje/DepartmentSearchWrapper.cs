/*
 * Gathers everything found for one department: board members, personnel, documents, images,
 * addresses, texts, quantities and coordinates, alongside its numbers, name and address.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System.Collections.Generic;

    public class DepartmentSearchWrapper
    {
        public List<BoardMember> BoardMembers { get; set; }

        public List<Personnel> Personnel { get; set; }

        public List< File> Documents { get; set; }

        public int DepartmentNo { get; set; }

        public int CompanyNo { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Department repeats name, numbers and address in short form; this class does not keep
        /// them in step with the top-level fields.
        /// </summary>
        public DepartmentShortInfo Department { get; set; }

        public string Address { get; set; }

        public string ZipCity { get; set; }

        public object LocalCity { get; set; }

        public List<DepartmentAddress> Addresses { get; set; }

        public string MainText { get; set; }

        public string Video { get; set; }

        public List< File> Images { get; set; }

        /// <summary>
        /// Facts is a list of object, so its entries have no fixed type here, unlike
        /// DepartmentFact.
        /// </summary>
        public List<object> Facts { get; set; }

        public List<DepartmnentQuantity> Quantities { get; set; }

        public NemlejeCoordinate Coordinate { get; set; }

        public List<NemlejeCoordinate> DepartmentCoords { get; set; }

        public List<Departmenttext> Departmenttexts { get; set; }
    }
}
