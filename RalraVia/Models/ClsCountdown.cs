/*
 * Bindable countdown state for an event screen. Event title, type, round and start and end times
 * are plain properties. The Sec, Min, Hour and Day strings, the HasEvent and NoEvent values and
 * the event and announcement lists each raise PropertyChanged through NotifyPropertyChanged, but
 * only when assigned a different value. EventTitleFull and EventDate are computed on every read
 * and raise no notification, so a view sees new values only when it reads them again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace RalraVia.Models
{
    public class ClsCountdown : INotifyPropertyChanged
    {


        public string EventTitle { get; set; }

        public string EventType { get; set; }

        public string Round { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }

        /// <summary>
        /// Always appends " Round ", even when Round is null or "NA"; Round "3" gives EventTitle +
        /// " Round 3". The setter discards any assignment.
        /// </summary>
        public string EventTitleFull
        {
            get { return EventTitle + " Round " + Round; }
            set { }
        }

        public string EventDate
        {
            // Two-digit day, abbreviated month and four-digit year, with month names from the
            // current culture.
            get { return StartDateTime.ToString("dd MMM yyyy"); }
            set { }
        }

        /// <summary>
        /// These backing fields are public, so writing them directly skips the notification the
        /// matching properties raise.
        /// </summary>
        public string _sec = null;
        public string _min = null;
        public string _hour = null;
        public string _day = null;

        public string Sec
        {
            get { return _sec; }
            set
            {
                // String != compares contents, so assigning an equal string raises no event.
                if (value != _sec)
                {
                    _sec = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Min
        {
            get { return _min; }
            set
            {
                if (value != _min)
                {
                    _min = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Hour
        {
            get { return _hour; }
            set
            {
                if (value != _hour)
                {
                    _hour = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Day
        {
            get { return _day; }
            set
            {
                if (value != _day)
                {
                    _day = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool _hasEvent = false;
        public bool HasEvent
        {
            get { return _hasEvent; }
            set
            {
                if (value != _hasEvent)
                {
                    _hasEvent = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string _noEvent = null;

        public string NoEvent
        {
            get { return _noEvent; }

            set
            {
                if (value != _noEvent)
                {
                    _noEvent = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public List<ClsEvents> _comingEvents=null;

        public List<ClsEvents> ComingEvents
        {
            get { return _comingEvents; }
            set
            {
                // For lists != compares references: a new list with the same items still notifies,
                // while adding to the existing list raises nothing because List<T> has no change
                // events.
                if (value != _comingEvents)
                {
                    _comingEvents = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public List<ClsAnnouncements> _announcements = null;

        public List<ClsAnnouncements> Announcements
        {
            get { return _announcements; }
            set
            {
                if (value != _announcements)
                {
                    _announcements = value;
                    NotifyPropertyChanged();
                }
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter reports itself.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The lists start empty, not null; PropertyChanged has no subscribers yet, so these
        /// assignments notify nobody.
        /// </summary>
        public ClsCountdown()
        {
            ComingEvents = new List<ClsEvents>();
            Announcements = new List<ClsAnnouncements>();
        }

    }
}
