using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
using System;

namespace Beboerweb.Client.Services
{
    /// <summary>
    /// A class containting helper methods for getting and adding 
    /// metadata like tenant data or usernames to case data
    /// </summary>
    public static class CaseDataHelper
    {
        /// <summary>
        /// Used for adding tenant data to a new case before sending it to the case system
        /// </summary>
        /// <param name="userContainer">Usercontainer from NemLeje</param>
        /// <param name="toAdd">The case to add tenant data to</param>
        public static void AddTenantDataToCase(
            EgUserContainer userContainer,
            Case toAdd)
        {
            // Throw exception if tenant has not been found
            if (userContainer.Tenant == null)
                throw new NullReferenceException("Tenant cannot be null while adding tenant data to case");

            // Every tenant number is cast to a nullable int, so a missing tenant value reaches the
            // case as null rather than 0.
            var tenant = userContainer.Tenant;

            toAdd.CompanyNumber = (int?)tenant.CompanyNo;
            toAdd.DepartmentNumber = (int?)tenant.DepartmentNo;
            // InteressentNo is turned into a string here, unlike the other numbers; a null
            // InteressentNo makes ToString throw.
            toAdd.InteressentNumber = tenant.InteressentNo.ToString();
            toAdd.TenancyNumber = (int?)tenant.TenancyNo;
            toAdd.TenantNumber = (int?)tenant.TenantNo;
            toAdd.Address = tenant.Address;
            // The name comes from the user container, not from the tenant record.
            toAdd.FullName = userContainer.Name;
            toAdd.ZipPostalCode = tenant.PostalCodeCity;
            toAdd.Email = tenant.Email;
            toAdd.HomePhone = tenant.HomePhone;
            toAdd.MobileNumber = tenant.MobilePhone;
        }
    }
}
