/*
 * Loads the current tenant once from "/tenantresource" and keeps it in a field for the life of
 * this instance. A SemaphoreSlim with one slot lets only one load run at a time, so concurrent
 * first callers wait and then find the cached value. GetCurrentTenantAsync returns a copy, so
 * callers cannot change the cached instance. DisplayableCustomerName reads the field
 * synchronously.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;


using Beboerweb.Shared.Models;
using Beboerweb.Shared.Models.Eltevia;

namespace Beboerweb.Client.Services.tenants
{
    public class CurrentTenantClient : ICurrentTenantClient
    {
        private readonly HttpClient client;
        private BasicElteviaTenant cachedTenant;
        private SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public CurrentTenantClient(HttpClient client)
        {
            this.client = client;
        }

        public string DisplayableCustomerName
        {
            get
            {
                // The load is started without waiting for it, so the name is empty until a load
                // has finished.
                EnsureCachedTenantExistsAsync();
                if (cachedTenant == null)
                {
                    return String.Empty;
                }

                return cachedTenant.CustomerName;
            }
        }


        public async Task<BasicElteviaTenant> GetCurrentTenantAsync()
        {
            await EnsureCachedTenantExistsAsync();

            return Copy(cachedTenant);
        }

        /// <summary>
        /// Copies only ApiKeyName, CustomerName and NemlejeBackendUrl into a new instance.
        /// </summary>
        private BasicElteviaTenant Copy(BasicElteviaTenant toCopy)
        {
            var newTenant = new BasicElteviaTenant
            {
                ApiKeyName = toCopy.ApiKeyName,
                CustomerName = toCopy.CustomerName
                , NemlejeBackendUrl = toCopy.NemlejeBackendUrl
            };
            return newTenant;

        }


        private async Task EnsureCachedTenantExistsAsync()
        {
            await semaphore.WaitAsync();
            try
            {
                // The check sits inside the lock, so a caller that waited while another load ran
                // returns without sending a second request.
                if (cachedTenant != null)
                {
                    return;
                }

                var response = await client.GetAsync("/tenantresource");
                // A failed request throws to the caller and leaves cachedTenant null, so the next
                // call tries again.
                response.EnsureSuccessStatusCode();
                var tenant = await response.Content.ReadFromJsonAsync<BasicElteviaTenant>();

                cachedTenant = tenant;
            }
            finally
            {
                // The release is in finally so that a failed load does not leave later callers
                // blocked.
                semaphore.Release();
            }
        }
    }
}
