/*
 * Data shapes for cases. A CasesResult wraps one array of Case with paging values, and
 * ServiceBooking, BAccountApplication and FunctionRoom extend Case, so each of them carries every
 * Case property as well as its own. Priority and Status are small Id/Title objects. AssignedTo and
 * Author are user values, and Files holds lookup pairs rather than the records they point to.
 */
using System;

namespace Beboerweb.Shared.Models.Eltevia
{
    /// <summary>
    /// Results, PagingInfo and RowLimit are all set from outside, and none is computed here, so
    /// RowLimit need not equal Results.Length.
    /// </summary>
    public class CasesResult
    {
        public Case[] Results { get; set; }
        public string PagingInfo { get; set; }
        public int RowLimit { get; set; }
    }
    public class Case
    {
        public int Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// CompanyNumber, DepartmentNumber, TenancyNumber and TenantNumber are nullable here, so
        /// null means absent. In ActivityRegistration the same numbers are plain int and default to
        /// 0. InteressentNumber is a string here but an int there, so copying it between the two
        /// needs parsing.
        /// </summary>
        public int? CompanyNumber { get; set; }
        public int? DepartmentNumber { get; set; }
        public string InteressentNumber { get; set; }
        public int? TenancyNumber { get; set; }
        public int? TenantNumber { get; set; }
        public string Text { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
        public string HomePhone { get; set; }
        public string MobileNumber { get; set; }
        public string ZipPostalCode { get; set; }
        public string Birthday { get; set; }
        public CasePriority Priority { get; set; }
        public CaseStatus Status { get; set; }
        public string AttachmentFiles { get; set; }
        public FieldUserValue AssignedTo { get; set; }
        /// <summary>
        /// DateCompleted and DueDate may be null. CreateDateTime and UpdateDateTime are
        /// non-nullable and read as DateTime.MinValue when never set.
        /// </summary>
        public DateTime? DateCompleted { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime CreateDateTime { get; set; }
        public DateTime UpdateDateTime { get; set; }
        public ContentType ContentType { get; set; }
        public bool Active { get; set; }
        public CategoryItem Category { get; set; }
        public FormMetaData FormMetaData { get; set; }
        public FieldUserValue Author { get; set; }
        public bool CaseSendPDF { get; set; }
        public FileItemCollection FileItemCollection { get; set; }

        /// <summary>
        /// ViewedBy and ViewedByMe are separate fields, and nothing derives one from the other.
        /// </summary>
        public string ViewedBy { get; set; }
        public bool ViewedByMe { get; set; }

        /// <summary>
        /// Files holds LookupId/LookupValue pairs beside the string AttachmentFiles and the
        /// FileItemCollection; this class keeps none of the three in step with the others.
        /// </summary>
        public SharePointLookupValue[] Files { get; set; }




    }

    public class SharePointLookupValue
    {
        public int LookupId { get; set; }
        public string LookupValue { get; set; }
    }

    public class ServiceBooking : Case
    {
        public string PreferredDate { get; set; }
        public string SelectedTimeSlot { get; set; }
        public string PersonnelName { get; set; }
        public string PersonnelRoleType { get; set; }

        public string PersonnelEmail { get; set; }
    }

    public class BAccountApplication : Case
    {
        /// <summary>
        /// Amount is a string, not a number, so any arithmetic on it needs parsing first.
        /// </summary>
        public string Amount { get; set; }
        public string SupplierCompanyName { get; set; }
    }

    public class FunctionRoom : Case
    {
        /// <summary>
        /// BookedFrom and BookedUntil are non-nullable, and nothing here checks that BookedFrom
        /// comes before BookedUntil.
        /// </summary>
        public DateTime BookedFrom { get; set; }
        public DateTime BookedUntil { get; set; }
        public string FunctionRoomName { get; set; }
    }

    public class CasePriority
    {
        public int Id { get; set; }
        public string Title { get; set; }
    }

    public class CaseStatus
    {
        public int Id { get; set; }
        public string Title { get; set; }
    }

    public class CaseText
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string SystemName { get; set; }
        public string Key { get; set; }
        public string Text { get; set; }
    }
}
