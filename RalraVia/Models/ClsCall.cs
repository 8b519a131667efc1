/*
 * Plain data record of a call: the sender's CPR and name, the time, a message, sector and point
 * numbers, and a status string.
 */
using System;

namespace RalraVia.Models
{
    public class ClsCall
    {
        public int Id { get; set; }
        public string CPR { get; set; }
        public string FullName { get; set; }
        public DateTime DateTime { get; set; }
        public string Message { get; set; }
        public string SectorNumber { get; set; }
        public string PointNumber { get; set; }
        public string Status { get; set; }
    }
}
