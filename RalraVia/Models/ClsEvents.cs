/*
 * Event round record with nullable dates and computed display values: the full title, a compact
 * date range, whether the event has ended and the days until it starts. Each computed value is
 * recalculated from the stored fields or the current clock on every read.
 */
using RalraVia.ViewModels;
using System;

namespace RalraVia.Models
{
    public class ClsEvents
    {
        public int Id { get; set; }
        public string EventTitle { get; set; }

        public string Round { get; set; }
        public string ImageURL { get; set; }

        public DateTime? StartDateTime { get; set; }

        /// <summary>
        /// Returns DateTime.Now on each read, ignoring the stored dates.
        /// </summary>
        public DateTime? StartDateTimeToday
        {
            get {
                return DateTime.Now; }
        }
        public DateTime? EndDateTime { get; set; }


        public DateTime? LastUpdate { get; set; }


        public bool? is_deleted { get; set; }

        public string guid { get; set; }

        public bool Selected { get; set; }

        public bool NoEvent { get; set; }


        public string EventTitleFull
        {
            get {

                // Round "NA" yields the bare title; any other value, null included, gets " Round "
                // plus the round.
                if (Round== "NA")
                {
                    return EventTitle;
                }
                else
                {
                    return EventTitle + " Round " + Round;
                }
            }
        }

        public string EventFullDate
        {
            get
            {

                // Both dates must have values, since .Value on an empty one throws
                // InvalidOperationException. In a range, days print unpadded: the 3rd to the 5th
                // of one month gives "3 to 5" plus month and year. Across months, the start's
                // month and the end's month and year are used. A single day prints as dd MMM yyyy.
                if (EndDateTime.Value.Date != StartDateTime.Value.Date)
                {

                    if(EndDateTime.Value.Month == StartDateTime.Value.Month)
                    {
                        return ((DateTime)StartDateTime).Day.ToString() + " to " + ((DateTime)EndDateTime).Day.ToString() + " " + StartDateTime.Value.ToString("MMM yyyy");

                    }
                    else
                    {
                        return ((DateTime)StartDateTime).Day.ToString() + " " + StartDateTime.Value.ToString("MMM") + " to " + ((DateTime)EndDateTime).Day.ToString() + " " + EndDateTime.Value.ToString("MMM yyyy");

                    }

                }
                else
                {
                    return StartDateTime.Value.ToString("dd MMM yyyy");
                }
            }
        }

        public bool IsEventOver
        {
            get {

                // A null EndDateTime makes the lifted comparison false, so the event counts as not
                // over.
                if (EndDateTime < DateTime.Now)
                {
                    return true;
                }
                return false;
            }
        }

        public int DaysCount
        {
            get
            {


                if (StartDateTime.HasValue)
                {

                    TimeSpan diff = ((DateTime)StartDateTime).Subtract(DateTime.Now );

                    // Convert.ToInt32 rounds to the nearest day, with halves going to the even
                    // number: 2.6 days ahead gives 3, 2.5 gives 2, and a past start gives a
                    // negative count.
                    return Convert.ToInt32(diff.TotalDays);
                }
                else
                {
                    return 0;
                }
                    
            }
        }

    }
}
