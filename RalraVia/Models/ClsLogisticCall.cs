/*
 * Logistic call record with the same fields as ClsCall plus two view helpers computed from Status
 * on each read. Its data properties are plain auto-properties that raise no notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalraVia.Models
{
    public class ClsLogisticCall : INotifyPropertyChanged
    {

        public int Id { get; set; }
        public string CPR { get; set; }
        public string FullName { get; set; }
        public DateTime DateTime { get; set; }
        public string Message { get; set; }
        public string SectorNumber { get; set; }
        public string PointNumber { get; set; }
        public string Status { get; set; }
        public bool IsDeleteVisible { 
            get
            {
                // Only a Status of exactly "Received" hides the delete option; every other value,
                // null included, shows it. The empty setter discards assignments.
                if (Status == "Received")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set{ }
        }
        public string StatusColor
        {
            get
            {
                // "Received" maps to DarkGreen, "Sent" to Blue and "Rejected" to Red; anything
                // else, null included, maps to Black.
                if (Status == "Received")
                {
                    return "DarkGreen";
                }
                else if (Status == "Sent")
                {
                    return "Blue";
                }
                else if (Status == "Rejected")
                {
                    return "Red";
                }
                else
                {
                    return "Black";
                }
            }
            set { }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
