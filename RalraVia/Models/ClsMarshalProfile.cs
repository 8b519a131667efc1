/*
 * Marshal profile: personal and contact details, joining year, race total and nested license,
 * group and role records. Only DOB raises PropertyChanged, and only when the new value differs, so
 * changes to the other fields are not pushed to a bound view.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalraVia.Models
{
    public class ClsMarshalProfile : INotifyPropertyChanged
    {


        public string CPR { get; set; }

        public string FullName { get; set; }

        public string BloodGroup { get; set; }

        public string Email { get; set; }

        public string Gender { get; set; }

        public string Mobile1 { get; set; }

        public string Mobile2 { get; set; }

        public string PhotoUrl { get; set; }

        public int? YearOfJoin { get; set; }

        /// <summary>
        /// Changing between null and a date, or between two different dates, notifies; null to null
        /// does not.
        /// </summary>
        public DateTime? _dob;

        public DateTime? DOB
        {
            get
            {
                return _dob;
            }
            set
            {
                if (value != _dob)
                {
                    _dob = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int TotalRaces { get; set; }

        
        public ClsMarshalLicense MarshalLicense { get; set; }

        public ClsMarshalGroup MarshalGroup { get; set; }

        public ClsMarshalRole MarshalRole { get; set; }



        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


}
}
