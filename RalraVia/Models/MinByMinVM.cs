/*
 * Holds one event record and its list of timed entries as plain data shaped for Newtonsoft.Json.
 * Each JsonProperty attribute fixes the JSON key a property is read from and written to, so
 * renaming a C# property leaves that key unchanged.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace RalraVia.Models
{
    public class MinByMinVM
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("EventCategoryId")]
        public int EventCategoryId { get; set; }
        [JsonProperty("EventDate")]
        public DateTime EventDate { get; set; }
        [JsonProperty("EventTitle")]
        public string EventTitle { get; set; }
        [JsonProperty("PdfUrl")]
        public string PdfUrl { get; set; }
        [JsonProperty("CategoryTitle")]
        public string CategoryTitle { get; set; }
        /// <summary>
        /// Serialization writes this under the key ImageURL, which differs in case from the
        /// property name.
        /// </summary>
        [JsonProperty("ImageURL")]
        public string ImageUrl { get; set; }
        

        /// <summary>
        /// Stays null when the JSON lacks this key, because nothing initializes it to an empty
        /// list.
        /// </summary>
        [JsonProperty("MinByMin")]
        public List<ClsMinByMin> MinByMin { get; set; }

        public class ClsMinByMin
        {
            [JsonProperty("Id")]
            public int Id { get; set; }
            [JsonProperty("Description")]
            public string Description { get; set; }
            /// <summary>
            /// As a non-nullable DateTime, it keeps DateTime.MinValue when the key is absent.
            /// </summary>
            [JsonProperty("DateTimeEnd")]
            public DateTime DateTimeEnd { get; set; }
            [JsonProperty("DateTimeStart")]
            public DateTime DateTimeStart { get; set; }
            [JsonProperty("Location")]
            public string Location { get; set; }
            [JsonProperty("MinByMinEventId")]
            public int MinByMinEventId { get; set; }
            [JsonProperty("NoEndTime")]
            public bool NoEndTime { get; set; }
            [JsonProperty("Personnel")]
            public string Personnel { get; set; }
        }
    }
}
