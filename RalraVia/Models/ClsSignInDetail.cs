/*
 * Deserializes per-group sign-in details: a group name, a TotalCount and the signed-in marshals,
 * each with a CPR, name and time.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RalraVia.Models
{
    public class ClsSignInDetail
    {
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("GroupName")]
        public string GroupName { get; set; }

        /// <summary>
        /// TotalCount is read from JSON, not derived from MarshalsList.
        /// </summary>
        [JsonProperty("TotalCount")]
        public int TotalCount { get; set; }

        [JsonProperty("MarshalsList")]
        public List<MarshalsList> MarshalsList { get; set; }

    }

    public class MarshalsList
    {
        [JsonProperty("CPR")]
        public string Cpr { get; set; }

        [JsonProperty("FullName")]
        public string FullName { get; set; }

        [JsonProperty("SignInDateTime")]
        public DateTime SignInDateTime { get; set; }
    }
}
