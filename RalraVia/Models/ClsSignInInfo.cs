/*
 * Carries an event id plus a person's photo URL, full name, CPR, license number and status.
 */
namespace RalraVia.Models
{
    public class ClsSignInInfo
    {
        public int EventId { get; set; }
        public string PhotoUrl { get; set; }
        public string FullName { get; set; }
        public string CPR { get; set; }
        public string LicenseNumber { get; set; }
        public string Status { get; set; }
    }
}
