/*
 * Groups one event's id, title, image URL and count with a list of ClsSignIn records.
 */
using System.Collections.Generic;

namespace RalraVia.Models
{
    public class ClsSignInHistory
    {
        public int Id { get; set; }
        public string EventTitle { get; set; }
        public string ImageURL { get; set; }
        public int Count { get; set; }

        public List<ClsSignIn> History { get; set; }
    }
}
