/*
 * Async contract for reading a user account and a profile image by CPR, and for inserting either
 * record with a bool result.
 */
using RalraVia.Models;
using static RalraVia.Models.MarshalAppTables;
using System.Threading.Tasks;

namespace RalraVia.Services
{
    public interface ILocalService
    {
 
        Task<TblMarshalImage> GetProfileImage(string CPR);
 

        Task<TblUsersAccount> GetUserAccount(string CPR);
 

        Task<bool> InsertUserAccount(TblUsersAccount item);


        Task<bool> InsertMarshalImage(TblMarshalImage item);
    }
}
