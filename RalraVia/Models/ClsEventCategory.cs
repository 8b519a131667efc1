/*
 * Groups an event title and image with its list of rounds and the next round, if any. HasNextRound
 * and ShowNoEvent are computed from NextRound on each read, are always opposites and raise no
 * change notification.
 */
using System.Collections.Generic;

namespace RalraVia.Models
{
    public class ClsEventCategory
    {
        public string EventTitle { get; set; }

        public string ImageURL { get; set; }

        public ClsEvents NextRound { get; set; } = null;

        public List<ClsEvents> RoundsList { get; set; }

        public bool HasNextRound {
            get {

                if (NextRound != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

        }

        public bool ShowNoEvent
        {
            get
            {
                if (NextRound == null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
