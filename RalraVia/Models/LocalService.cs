/*
 * Reads and inserts local SQLite rows for marshal images and user accounts, matched by CPR. Each
 * method loads the whole table through App.Database and filters it in memory. Any exception is
 * reported to App Center Crashes with a dictionary naming the class and method, and the method
 * then returns null or false instead of throwing. Lookups return a new object holding only some
 * columns, and inserts add a row only when no row has the same CPR.
 */
using RalraVia.Services;
using static RalraVia.Models.MarshalAppTables;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RalraVia.Models
{
    public class LocalService : ILocalService
    {
        public async Task<TblMarshalImage> GetProfileImage(string CPR)
        {
            try
            {
                var images = await App.Database.GetItemsAsync<TblMarshalImage>();
                // SingleOrDefault throws when two rows share a CPR, which lands in the catch; the
                // img bytes are not copied into the result.
                var image = images.Where(i => i.CPR == CPR).Select(i => new TblMarshalImage { CPR = i.CPR, Id = i.Id, imgURL = i.imgURL }).SingleOrDefault();

                if (image != null)
                    return image;
            }
            catch (Exception ex)
            {
                var errorData = new Dictionary<string, string>
                {
                    { "LocalService", "GetProfileImage" }
                };

                Crashes.TrackError(ex, errorData);
            }

            return null;
        }
        public async Task<TblUsersAccount> GetUserAccount(string CPR)
        {
            try
            {
                var users = await App.Database.GetItemsAsync<TblUsersAccount>();
                // Password is left unset on the returned copy; only CPR, Email, Id and LoggedIn
                // are carried over.
                var user = users.Where(u => u.CPR == CPR).Select(u => new TblUsersAccount { CPR = u.CPR, Email = u.Email, Id = u.Id, LoggedIn = u.LoggedIn }).SingleOrDefault();

                if (user != null)
                    return user;
            }
            catch (Exception ex)
            {
                var errorData = new Dictionary<string, string>
                {
                    { "LocalService", "GetUserAccount" }
                };

                Crashes.TrackError(ex, errorData);
            }

            return null;
        }
        public async Task<bool> InsertMarshalImage(TblMarshalImage item)
        {
            try
            {
                var images = await App.Database.GetItemsAsync<TblMarshalImage>();
                // An existing row with this CPR means nothing is inserted and false is returned.
                var image = images.Where(n => n.CPR == item.CPR).SingleOrDefault();

                if (image == null)
                {
                    var result = await App.Database.InsertItem(item);

                    // Only a result of exactly 1 counts as success; any other value falls through
                    // to false.
                    if (result == 1)
                        return true;
                }
            }
            catch (Exception ex)
            {
                var errorData = new Dictionary<string, string>
                {
                    { "LocalService", "InsertMarshalImage" }
                };

                Crashes.TrackError(ex, errorData);
            }

            return false;
        }
        public async Task<bool> InsertUserAccount(TblUsersAccount item)
        {
            try
            {
                var users = await App.Database.GetItemsAsync<TblUsersAccount>();
                var user = users.Where(n => n.CPR == item.CPR).SingleOrDefault();

                // The same CPR guard as InsertMarshalImage applies here: a duplicate account is
                // neither inserted nor updated.
                if (user == null)
                {
                    var result = await App.Database.InsertItem(item);

                    if (result == 1)
                        return true;
                }
            }
            catch (Exception ex)
            {
                var errorData = new Dictionary<string, string>
                {
                    { "LocalService", "InsertUserAccount" }
                };

                Crashes.TrackError(ex, errorData);
            }

            return false;
        }
    }
}
