/*
 * Builds a two-column hour and minute picker on SfPicker. The constructor fills Hour with "1" to
 * "24", unpadded, and Minute with "00" to "59". It then adds both, hour first, to Time, which
 * becomes ItemsSource. Headers is filled with two labels but is not assigned to the picker here.
 */
using Syncfusion.SfPicker.XForms;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.CustomControls
{
    public class CustomTimePicker : SfPicker
    {
       
		public ObservableCollection<string> Headers
        {

            get;
            set;
        }

        public ObservableCollection<object> Time
        {
            get;
            set;
        }

        public ObservableCollection<object> Minute;
        public ObservableCollection<object> Hour;

        public CustomTimePicker()
        {

             Time = new ObservableCollection<object>();
            Hour = new ObservableCollection<object>();
            Minute = new ObservableCollection<object>();
            Headers = new ObservableCollection<string>();
            Headers.Add("Hour");
            Headers.Add("minute");
            HeaderText = "Time Picker";
            PopulateTimeCollection();
            ItemsSource = Time;
        }

       
        void PopulateTimeCollection()
        {
            for (int HoursNumber = 1; HoursNumber <= 24; HoursNumber++)
            {
                Hour.Add(HoursNumber.ToString());
            }


            // Minutes below ten get a leading zero, so every minute label has two digits.
            for (int MinutesNumber = 0; MinutesNumber < 60; MinutesNumber++)
            {
                if (MinutesNumber < 10)
                {
                    Minute.Add("0" + MinutesNumber.ToString());
                }
                else
                {
                    Minute.Add(MinutesNumber.ToString());
                }
            }

            // Column order here puts the hour at index 0 and the minute at index 1 in each
            // selection.
            Time.Add(Hour);
            Time.Add(Minute);

        }

        
    }
}
