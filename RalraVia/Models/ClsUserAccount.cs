/*
 * Holds account credentials with a confirmation password, a status, a login flag that starts
 * false, and a profile.
 */
namespace RalraVia.Models
{
    public class ClsUserAccount
    {
        public string CPR { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }

        public string Status { get; set; }
        public bool LoggedIn { get; set; } = false;
        public ClsMarshalProfile Profile { get; set; }
    }
}
