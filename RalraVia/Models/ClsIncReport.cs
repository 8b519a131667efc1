/*
 * Flat incident report record: location by sector and point, the reporting official, date, time
 * and lap, the event and vehicles involved, and a description. It also holds three sets of WName,
 * WAddress and WPhone fields, raw image bytes and a status. LastUpdate, Guid and IsDeleted hold
 * bookkeeping values. Unlike ClsIncidentReport, it has no computed or notifying properties.
 */
using System;

namespace RalraVia.Models
{
    public class ClsIncReport
    {
        public int Id { get; set; }

        public string SectorNumber { get; set; }
        public string PointNumber { get; set; }

        public string OfficialName { get; set; }
        public string CPR { get; set; }

        public DateTime DateTime { get; set; }
        public DateTime Time { get; set; }

        public int LapNumber { get; set; }

        public string EventName { get; set; }

        public string VehiclesNumbers { get; set; }

        public string Description { get; set; }
        public string WName1 { get; set; }
        public string WAddress1 { get; set; }
        public string WPhone1 { get; set; }
        public string WName2 { get; set; }
        public string WAddress2 { get; set; }
        public string WPhone2 { get; set; }
        public string WName3 { get; set; }
        public string WAddress3 { get; set; }
        public string WPhone3 { get; set; }
        public byte[] img { get; set; }
        public string Status { get; set; }
        public DateTime LastUpdate { get; set; }
        public Guid Guid { get; set; }
        public bool IsDeleted { get; set; }
    }
}
