/*
 * Bindable incident report with the same fields as ClsIncReport plus view helpers. Only
 * OfficialName, DateTime, Time, WName1 and WPhone1 raise PropertyChanged, and only when the new
 * value differs. Every other field is a plain property, so a bound view does not learn of its
 * changes. IncRepImage, IsDeleteVisible and StatusColor are computed from img and Status on every
 * read. Their setters are empty, so assigning them does nothing, and they raise no notification
 * when img or Status change.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace RalraVia.Models
{
    public class ClsIncidentReport: INotifyPropertyChanged
    {




        public int Id { get; set; }

        public string SectorNumber { get; set; }
        public string PointNumber { get; set; }

        /// <summary>
        /// Public backing fields bypass notification when written directly.
        /// </summary>
        public string _officialName;
        public string OfficialName {
            get { return _officialName; }
            set
            {
                if (value != _officialName)
                {
                    _officialName = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string CPR { get; set; }

        public DateTime _dateTime;
        public DateTime DateTime
        {
            get { return _dateTime; }
            set
            {
                // DateTime compares by value, so assigning the same moment again raises nothing.
                if (value != _dateTime)
                {
                    _dateTime = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public DateTime _time;
        public DateTime Time
        {
            get { return _time; }
            set
            {
                if (value != _time)
                {
                    _time = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int LapNumber { get; set; }

        public string EventName { get; set; }

        public string VehiclesNumbers { get; set; }

        public string Description { get; set; }


        public string _wName1;
        public string WName1
        {
            get { return _wName1; }
            set
            {
                if (value != _wName1)
                {
                    _wName1 = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public string WAddress1 { get; set; }

        public string _wPhone1;
        public string WPhone1
        {
            get { return _wPhone1; }
            set
            {
                if (value != _wPhone1)
                {
                    _wPhone1 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string WName2 { get; set; }
        public string WAddress2 { get; set; }
        public string WPhone2 { get; set; }
        public string WName3 { get; set; }
        public string WAddress3 { get; set; }
        public string WPhone3 { get; set; }
        public byte[] img { get; set; }

        public ImageSource IncRepImage
        {
            get
            {
                if (img != null)
                {
                    // Each read makes a new ImageSource whose factory opens a fresh MemoryStream
                    // over img, so the picture can be loaded again without reusing a consumed
                    // stream.
                    return ImageSource.FromStream(() => new MemoryStream(img));
                }
                else
                {
                    // No bytes means no image at all rather than an empty one.
                    return null;
                }

            }

            set
            {
            }
        }

        public string Status { get; set; }

        public bool IsDeleteVisible { 
            get
            {
                // Only the exact, case-sensitive "Approved" hides the delete option; null or any
                // other status shows it.
                if (Status=="Approved")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set{
            }
        }

        public string StatusColor
        {
            get
            {
                // "Approved" gives LightGreen and "Rejected" gives Red; "Sent", null or anything
                // else gives White. The result is a colour name held in a string.
                if (Status == "Approved")
                {
                    return "LightGreen";
                }
                else if (Status == "Sent")
                {
                    return "White";
                }
                else if (Status == "Rejected")
                {
                    return "Red";
                }
                else
                {
                    return "White";
                }
            }
            set
            {
            }
        }

        public DateTime LastUpdate { get; set; }

        public Guid Guid { get; set; }

        public bool IsDeleted { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the setter's property name.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
