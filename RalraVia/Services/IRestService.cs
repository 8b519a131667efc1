/*
 * Declares the asynchronous contract, every member returning a Task, for reaching a remote service
 * over data in the RalraVia.Models types: user accounts, marshal profiles, events, sign-ins and
 * sign-outs, incident reports and logistic calls. Most lookups take a CPR string, an event id or a
 * record id.
 */
using RalraVia.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalraVia.Services
{
    public interface IRestService
    {
        Task<ClsUserAccount> AuthUser(ClsUserAccount user);
        Task<ClsCountdown> GetCountdown();
        Task<ClsMarshalProfile> GetMarshalProfile(string CPR);
        Task<List<ClsMarshalProfile>> GetMyMarshalsList(string CPR);
        Task<List<ClsEvents>> GetEventsList();
        Task<ClsStatus> SendAccountPassword(string CPR);
        Task<ClsStatus> CreateNewAccount(ClsUserAccount UserAccount);
        Task<List<ClsEventCategory>> GetEventsCalendarList();
        /// <summary>
        /// Overloaded by parameter list. This one takes only a CPR and yields a history list, while
        /// the overload below takes an event, CPR and date and yields a view model.
        /// </summary>
        Task<List<ClsSignInHistory>> GetMarshalsSignInList(string CPR);
        Task<List<ClsMyMarshalsSignInHistory>> GetMyMarshalsCategorySignInList(string CPR);
        Task<ClsStatus> CheckIfMarshalIsSenior(string CPR);
        /// <summary>
        /// Returns a bare count rather than records, so callers receive only a total.
        /// </summary>
        Task<int> GetTotalSignInByEvent(int EventId, string CPR);
        Task<int> GetTotalSignOutByEvent(int EventId, string CPR);
        Task<MarshalSignInVM> GetMarshalsSignInList(int EventId, string CPR, string Date);
        Task<MarshalSignOutVM> GetMarshalsSignOutList(int EventId, string CPR, string Date);
        Task<ClsStatus> PostMarshalSignInAsync(ClsMarshalsSignIn item);
        Task<ClsStatus> PostMarshalSignOutAsync(ClsMarshalsSignOut item);
        /// <summary>
        /// Updates, posts and deletes here return a string, whereas account and sign-in operations
        /// return ClsStatus.
        /// </summary>
        Task<string> UpdateMarshalProfile(ClsMarshalProfile item);
        Task<string> PostIncidentReportAsync(ClsIncReport item);
        Task<string> UpdateIncidentReportAsync(ClsIncidentReport item);
        Task<List<ClsIncidentReport>> GetMyIncidentReportsAsync(string CPR);

        Task<ClsIncidentReport> GetIncidentReportAsync(int Id);

        Task<string> DeleteIncidentReportAsync(int Id);
        /// <summary>
        /// Takes the date as a DateTime, unlike the sign-in and sign-out lookups above, which pass
        /// it as a string.
        /// </summary>
        Task<List<ClsSignInDetail>> GetMarshalsSignInGroupsList(int EventId, DateTime Date);

        Task<List<MinByMinVM>> GetMinByMin();

        Task<string> DeleteLogisticCallAsync(int Id);
        Task<string> PostLogisticCallsAsync(ClsLogisticCall item);

        Task<List<ClsLogisticCall>> GetMyLogisticCalls(string CPR);

        Task<string> SendSignInListEmailAsync(string CPR, int EventId);
        Task<ClsSignInInfo> GetMarshalSignInInfo(string CPR, int EventId);

    }
}
