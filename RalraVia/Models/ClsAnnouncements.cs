/*
 * Plain data holder pairing an announcement's text with its date.
 */
using System;

namespace RalraVia.Models
{
    public class ClsAnnouncements
    {
        public DateTime MessageDate { get; set; }
        public string Message { get; set; }
    }
}
