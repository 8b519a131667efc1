/*
 * Wraps the server's REST API for the marshal app. Each public method builds a relative path, or a
 * JSON body from a model, and sends it through the one HttpClient made in the constructor. The
 * JSON reply is then turned back into a model, list, count or status string. Exceptions from
 * sending or parsing are caught inside each method and reported to App Center Crashes with a tag.
 * The method then returns a fallback, and its shape differs per method: null, an empty list or
 * object, 0, or a status string such as "Error". The client is the only shared state, so calls
 * need no set order beyond construction before use and Dispose after the last call.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Microsoft.AppCenter.Crashes;
using RalraVia.Services;
using System.Net.Http;
using System.Collections.Generic;
using System.Net;

namespace RalraVia.Models
{
    /// <summary>
    /// Implements IRestService so callers depend on the interface. It owns its HttpClient, which is
    /// why it is also IDisposable.
    /// </summary>
    public class RestService : IRestService, IDisposable
    {
        /// <summary>
        /// Set once in the constructor and reused by every request. Its base address and Accept
        /// header therefore apply to all calls below.
        /// </summary>
        HttpClient client;

        /// <summary>
        /// Builds the shared client. No request is sent here, so an unreachable server only shows
        /// up later, as a caught exception in whichever method is called first.
        /// </summary>
        public RestService()
        {
            // A plain HttpClientHandler with default settings: no custom certificate checks, proxy
            // or cookie options are set.
            var handler = new HttpClientHandler();

            client = new HttpClient(handler);
            // Every path passed to GetAsync, PostAsync or DeleteAsync below is relative and is
            // resolved against this base under standard URI rules. If Constants.RestUrl does not
            // end in '/', its last segment is replaced rather than extended.
            client.BaseAddress = new Uri(Constants.RestUrl);
            // Added to the default headers, so every request below asks for JSON without setting
            // it per call.
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Disposes the shared client. Any method called afterwards throws ObjectDisposedException
        /// inside its own try block, which is caught and reported, so the caller just receives that
        /// method's fallback value.
        /// </summary>
        public void Dispose()
        {
            client?.Dispose();
        }

        #region User Section

        /// <summary>
        /// Posts the account as JSON to the login endpoint. The caller can get three shapes back:
        /// the server's deserialized account on success, the same instance that was passed in with
        /// Status set on an HTTP failure, or null when an exception was thrown.
        /// </summary>
        public async Task<ClsUserAccount> AuthUser(ClsUserAccount user)
        {
            try
            {
                var content = JsonConvert.SerializeObject(user);
                HttpResponseMessage result = await client.PostAsync("UserAuthMarshalApp", new StringContent(content, Encoding.UTF8, "application/json")).ConfigureAwait(false);

                // Any 2xx code counts as success, and the body must then be a JSON account object.
                // A body of JSON null yields null here, just as the exception path does.
                if (result.IsSuccessStatusCode)
                {
                    var jsonResult = await result.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<ClsUserAccount>(jsonResult);
                }
                else
                {
                    // A 404 is reported as "Not Found" and every other failing code as "Error".
                    // Both write into the caller's own object, so the input's Status is changed as
                    // a side effect.
                    if (result.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        user.Status = "Not Found";
                        return user;
                    }
                    else
                    {
                        user.Status = "Error";
                        return user;
                    }
                }
            }
            catch (Exception ex)
            {
                // A null user passes serialization but throws when Status is set on a failing
                // response. That exception is caught here, and the method falls through to return
                // null.
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "AuthUser" } });
            }

            return null;
        }

        /// <summary>
        /// Asks the server whether the marshal with this CPR is a senior, by GET with the CPR as
        /// the last path segment. The server's ClsStatus is returned as is on a 2xx reply.
        /// </summary>
        public async Task<ClsStatus> CheckIfMarshalIsSenior(string CPR)
        {
            try
            {
                // CPR is appended without escaping, so a value containing '/', '?' or '#' changes
                // the path or query that is sent. A null CPR leaves the path ending in the slash.
                var uri = "CheckMarshalRoleIfSenior/" + CPR;
                var response = await client.GetAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return JsonConvert.DeserializeObject<ClsStatus>(jsonResult);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "CheckIfMarshalIsSenior" } });
            }

            // Reached both on a non-2xx reply and after a caught exception, so the caller cannot
            // tell those two cases apart from the Status value.
            return new ClsStatus { Status = "Error" };
        }

        /// <summary>
        /// Posts a new account as JSON and returns the server's ClsStatus on success. Any failing
        /// code or exception gives a new ClsStatus with Status "Error".
        /// </summary>
        public async Task<ClsStatus> CreateNewAccount(ClsUserAccount UserAccount)
        {
            try
            {
                var content = JsonConvert.SerializeObject(UserAccount);
                HttpResponseMessage result = await client.PostAsync("PostUserAccount", new StringContent(content, Encoding.UTF8, "application/json")).ConfigureAwait(false);

                if (result.IsSuccessStatusCode)
                {
                    var jsonResult = await result.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<ClsStatus>(jsonResult);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "CreateNewAccount" } });
            }

            return new ClsStatus { Status = "Error" };
        }

        /// <summary>
        /// Asks the server to send the account password for this CPR by GET. Unlike
        /// CheckIfMarshalIsSenior, a failure here returns null rather than an "Error" status, so
        /// callers must check for null.
        /// </summary>
        public async Task<ClsStatus> SendAccountPassword(string CPR)
        {
            try
            {
                var uri = "SendAccountPassword/" + CPR;
                var response = await client.GetAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return JsonConvert.DeserializeObject<ClsStatus>(jsonResult);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "SendAccountPassword" } });
            }

            return null;
        }

        #endregion

        #region Dashboard Section

        /// <summary>
        /// Fetches the dashboard data as a single ClsCountdown. It returns null on any non-2xx
        /// reply or exception.
        /// </summary>
        public async Task<ClsCountdown> GetCountdown()
        {
            try
            {
                var uri = "GetMainDashboardMarshalApp";

                var response = await client.GetAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return JsonConvert.DeserializeObject<ClsCountdown>(jsonResult);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetCountdown" } });
            }

            return null;
        }

        /// <summary>
        /// Fetches the event-category calendar. Failures give an empty list rather than null, so
        /// callers cannot tell "no events" from "request failed".
        /// </summary>
        public async Task<List<ClsEventCategory>> GetEventsCalendarList()
        {
            var uri = "GeEventsCalendarMarshalApp";

            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<List<ClsEventCategory>>(response.Content.ReadAsStringAsync().Result);
                    // The returned list is built from the body text. A body of JSON null
                    // deserializes to null, so this method can still return null even though its
                    // failure path returns an empty list.
                    return JsonConvert.DeserializeObject<List<ClsEventCategory>>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetEventsCalendarList" } });
            }

            // Reached on a non-2xx reply or after a caught exception.
            return new List<ClsEventCategory>();
        }

        /// <summary>
        /// Same pattern as GetEventsCalendarList, but against the sign-in events endpoint and with
        /// ClsEvents items. Failure gives an empty list, while a JSON null body gives null.
        /// </summary>
        public async Task<List<ClsEvents>> GetEventsList()
        {
            var uri = "GeSignInEventsMarshalApp";

            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<List<ClsEvents>>(response.Content.ReadAsStringAsync().Result);
                    return JsonConvert.DeserializeObject<List<ClsEvents>>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetEventsList" } });
            }

            return new List<ClsEvents>();
        }

        #endregion

        #region Marshal Profile

        /// <summary>
        /// Fetches one marshal's profile by CPR. It returns null on a non-2xx reply or exception,
        /// and also when the body is JSON null.
        /// </summary>
        public async Task<ClsMarshalProfile> GetMarshalProfile(string CPR)
        {
            try
            {
                var uri = "GetMarshalProfileDetailMarshalApp/" + CPR;

                var response = await client.GetAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return JsonConvert.DeserializeObject<ClsMarshalProfile>(jsonResult);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetMarshalProfile" } });
            }

            return null;
        }

        #endregion

        #region MarshalSignIn

        /// <summary>
        /// The date goes in the "dd-MMM-yyyy" format of the invariant culture, whatever the
        /// device's language: a two-digit day, the English short month name and a four-digit year,
        /// joined by hyphens. The overloads below take the date as a string the caller has already
        /// formatted.
        /// </summary>
        public async Task<List<ClsSignInDetail>> GetMarshalsSignInGroupsList(int EventId, DateTime Date)
        {
            // The date is sent as a path segment, so its format is fixed here; the string
            // overloads further down instead insert the caller's text verbatim. EventId is
            // formatted with the current culture's ToString, and the result for an int contains
            // only digits and possibly a minus sign.
            var uri = "GetMarshalsSignInInfoListByEventIdPerGroupDate/" + EventId.ToString() + "/" + Date.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);

            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<List<ClsSignInDetail>>(response.Content.ReadAsStringAsync().Result);
                    return JsonConvert.DeserializeObject<List<ClsSignInDetail>>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetMarshalsSignInGroupsList" } });
            }

            return new List<ClsSignInDetail>();
        }

        /// <summary>
        /// Lists this marshal's sign-in history, grouped by category, for the given CPR. Failure
        /// gives an empty list.
        /// </summary>
        public async Task<List<ClsSignInHistory>> GetMarshalsSignInList(string CPR)
        {
            var uri = "GetMarshalsCategorySignIn/" + CPR;

            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<List<ClsSignInHistory>>(response.Content.ReadAsStringAsync().Result);
                    return JsonConvert.DeserializeObject<List<ClsSignInHistory>>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetMarshalsSignInList" } });
            }

            return new List<ClsSignInHistory>();
        }

        /// <summary>
        /// Lists sign-in history for the marshals linked to this CPR. It follows the same
        /// empty-list-on-failure rule as the other list getters in this region.
        /// </summary>
        public async Task<List<ClsMyMarshalsSignInHistory>> GetMyMarshalsCategorySignInList(string CPR)
        {
            var uri = "GetMyMarshalsCategorySignInList/" + CPR;

            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<List<ClsMyMarshalsSignInHistory>>(response.Content.ReadAsStringAsync().Result);
                    return JsonConvert.DeserializeObject<List<ClsMyMarshalsSignInHistory>>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetMyMarshalsCategorySignInList" } });
            }

            return new List<ClsMyMarshalsSignInHistory>();
        }

        /// <summary>
        /// This overload returns one MarshalSignInVM rather than a list and takes Date as a
        /// pre-formatted string. That string is put into the path unchanged, so it must already be
        /// in whatever form the server route expects and contain no '/'.
        /// </summary>
        public async Task<MarshalSignInVM> GetMarshalsSignInList(int EventId, string CPR, string Date)
        {
            var uri = "GetMarshalsSignInPerGroupListByEventIdAndDate/" + EventId.ToString() + "/" + CPR + "/" + Date;

            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<MarshalSignInVM>(response.Content.ReadAsStringAsync().Result);
                    return JsonConvert.DeserializeObject<MarshalSignInVM>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetMarshalsSignInList" } });
            }

            // On failure the caller gets a new, default-initialized view model, not null, so a
            // missing server reply looks like an empty result.
            return new MarshalSignInVM();
        }

        /// <summary>
        /// Mirror of the string-date GetMarshalsSignInList for sign-outs. It has the same path
        /// layout of event id, CPR and date, and the same default-object fallback.
        /// </summary>
        public async Task<MarshalSignOutVM> GetMarshalsSignOutList(int EventId, string CPR, string Date)
        {
            var uri = "GetMarshalsSignOutPerGroupListByEventIdAndDate/" + EventId.ToString() + "/" + CPR + "/" + Date;

            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<MarshalSignOutVM>(response.Content.ReadAsStringAsync().Result);
                    return JsonConvert.DeserializeObject<MarshalSignOutVM>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetMarshalsSignOutList" } });
            }

            return new MarshalSignOutVM();
        }

        /// <summary>
        /// Returns the number of sign-ins for an event and CPR. The body must be a bare JSON
        /// number.
        /// </summary>
        public async Task<int> GetTotalSignInByEvent(int EventId, string CPR)
        {
            try
            {
                var uri = "GetMarshalsSignInPerGroupListByEventIdCount/" + EventId.ToString() + "/" + CPR;

                var response = await client.GetAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // A body of 12 gives 12. A body that is not a JSON integer throws, which is
                    // caught, and the method returns 0. So 0 can mean either "none" or "request
                    // failed".
                    return JsonConvert.DeserializeObject<int>(jsonResult);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetTotalSignInByEvent" } });
            }

            return 0;
        }

        /// <summary>
        /// Sign-out counterpart of GetTotalSignInByEvent. It follows the same rules: a bare JSON
        /// number is expected, and 0 is returned on any failure.
        /// </summary>
        public async Task<int> GetTotalSignOutByEvent(int EventId, string CPR)
        {
            try
            {
                var uri = "GetMarshalsSignOutPerGroupListByEventIdCount/" + EventId.ToString() + "/" + CPR;

                var response = await client.GetAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return JsonConvert.DeserializeObject<int>(jsonResult);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetTotalSignOutByEvent" } });
            }

            return 0;
        }

        #endregion

        #region My Marshals Section

        /// <summary>
        /// Lists the profiles of the marshals linked to this CPR, reusing ClsMarshalProfile as the
        /// item type. Failure gives an empty list.
        /// </summary>
        public async Task<List<ClsMarshalProfile>> GetMyMarshalsList(string CPR)
        {
            var uri = "GetMyMarshalsListMarshalApp/" + CPR;

            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<List<ClsMarshalProfile>>(response.Content.ReadAsStringAsync().Result);
                    return JsonConvert.DeserializeObject<List<ClsMarshalProfile>>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetMyMarshalsList" } });
            }

            return new List<ClsMarshalProfile>();
        }

        /// <summary>
        /// Posts the edited profile and maps the outcome to a fixed string: "Updated" on 2xx, "Not
        /// Found" on 404, and "Error" on any other code or exception.
        /// </summary>
        public async Task<string> UpdateMarshalProfile(ClsMarshalProfile item)
        {
            try
            {
                var content = JsonConvert.SerializeObject(item);
                HttpResponseMessage result = await client.PostAsync("UpdateProfileMarshalApp", new StringContent(content, Encoding.UTF8, "application/json")).ConfigureAwait(false);

                if (result.IsSuccessStatusCode)
                {
                    var jsonResult = await result.Content.ReadAsStringAsync();
                    // On success the body is still parsed as a JSON string. If it is not valid
                    // JSON the parse throws, and the method returns "Error" even though the server
                    // accepted the update.
                    var vRet = JsonConvert.DeserializeObject<string>(jsonResult);
                    return "Updated";
                }
                else
                {
                    if (result.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        return "Not Found";
                    }
                    else
                    {
                        return "Error";
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "PostMarshalSignOutAsync" } });
            }

            return "Error";
        }

        #endregion

        #region Incident Report Section

        /// <summary>
        /// Lists incident reports filed under this CPR. Unlike the list getters above, a failure
        /// here returns null, not an empty list.
        /// </summary>
        public async Task<List<ClsIncidentReport>> GetMyIncidentReportsAsync(string CPR)
        {
            var uri = "GetIncidentReportByCPR/" + CPR;
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<List<ClsIncidentReport>>(response.Content.ReadAsStringAsync().Result);
                    return JsonConvert.DeserializeObject<List<ClsIncidentReport>>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetMyIncidentReportsAsync" } });
            }

            return null;
        }

        /// <summary>
        /// Fetches one incident report by id from the IncidentReports resource. It returns null on
        /// a non-2xx reply, an exception, or a JSON null body.
        /// </summary>
        public async Task<ClsIncidentReport> GetIncidentReportAsync(int Id)
        {
            var uri = "IncidentReports/" + Id.ToString();
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<ClsIncidentReport>(response.Content.ReadAsStringAsync().Result);
                    return JsonConvert.DeserializeObject<ClsIncidentReport>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetIncidentReportAsync" } });
            }

            return null;
        }

        /// <summary>
        /// Posts a new incident report, sent as ClsIncReport rather than ClsIncidentReport. It
        /// returns "Added", "Not Found" or "Error" by the same mapping as UpdateMarshalProfile, and
        /// a success body that is not valid JSON also ends in "Error".
        /// </summary>
        public async Task<string> PostIncidentReportAsync(ClsIncReport item)
        {
            try
            {
                var content = JsonConvert.SerializeObject(item);
                HttpResponseMessage result = await client.PostAsync("IncidentReports", new StringContent(content, Encoding.UTF8, "application/json")).ConfigureAwait(false);

                if (result.IsSuccessStatusCode)
                {
                    var jsonResult = await result.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<string>(jsonResult);
                    return "Added";
                }
                else
                {
                    if (result.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        return "Not Found";
                    }
                    else
                    {
                        return "Error";
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "PostIncidentReportAsync" } });
            }

            return "Error";
        }

        /// <summary>
        /// Sends an edited incident report by POST to a separate update route, not by PUT on
        /// IncidentReports. Its result strings follow the same rules as PostIncidentReportAsync,
        /// with "Updated" in place of "Added".
        /// </summary>
        public async Task<string> UpdateIncidentReportAsync(ClsIncidentReport item)
        {
            try
            {
                var content = JsonConvert.SerializeObject(item);
                HttpResponseMessage result = await client.PostAsync("UpdateIncidentReports", new StringContent(content, Encoding.UTF8, "application/json")).ConfigureAwait(false);

                if (result.IsSuccessStatusCode)
                {
                    var jsonResult = await result.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<string>(jsonResult);
                    return "Updated";
                }
                else
                {
                    if (result.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        return "Not Found";
                    }
                    else
                    {
                        return "Error";
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "UpdateIncidentReportAsync" } });
            }

            return "Error";
        }

        /// <summary>
        /// Deletes an incident report by id with an HTTP DELETE. Even on 2xx the outcome depends on
        /// the body text, so the server can refuse the delete with a success code.
        /// </summary>
        public async Task<string> DeleteIncidentReportAsync(int Id)
        {
            try
            {
                var uri = "IncidentReports/" + Id.ToString();

                HttpResponseMessage response = await client.DeleteAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // The body must be a JSON string literal. A body of "Deleted" in quotes gives
                    // "Deleted"; the bare word Deleted without quotes is not valid JSON, throws,
                    // and ends in "Error".
                    var item = JsonConvert.DeserializeObject<string>(jsonResult);

                    if (item == "Deleted") return "Deleted";
                    // "Is Approved" is passed back so the caller can tell a report the server
                    // would not delete apart from a general error.
                    if (item == "Is Approved") return "Is Approved";

                    // Any other text, or JSON null, is treated as a failure.
                    return "Error";
                }
                else
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        return "Not Found";
                    }

                    return "Error";
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "DeleteIncidentReportAsync" } });
                // This method returns from inside the catch, so unlike most methods it has no
                // shared fallback after the try block.
                return "Error";
            }
        }


        #endregion

        #region MarshalSignIn Section

        /// <summary>
        /// Posts one marshal sign-in record and returns the server's ClsStatus. Any failing code or
        /// exception gives Status "Error"; the HTTP code itself is not passed on.
        /// </summary>
        public async Task<ClsStatus> PostMarshalSignInAsync(ClsMarshalsSignIn item)
        {
            try
            {
                var content = JsonConvert.SerializeObject(item);
                HttpResponseMessage result = await client.PostAsync("MarshalsSignIns", new StringContent(content, Encoding.UTF8, "application/json")).ConfigureAwait(false);

                if (result.IsSuccessStatusCode)
                {
                    var jsonResult = await result.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<ClsStatus>(jsonResult);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "PostMarshalSignInAsync" } });
            }

            return new ClsStatus() { Status = "Error" };
        }

        /// <summary>
        /// Sign-out counterpart of PostMarshalSignInAsync, posting to the MarshalsSignOuts route
        /// with the same status and fallback handling.
        /// </summary>
        public async Task<ClsStatus> PostMarshalSignOutAsync(ClsMarshalsSignOut item)
        {
            try
            {
                var content = JsonConvert.SerializeObject(item);
                HttpResponseMessage result = await client.PostAsync("MarshalsSignOuts", new StringContent(content, Encoding.UTF8, "application/json")).ConfigureAwait(false);

                if (result.IsSuccessStatusCode)
                {
                    var jsonResult = await result.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<ClsStatus>(jsonResult);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "PostMarshalSignOutAsync" } });
            }

            return new ClsStatus() { Status = "Error" };
        }
        #endregion



        /// <summary>
        /// Fetches the minute-by-minute incident feed as a list. A failure returns null rather than
        /// an empty list.
        /// </summary>
        public async Task<List<MinByMinVM>> GetMinByMin()
        {
            try
            {
                var uri = "GetMinByMinIncRepApp";

                var response = await client.GetAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return JsonConvert.DeserializeObject<List<MinByMinVM>>(jsonResult);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetMinByMin" } });
            }

            return null;
        }

        #region Logistic Calls

        /// <summary>
        /// Deletes a logistic call by id. As with DeleteIncidentReportAsync, the 2xx body decides
        /// the result, and it must be a JSON string literal.
        /// </summary>
        public async Task<string> DeleteLogisticCallAsync(int Id)
        {
            try
            {
                var uri = "DeleteLogisticCallIncRepApp/" + Id.ToString();

                HttpResponseMessage response = await client.DeleteAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var item = JsonConvert.DeserializeObject<string>(jsonResult);

                    if (item == "Deleted") return "Deleted";
                    // "Received" is passed back distinctly, and any other body text gives "Error".
                    if (item == "Received") return "Received";

                    return "Error";
                }
                else
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        return "Not Found";
                    }

                    return "Error";
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetCountdown" } });
                return "Error";
            }
        }

        /// <summary>
        /// Posts a new logistic call and returns "Added", "Not Found" or "Error". A success body
        /// that is not valid JSON also ends in "Error".
        /// </summary>
        public async Task<string> PostLogisticCallsAsync(ClsLogisticCall item)
        {
            try
            {
                var content = JsonConvert.SerializeObject(item);
                HttpResponseMessage result = await client.PostAsync("PostLogisticCallIncRepApp", new StringContent(content, Encoding.UTF8, "application/json")).ConfigureAwait(false);

                if (result.IsSuccessStatusCode)
                {
                    var jsonResult = await result.Content.ReadAsStringAsync();
                    var vRet = JsonConvert.DeserializeObject<string>(jsonResult);
                    return "Added";
                }
                else
                {
                    if (result.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        return "Not Found";
                    }
                    else
                    {
                        return "Error";
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "PostLogisticCallsAsync" } });
            }

            return "Error";
        }

        /// <summary>
        /// Lists the logistic calls raised under this CPR. A failure returns null.
        /// </summary>
        public async Task<List<ClsLogisticCall>> GetMyLogisticCalls(string CPR)
        {
            try
            {
                var uri = "GetMarshalLogisticsCallsIncRepApp/" + CPR;

                var response = await client.GetAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var vRet = JsonConvert.DeserializeObject<List<ClsLogisticCall>>(jsonResult);
                    return vRet;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "GetMyLogisticCalls" } });
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Asks the server to email the sign-in list for this CPR and event. Note that CPR comes
        /// before EventId in the path here, the reverse of the sign-in count routes.
        /// </summary>
        public async Task<string> SendSignInListEmailAsync(string CPR, int EventId)
        {
            try
            {
                var uri = "SendMyMarshalsSignInListByEmail/" + CPR + "/" + EventId.ToString();

                HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var item = JsonConvert.DeserializeObject<string>(jsonResult);

                    // The server's string is passed through unchanged, so callers see whatever
                    // status text it sends. A JSON null body gives null.
                    return item;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "SendSignInListEmailAsync" } });
            }

            return "Error";
        }

        /// <summary>
        /// Fetches the sign-in info for one marshal at one event. Failure outcomes are encoded in
        /// ClsSignInInfo.Status instead of as null.
        /// </summary>
        public async Task<ClsSignInInfo> GetMarshalSignInInfo(string CPR, int EventId)
        {
            try
            {
                var uri = "GetMarshalSignInInfo/" + CPR + "/" + EventId.ToString();
                var response = await client.GetAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return JsonConvert.DeserializeObject<ClsSignInInfo>(jsonResult);
                }
                else
                {
                    // A 409 reply becomes "Exist" and a 404 becomes "Not Found". Other failing
                    // codes fall out of this branch to the final "Error".
                    if (response.StatusCode == HttpStatusCode.Conflict) { return new ClsSignInInfo() { Status = "Exist" }; }
                    if (response.StatusCode == HttpStatusCode.NotFound) { return new ClsSignInInfo() { Status = "Not Found" }; }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "RestService", "CheckIfMarshalIsSenior" } });
                return new ClsSignInInfo() { Status = "Error" };
            }

            // Reached only for non-2xx codes other than 409 and 404, because the catch block
            // returns on its own.
            return new ClsSignInInfo() { Status = "Error" };
        }
    }
}
