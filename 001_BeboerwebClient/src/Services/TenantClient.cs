/*
 * Client-side service that gets and sends the signed-in tenant's data through server handlers over
 * HTTP: the user session, laundry statements and bookings, rent, consents, membership and contact
 * data, and account emails. The current user container is cached, encrypted, in session storage
 * for five minutes, and its encrypted token is copied into a cookie through JavaScript interop;
 * when the server reports no session, that cookie token is used to log in again. One semaphore
 * serializes fetching the current user and logging off, so the cache and cookies are not read and
 * cleared at the same time. Most other methods build a URL, encode free-text values and
 * deserialize the JSON reply, sometimes reshaping it: laundry statements are grouped by period,
 * rent is totalled per month and consents are flagged. Laundry requests need a tenant ID built
 * from the user's numbers, with format strings that tenant settings can override.
 */
using Beboerweb.Client.Custom_Extensions;
using Beboerweb.Client.StringFormatting;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public class TenantClient
    {
        private readonly ISessionStorageService _sessionStorage;
        private readonly HttpClient _client;
        private readonly ILogger<TenantClient> _logger;
        private readonly Microsoft.JSInterop.IJSRuntime _jsRuntime;
        private readonly NavigationManager _navManager;
        private readonly IEncryptionClient _encryptionClient;
        private readonly ITenantSettingsClient _settingClient;

        public static readonly string HasClearedCacheCookieKey = "cachecleared";
        public static readonly string CurrentClearCacheVersion = "0001";

        /// <summary>
        /// A single-slot semaphore used as an async lock. GetCurrentEGUserAsync and LogOffUser both
        /// hold it, so a logoff cannot clear the cache in the middle of a cache check and refetch.
        /// </summary>
        private SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public TenantClient(HttpClient client, ILogger<TenantClient> logger, ISessionStorageService sessionStorage, Microsoft.JSInterop.IJSRuntime jsRuntime, IEncryptionClient encryptionClient, NavigationManager navManager, ITenantSettingsClient settingClient)
        {
            _client = client;
            _logger = logger;
            _sessionStorage = sessionStorage;
            _jsRuntime = jsRuntime;
            _encryptionClient = encryptionClient;
            _navManager = navManager;
            _settingClient = settingClient;
        }


        public async Task<EgUserContainer> GetCurrentEGUserAsync(bool bypassCache = false)
        {
            // The whole check-cache-then-fetch sequence runs under the lock, so concurrent callers
            // do not each fire their own server request. The finally block releases the lock even
            // when the inner call throws.
            await this.semaphore.WaitAsync();
            try
            {
                return await GetCurrentEGUserAsyncInternal(bypassCache);
            }
            finally
            {
                this.semaphore.Release();
            }
        }


        private async Task<EgUserContainer> GetCurrentEGUserAsyncInternal(bool bypassCache)
        {
            EgUserContainer retval;
            // The cache is read and decrypted with the same key name and encryption client that
            // LoginAsync and the fetch below use to write it.
            retval = await _sessionStorage.GetItemDecryptedAsync<EgUserContainer>("egusercontainer", _encryptionClient);
            if (retval != null)
            {
                // The cached entry is used only when it was fetched less than five minutes ago,
                // carries an encrypted password and bypassCache is false. For example, an entry
                // fetched at 10:00 is returned at 10:04 and refetched at 10:06.
                if (retval.fetchTime > DateTime.Now.AddMinutes(-5) && retval.PasswordEnc != null)
                {
                    if (bypassCache == false)
                    {
                        return retval;
                    }
                }

            }
            // The container is reset before the request, so a request that throws returns an empty
            // container rather than the stale cached one.
            retval = new EgUserContainer();
            try
            {
                retval = await _client.GetFromJsonAsync<EgUserContainer>("/n/DirectProviders/userhandlerIntranet.ashx");
                retval.fetchTime = DateTime.Now;
                // Only a reply that carries an encrypted password counts as a session. It is then
                // cached and its token is written to the cookie with an expire value of 365, which
                // lets a later visit log in again.
                if (retval.PasswordEnc != null)
                {
                    await _sessionStorage.SetItemEncryptedAsync("egusercontainer", retval, _encryptionClient);
                    await setCookieValue("nlidtoken", retval.PasswordEnc, 365);
                }
                else
                {
                    // The server had no session, so the stored cookie token is tried instead.
                    // Tokens of five characters or fewer skip the relogin, and the empty server
                    // reply is returned.
                    string token = await this.readCookieValue("nlidtoken");
                    if (token.Length > 5)
                    {
                        // This logs in with the literal username and the cookie token as the
                        // password, with extended token time. On success LoginAsync caches the
                        // container itself.
                        retval = await LoginAsync("relogin", token, true);
                        string context = UserStringFormatter.GetAuthenticatedContextStr(retval);
                        // The telemetry user context is set only on this relogin path, from a
                        // string built from the returned container.
                        await _jsRuntime.InvokeVoidAsync("appInsights.setAuthenticatedUserContext", context);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The method still returns whatever retval
                // held when the throw happened.
                this._logger.LogError(ex.Message.ToString());
            }
            return retval;
        }

        public async Task<List<NortecComputedStatementsWrapper>> GetNortecLaundryInfoStatements(EgUserContainer user)
        {
            var nortecUserId = await this.GetNortecUserId(user);
            // The composed tenant ID travels in the fakeit query parameter, and the action asks
            // for five periods of statements.
            var url = "/n/DirectProviders/GetNortecLaundryInfo.ashx?fakeit=" + nortecUserId;
            url += "&action=statements&periods=5";

			var results = await _client.GetFromJsonAsync<NortecStatementWrapper>(url);

            var retval = new List<NortecComputedStatementsWrapper>();


            // The reply is a set of parallel arrays. From, To and Saldo are indexed with
            // SaldoPeriod, and Period, Text, Date and Amount are indexed with each other, so the
            // first group must have at least as many entries as SaldoPeriod.
            for (int i = 0; i < results.SaldoPeriod.Item.Count; i++)
            {
                var nortecComputedStatementsWrapper = new NortecComputedStatementsWrapper();
                nortecComputedStatementsWrapper.Statements = new List<NortecStatement>();

                string periodstart = results.From.Item[i];
                nortecComputedStatementsWrapper.PeriodStart = ConvertNortecDateString(periodstart);

                string periodend = results.To.Item[i];
                nortecComputedStatementsWrapper.PeriodEnd = ConvertNortecDateString(periodend);

                string period = results.SaldoPeriod.Item[i];
                // Integer division truncates toward zero: a Saldo of "12399" becomes 123 and
                // "-150" becomes -1. Statement amounts below are scaled the same way.
                int balance = Convert.ToInt32(results.Saldo.Item[i]) / 100;
                nortecComputedStatementsWrapper.PeriodTotal = balance;

                // Each period scans every statement row and keeps the rows whose Period value
                // equals this period's SaldoPeriod value. A row that matches no period is dropped,
                // and a period with no rows gets an empty Statements list.
                for (int y = 0; y < results.Period.Item.Count; y++)
                {
                    if (results.Period.Item[y] == period)
                    {
                        var nortecStatement = new NortecStatement();
                        // Text[y] is not the description itself but an index into the Texts lookup
                        // array.
                        nortecStatement.Description = results.Texts.Item[Convert.ToInt16(results.Text.Item[y])];
                        nortecStatement.Date = ConvertNortecDateString(results.Date.Item[y]);
                        nortecStatement.Amount = Convert.ToInt32(results.Amount.Item[y]) / 100;
                        nortecComputedStatementsWrapper.Statements.Add(nortecStatement);
                    }
                }
                retval.Add(nortecComputedStatementsWrapper);
            }


            return retval;
        }


        /// <summary>
        /// Converts Nortec DateString to C# Datetime object
        /// </summary>
        /// <param name="str"></param>
        /// <returns>Datetime</returns>
        public static DateTime ConvertNortecDateString(string str)
        {
            try
            {
                // The string is read at fixed positions: year from 0–3, month from 4–5, day from
                // 6–7, hour from 8–9 and minute from 10–11.
                var year = Convert.ToInt32(str.Substring(0, 4));
                var day = Convert.ToInt32(str.Substring(6, 2));
                var month = Convert.ToInt32(str.Substring(4, 2));
                //There are extra digits on the end of the date string giving hours and minutes
                //e.g. 20200713150354
                //2020 = year
                //07 = month
                //13 = day
                //15 = hour
                //03 = minute
                //54 = second
                var hour = Convert.ToInt32(str.Substring(8, 2));
                var min = Convert.ToInt32(str.Substring(10, 2));
                // Seconds are not read, so "20200713150354" becomes 2020-07-13 15:03:00.
                return new DateTime(year, month, day, hour, min, 0);
            }
            catch (Exception)
            {
                // Any failure returns a time 55 years ahead instead of throwing, for example when
                // Substring runs past a too-short input like "2020071", or when the digits form an
                // invalid date.
                return DateTime.Now.AddYears(55);
            }
        }

        /// <summary>
        /// Constructs the Nortec UserId based on the logged in user details.
        /// Handling of this it's pretty hardcoded. And we have no information about how to handle user dependent tenants.
        /// </summary>
        /// <param name="user"></param>
        /// <returns>string</returns>
        private async Task<string> GetNortecUserId(EgUserContainer user)
        {
            //Convert.ToInt16 because old versions of EG had departmentno as string and we can't fully handle that at the client.
            var settings = await _settingClient.GetSettings();

            // The default ID uses NortecUserPattern's own format strings. Every number goes
            // through Convert.ToInt16, so numeric strings are accepted as well.
            var pattern = new NortecUserPattern();
            var nortecUserId = Convert.ToInt16(user.Tenant.CompanyNo).ToString(pattern.CompanyNumberFormat) + "-" + Convert.ToInt16(user.Tenant.DepartmentNo).ToString(pattern.DepartmentNumberFormat) + "-" + Convert.ToInt16(user.Tenant.TenancyNo).ToString(pattern.TenancyNumberFormat) + "-" + Convert.ToInt16(user.Tenant.TenantNo).ToString(pattern.TenantNumberFormat);

            // When the settings are missing or have no NortecUserIdFormat entry, the default ID is
            // used.
            if (settings != null && settings["NortecUserIdFormat"] != null )
			{
				try
				{
                    var customNortecPatternStr = settings["NortecUserIdFormat"].ToString();
                    // The setting is used only when it splits on "-" into exactly four parts. Any
                    // other shape falls back to the default ID.
                    if (customNortecPatternStr != null && customNortecPatternStr.Split(Convert.ToChar("-")).Length == 4)
                    {
                        var customPattern = GetNortecUserPatternFromString(customNortecPatternStr);
                        // Each part is applied as a .NET numeric format string. For example, the
                        // setting "00-000-0000-00" with company 5, department 12, tenancy 34 and
                        // tenant 1 gives "05-012-0034-01".
                        var customNortecUserId = Convert.ToInt16(user.Tenant.CompanyNo).ToString(customPattern.CompanyNumberFormat) + "-" + Convert.ToInt16(user.Tenant.DepartmentNo).ToString(customPattern.DepartmentNumberFormat) + "-" + Convert.ToInt16(user.Tenant.TenancyNo).ToString(customPattern.TenancyNumberFormat) + "-" + Convert.ToInt16(user.Tenant.TenantNo).ToString(customPattern.TenantNumberFormat);
                        return customNortecUserId;
                    } else
					{
                        return nortecUserId;
                    }
				} catch (Exception)
				{
                    //if something goes wrong at any point return nortecuserId
                    return nortecUserId;
				}
			} else 
            {
                return nortecUserId;
            }

        }

        /// <summary>
        /// The same four-part check is repeated here, so a setting of the wrong shape returns a
        /// pattern that still has NortecUserPattern's defaults.
        /// </summary>
        private NortecUserPattern GetNortecUserPatternFromString(string customPatternSetting)
        {
            var pattern = new NortecUserPattern();
            if (customPatternSetting != null && customPatternSetting.Split(Convert.ToChar("-")).Length == 4) 
            {
                var settingsarray = customPatternSetting.Split(Convert.ToChar("-"));
                pattern.CompanyNumberFormat = settingsarray[0];
                pattern.DepartmentNumberFormat = settingsarray[1];
                pattern.TenancyNumberFormat = settingsarray[2];
                pattern.TenantNumberFormat = settingsarray[3];
            }            
            return pattern;
        }

        /// <summary>
        /// Gets Bookings and a link to the SelfService entry page
        /// </summary>
        /// <param name="user"></param>
        /// <returns>NortecBookingsAndLinksWrapper</returns>
        public async Task<NortecBookingsAndLinksWrapper> GetNortecLaundryBookingsAndLink(EgUserContainer user)
        {
            var nortecUserId = await GetNortecUserId(user);
            var url = "/n/DirectProviders/GetNortecLaundryInfo.ashx?fakeit=" + nortecUserId;
            url += "&action=bookingsandlink";
            var retval = new NortecBookingsAndLinksWrapper();

            // GetStringAsync throws on a non-success status, so this method only reaches parsing
            // when the server answered with success.
            string responseString = await _client.GetStringAsync(url).ConfigureAwait(continueOnCapturedContext: false);
            // The instance created above is replaced by whatever TryParse writes to its out
            // parameter, and that value is returned as is.
            Custom_Extensions.JsonParser.TryParse(responseString, out retval);

            return retval;
        }

        public async Task<bool> HasAccessToBA(string link)
        {
            var response = await _client.GetAsync(link).ConfigureAwait(continueOnCapturedContext: false);
            // Only an exact 200 counts as access. Other success codes such as 204 return false.
            return response != null && response.StatusCode == System.Net.HttpStatusCode.OK;
        }

        public async Task<List<TenantRentListWrapper>> GetTenantRentMonth(string selectedMonth)
        {
            // The month string is percent-encoded before it goes into the query.
            var returnvalue = await _client.GetFromJsonAsync<List<TenantRentListWrapper>>("/n/DirectProviders/gettenantrent.ashx?date=" + EncodeQueryValue(selectedMonth));
            return returnvalue;
        }

        public async Task<List<List<TenantRentListWrapper>>> GetTenantRentAll()
        {
            var returnvalue = new List<List<TenantRentListWrapper>>();
            // Eight sequential requests run from three months ahead back to four months ago: if
            // the current month is M, the requests cover M+3, M+2 and so on down to M-4, each
            // formatted as "MM-yyyy".
            var startdate = DateTime.Now.AddMonths(3);
            for (var i = 0; i < 8; i++) // Check 8 months, starting 3 months ahead
            {
                var result = await _client.GetFromJsonAsync<List<TenantRentListWrapper>>("/n/DirectProviders/gettenantrent.ashx?date=" + startdate.ToString("MM-yyyy"));

                double monthTotal = 0;
                double monthStatus = 0;
                var currentPeriod = "";
                // Only the first rent of each entry that has rents is summed. monthStatus includes
                // every type, while monthTotal leaves out type 950. For example, first rents of
                // 1000 (type 1) and -200 (type 950) give a total of 1000 and a status of 800.
                foreach (var item in result.Where(r => r.Rents.Any()))
                {
                    if (item.Rents[0].Type != 950)
                    {
                        monthTotal += item.Rents[0].Amount;
                    }
                    monthStatus += item.Rents[0].Amount;
                    // This is overwritten on each pass, so the month keeps the period of the last
                    // counted entry.
                    currentPeriod = item.Rents[0].Period;
                }
                // The month figures are stored on the first entry only. An empty month is still
                // added to the list, but carries no figures.
                if (result.Any())
                {
                    result[0].MonthStatus = monthStatus;
                    result[0].MonthTotal = monthTotal;
                    result[0].MonthPeriod = currentPeriod;
                }

                returnvalue.Add(result);

                startdate = startdate.AddMonths(-1);
            }
            return returnvalue;
        }

        public async Task<BaccountWrapper> GetTenantBAccount()
        {
            var result = await _client.GetFromJsonAsync<List<BaccountWrapper>>("/n/DirectProviders/GetTenantBAccount.ashx");
            // The first account whose tenant is current and not a bi-tenancy is returned, or null
            // when none matches.
            var returnvalue = result.Where(t => t.Tenant.IsCurrentTenant == true && t.Tenant.IsBiTenancy == false).FirstOrDefault();
            return returnvalue;
        }

        #region consents

        public async Task<List<Consent>> GetCurrentEGUserConsent(string selectedGUID = "")
        {
            var result = await _client.GetFromJsonAsync<List<Consent>>("/n/Directproviders/consentHandler.ashx");
            if (result.Any())
            {
                foreach (var item in result)
                {
                    // Each consent starts as all-yes and collapsed. Only the consent whose guid
                    // equals selectedGUID is expanded.
                    item.AllYesOrNotApplicable = true;
                    item.Expanded = false;
                    if (item.guid == selectedGUID) item.Expanded = true;
                    foreach (var reply in item.replies) 
                    {
                        // The first reply with code 4 or 2 clears the flag, and the inner loop
                        // stops there.
                        if (reply.reply == 4 || reply.reply == 2) // if one or more answers are not answered or are no set it to false
                        {
                            item.AllYesOrNotApplicable = false;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        public async Task<ConsentInfo> GetCurrentEGUserConsentInfo()
        {
            var result = await _client.GetFromJsonAsync<ConsentInfo>("/n/Directproviders/userhandlerIntranet.ashx?action=consentsandinfo");
            return result;
        }
        #endregion


        #region member
        public async Task<MemberContainer> GetEGUserMemberContainer()
        {
            var user = await _client.GetFromJsonAsync<UserHandlerWrapper>("/n/Directproviders/Userhandler.ashx");
            // Contact, address and membership changes below all return the CurrentMemberContainer
            // from the handler's reply, so callers receive the state as the server saved it.
            return user.CurrentMemberContainer;
        }

        public async Task<List<TenantAndTenancy>> GetEGUserTenanciesContainer()
        {
            var user = await _client.GetFromJsonAsync<UserHandlerWrapper>("/n/Directproviders/Userhandler.ashx");
            return user.TenantAndTenancy;
        }

        public async Task<bool> IsUserActiveMember()
        {
            var result = await GetEGUserMemberContainer().ConfigureAwait(false);
            // The loop bound comes from Memberships but the index reads MembershipsEnriched, so
            // the enriched list must be at least as long. The method returns true at the first
            // enriched entry whose Status is "0".
            for (var i = 0; i < result.Memberships.Count; i++)
            {
                if (result.MembershipsEnriched[i].Status == "0")
                { 
                    return true; 
                }
            }
            return false;
        }

        public async Task<MemberContainer> saveContactInfo(EgUserContainer memberContainer)
        {
            // Empty values become null, EncodeQueryValue passes null through, and interpolation
            // writes null as nothing. Empty and null therefore both produce a bare "email=" style
            // parameter.
            var email = string.IsNullOrEmpty(memberContainer.Email) ? null : memberContainer.Email;
            var homePhone = string.IsNullOrEmpty(memberContainer.Phone) ? null : memberContainer.Phone;
            var mobilePhone = string.IsNullOrEmpty(memberContainer.MobilePhone) ? null : memberContainer.MobilePhone;
            var url = $"/n/DirectProviders/Userhandler.ashx?action=updateuser&email={EncodeQueryValue(email)}&homephone={EncodeQueryValue(homePhone)}&mobilephone={EncodeQueryValue(mobilePhone)}";
            var result = await _client.GetFromJsonAsync<UserHandlerWrapper>(url);
            return result.CurrentMemberContainer;
        }

        public async Task<bool> updatePassword(string password)
        {
            var url = "/n/DirectProviders/Userhandler.ashx?action=updateuser";
            // The password is sent in a form-encoded POST body rather than in the query string.
            // Any 2xx status counts as success.
            var response = await _client.PostAsync(url, new FormUrlEncodedContent(new Dictionary<string, string> { ["password"] = password }));
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> saveCPR(string cpr)
        {
            // The CPR value is percent-encoded into a GET query, and any 2xx status counts as
            // success.
            var url = $"/n/DirectProviders/Userhandler.ashx?action=updateuser&cpr={EncodeQueryValue(cpr)}";
            var response = await _client.GetAsync(url);
            return response.IsSuccessStatusCode;
        }

        public async Task<List<PersonalDocument>> GetUserPersonalFiles()
        {
            string url = "/n/DirectProviders/personaldocuments.ashx";
            var result = await _client.GetFromJsonAsync<List<PersonalDocument>>(url);
            return result;
        }
        public async Task<List<Ixvitra_BoardMembers>> GetDepartmentBoardMembers(int companyno, int departmentno)
        {
            string url = "/n/DirectProviders/boardmembers.ashx?companyNo=" + companyno.ToString() + "&departmentno=" + departmentno.ToString();
            var result = await _client.GetFromJsonAsync<List<Ixvitra_BoardMembers>>(url);
            return result;
        }

        public async Task<TenancySearchOptions> getTenancySearchOptions()
        {
            string url = "/n//DirectProviders/searchtenancies.ashx?info=all";
            var result = await _client.GetFromJsonAsync<TenancySearchOptions>(url);

            // add the locally configured cities to the city options
            if (result != null && result.localCities != null && result.localCities.Any())
            {
                foreach (var city in result.localCities)
                {
                    result.cities.Add(new cityOption() { cityName = city });
                }
            }

            return result;
        }

        #endregion
        public async Task<MemberContainer> saveMemberAddressInfo(Member member)
        {
            // Each address field is percent-encoded. A null field becomes an empty parameter
            // value.
            var url = $"/n/DirectProviders/Userhandler.ashx?action=updateuser&address={EncodeQueryValue(member.Address)}&coaddress={EncodeQueryValue(member.CoAddress)}&postalcodecity={EncodeQueryValue(member.PostalCodeCity)}";
            var result = await _client.GetFromJsonAsync<UserHandlerWrapper>(url);
            return result.CurrentMemberContainer;
        }

        public async Task<MemberContainer> toggleMembership(MembershipEnriched ms)
        {
            // Company number and tenancy type pick the membership whose status the handler
            // changes.
            var url = $"/n/DirectProviders/Userhandler.ashx?action=changestatus&companyno={ms.CompanyNo.ToString()}&tenancytype={ms.TenancyType.ToString()}";
            var user = await _client.GetFromJsonAsync<UserHandlerWrapper>(url);
            return user.CurrentMemberContainer;
        }

        public async Task<PBSInfo> GetPBSInfo(int companyNo, int departmentNo)
        {
            var url = "/n/DirectProviders/UserhandlerIntranet.ashx?action=getpbsinfo";
            var result = await _client.GetFromJsonAsync<List<PBSInfo>>(url).ConfigureAwait(false);
            if (result != null && result.Any())
            {
                // An entry matching both company and department is preferred. Otherwise the first
                // entry for the company is returned, or null when no entry matches.
                var pbs = result.FirstOrDefault(x => x.Companyno == companyNo && x.Departmentno == departmentNo);
                if (pbs != null) 
                    return pbs;
            }
            return result.FirstOrDefault(x => x.Companyno == companyNo);
        }

        public async Task<ConsentSaveReply> AnswerConsent(string guid, string replycode, int answer)
        {
            // guid and replycode are percent-encoded, and the numeric answer is sent as is.
            var url = $"/n/directproviders/consenthandler.ashx?action=update&guid={EncodeQueryValue(guid)}&reply={answer}&replytotype={EncodeQueryValue(replycode)}";
            var result = await _client.GetFromJsonAsync<ConsentSaveReply>(url);
            return result;
        }

        public async Task<SendEGLoginResult> SendLoginAsync(string userEmail)
        {
            var url = $"/n/DirectProviders/UserRenewPassword.ashx?email={EncodeQueryValue(userEmail)}&uselogintemplate=true";
            
            var langprefix = await _sessionStorage.GetItemAsync<string>("language");
            // Any stored language other than "da" (compared case-insensitively) picks a localized
            // mail template. The prefix keeps its original case, so "EN" gives "loginmail_EN".
            if (!string.IsNullOrEmpty(langprefix) && langprefix.ToLower() != "da")
            {
                url = url + "&templatename=loginmail_" + langprefix; 
            }

            var result = await _client.GetFromJsonAsync<SendEGLoginResult>(url);
            return result;
        }
        public async Task<SendEGLoginResult> SendRenewPasswordAsync(string userEmail)
        {
            var url = $"/n/DirectProviders/UserRenewPassword.ashx?email={EncodeQueryValue(userEmail)}";

            var langprefix = await _sessionStorage.GetItemAsync<string>("language");
            if (!string.IsNullOrEmpty(langprefix) && langprefix.ToLower() != "da")
            {
                // The renew-password handler takes the language in lngprefix, with a leading
                // underscore, instead of a template name.
                url = url + "&lngprefix=_" + langprefix;
            }

            var result = await _client.GetFromJsonAsync<SendEGLoginResult>(url);
            return result;
        }

        public async Task<SendEGLoginResult> SendFirstTimeLoginRequest(string userEmail, string userName, string userAddress, string userZipCity, string userPhone, string userRentalNo, string userBirthday)
        {
            // Every free-text field is percent-encoded, so characters such as "&" in a name or
            // address cannot split the query.
            var url = $"/n/DirectProviders/UserFirstTimeLoginMailing.ashx?email={EncodeQueryValue(userEmail)}&name={EncodeQueryValue(userName)}&address={EncodeQueryValue(userAddress)}&zipcity={EncodeQueryValue(userZipCity)}&phone={EncodeQueryValue(userPhone)}&rentalno={EncodeQueryValue(userRentalNo)}&birthday={EncodeQueryValue(userBirthday)}";

            var langprefix = await _sessionStorage.GetItemAsync<string>("language");
            if (!string.IsNullOrEmpty(langprefix) && langprefix.ToLower() != "da")
            {
                // The localized template is named "firsttimeloginmail_" plus the stored prefix,
                // for example "firsttimeloginmail_en".
                url = url + "&templatename=firsttimeloginmail_" + langprefix;
            }


            var result = await _client.GetFromJsonAsync<SendEGLoginResult>(url);
            return result;
        }

        public async Task<bool> CheckEmailInUse(string userEmail)
        {
            var url = $"/n/directproviders/userexists.ashx?email={EncodeQueryValue(userEmail)}";
            var result = await _client.GetFromJsonAsync<UserExistResponse>(url);
            return result.userexists;
        }

        public async Task<EgUserContainer> LoginAsync(string username, string password, bool tokenExtendedTime)
        {
            var retval = new EgUserContainer();
            try
            {
                var logonRequest = "/n/DirectProviders/userhandlerIntranet.ashx?action=login";
                // toext=true asks the handler for the extended token time.
                // GetCurrentEGUserAsyncInternal passes true when it logs in again from the cookie.
                if (tokenExtendedTime) { logonRequest = logonRequest + "&toext=true"; }
                var credentials = new FormUrlEncodedContent(new Dictionary<string, string> { ["user"] = username, ["password"] = password });
                var response = await _client.PostAsync(logonRequest, credentials);
                // EnsureSuccessStatusCode throws on a non-2xx reply. The catch below then logs the
                // message and returns the empty container created above.
                retval = await response.EnsureSuccessStatusCode().Content.ReadFromJsonAsync<EgUserContainer>();
                // A successful login is stamped, cached and written to the cookie the same way as
                // a server fetch, so a GetCurrentEGUserAsync call within five minutes returns it
                // from the cache. A reply without an encrypted password is returned but not
                // cached.
                if (retval.PasswordEnc != null)
                {
                    retval.fetchTime = DateTime.Now;
                    await _sessionStorage.SetItemEncryptedAsync("egusercontainer", retval, _encryptionClient);
					await setCookieValue("nlidtoken", retval.PasswordEnc, 365);
                }
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex.Message.ToString());
            }
            return retval;
        }

        public async Task<EgUserContainer> LogOffUser()
        {
            // This takes the same lock as GetCurrentEGUserAsync, so a logoff waits for any fetch
            // that is in progress.
            await this.semaphore.WaitAsync();
            try
            {
                return await LogOffUserInternal();
            }
            finally
            {
                this.semaphore.Release();
            }
        }


        private async Task<EgUserContainer> LogOffUserInternal()
        {
            // The cached container and four session cookies are removed. The result of
            // deleteCookieValue is ignored, so a failed deletion does not stop the rest.
            await _sessionStorage.RemoveItemAsync(("egusercontainer"));
            await this.deleteCookieValue("nlidtoken");
            await this.deleteCookieValue("domain_nlp");
            await this.deleteCookieValue("nlp_ASP.NET_SessionId");
            await this.deleteCookieValue("nlp_ARRAffinity");

            return new EgUserContainer();
        }

        public async Task<string> setCookieValue(string name, string value, int expire)
        {
            object[] parms = { name, value, expire };
            // The JavaScript WriteCookie function receives name, value and expire in that order.
            // The method returns an empty string in every case.
            await this._jsRuntime.InvokeAsync<object>("blazorExtensions.WriteCookie", parms);
            return "";
        }

        public async Task<string> readCookieValue(string name)
        {
            object[] parms = { name };
            object data = await this._jsRuntime.InvokeAsync<object>("blazorExtensions.ReadCookie", parms);
            // ToString is called on the interop result without a null check, so the JavaScript
            // ReadCookie function must return a non-null value.
            return data.ToString();
        }

        private static string EncodeQueryValue(string value)
        {
            // Uri.EscapeDataString percent-encodes reserved characters, so "a&b c" becomes
            // "a%26b%20c". Null is returned unchanged.
            return value == null ? null : Uri.EscapeDataString(value);
        }

        public async Task<string> deleteCookieValue(string name)
        {
            try
            {
                object[] parms = { name };
                await this._jsRuntime.InvokeAsync<object>("blazorExtensions.DeleteCookie", parms);
            }
            catch (Exception ex)
            {

                // A failed deletion returns the exception text instead of throwing, and an empty
                // string means the call succeeded.
                return ex.ToString();
            }
            return "";
        }
    }
}
