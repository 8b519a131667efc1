/*
 * Pairs a status string with a message as plain settable properties.
 */
namespace RalraVia.Models
{
    public class ClsStatus
    {
        public string Status { get; set; }
        public string Message { get; set; }
    }
}
