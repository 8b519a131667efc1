/*
 * Maps a marshal sign-in history JSON: each event title and image holds rounds, and each round
 * holds the signed-in marshals. JsonProperty names tie C# names to JSON keys, so a C# property can
 * be renamed freely, but changing an attribute string breaks the mapping.
 */
using RalraVia.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RalraVia.Models
{
    public class ClsMyMarshalsSignInHistory
    {
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("EventTitle")]
        public string EventTitle { get; set; }

        [JsonProperty("ImageURL")]
        public string ImageUrl { get; set; }

        [JsonProperty("Rounds")]
        public List<Round> Rounds { get; set; }

        public class Round
        {
            [JsonProperty("EventId")]
            public int EventId { get; set; }

            [JsonProperty("EventName")]
            public string EventName { get; set; }

            /// <summary>
            /// The JSON key "Round" lands in RoundName, because a member cannot share the name of
            /// its enclosing type Round.
            /// </summary>
            [JsonProperty("Round")]
            public string RoundName { get; set; }

            [JsonProperty("SignInDateTime")]
            public DateTime SignInDateTime { get; set; }

            /// <summary>
            /// Computed from MatshalsList on each read; the list must be present, or reading Count
            /// throws NullReferenceException.
            /// </summary>
            public int Count { get { return MatshalsList.Count; } }

            [JsonProperty("MatshalsList")]
            public List<MatshalsList> MatshalsList { get; set; }

            public string EventFullName
            {
                get
                {
                    // Any round other than "NA", "Testing" or "Test" gets the " Round " suffix;
                    // those give the bare event name.
                    if (RoundName != "NA" && RoundName != "Testing" && RoundName != "Test")
                    {
                        // EventName "Finals" with RoundName "2" gives "Finals Round 2"; a null
                        // RoundName passes every inequality and gets a trailing " Round ".
                        return EventName + " Round " + RoundName;
                    }
                    else if (RoundName == "Testing")
                    {
                        return EventName;
                    }
                    else if (RoundName == "Test")
                    {
                        return EventName;
                    }
                    else
                    {
                        return EventName;
                    }

                }
            }
        }

        public class MatshalsList
        {
            [JsonProperty("CPR")]
            public string Cpr { get; set; }

            /// <summary>
            /// EventId here is a long, while Round.EventId is an int.
            /// </summary>
            [JsonProperty("EventId")]
            public long EventId { get; set; }

            [JsonProperty("SignInDateTime")]
            public DateTime SignInDateTime { get; set; }

            [JsonProperty("FullName")]
            public string FullName { get; set; }

            [JsonProperty("GroupName")]
            public string GroupName { get; set; }

            [JsonProperty("LicenseNumber")]
            public string LicenseNumber { get; set; }
        }
    }
}
