/*
 * Links a marshal license number to its holder's CPR, with an id.
 */
namespace RalraVia.Models
{
    public class ClsMarshalLicense
    {
        public int Id { get; set; }

        public string LicenseNumber { get; set; }

        public string CPR { get; set; }
    }
}
