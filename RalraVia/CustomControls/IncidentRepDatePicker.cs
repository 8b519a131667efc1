/*
 * Builds a month, day and year picker on SfPicker for choosing a day within the current year only.
 * Month labels are the first three characters of each culture month name, and the year column
 * holds only the current year. The constructor fills the columns into Date, sets it as ItemsSource
 * and routes each selection change to UpdateDays. On the main thread, UpdateDays regenerates the
 * day column for the newly chosen month and keeps the chosen day when it still exists, or
 * otherwise uses the month's last day.
 */
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.CustomControls
{
    public class IncidentRepDatePicker : SfPicker
    {
       
        /// <summary>
        /// Turns a three-character month label back into the full culture month name, which
        /// UpdateDays needs to parse the month number.
        /// </summary>
        internal Dictionary<string, string> Months { get; set; }

        /// <summary>
        /// Its columns sit at index 0 for month, 1 for day and 2 for year, matching Headers; only
        /// index 1 is ever replaced after construction.
        /// </summary>
        public ObservableCollection<object> Date { get; set; }

        internal ObservableCollection<object> Day { get; set; }

        internal ObservableCollection<object> Month { get; set; }

        internal ObservableCollection<object> Year { get; set; }
        public ObservableCollection<string> Headers { get; set; }




        public IncidentRepDatePicker()
        {
            
            Months = new Dictionary<string, string>();
            Date = new ObservableCollection<object>();
            Day = new ObservableCollection<object>();
            Month = new ObservableCollection<object>();
            Year = new ObservableCollection<object>();
            Headers = new ObservableCollection<string>();

            Headers.Add("Month");
            Headers.Add("Day");
            Headers.Add("Year");

            HeaderText = "Date Picker";

            PopulateDateCollection();
            ItemsSource = Date;
            // Header labels match Date's columns by position, so both lists must keep the same
            // order.
            ColumnHeaderText = Headers;
            SelectionChanged += IncidentRepDatePicker_SelectionChanged;
            ShowFooter = false;
            ShowHeader = true;
            ShowColumnHeader = true;

        }

        private void IncidentRepDatePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDays(Date, e);
        }

        /// <summary>
        /// Date here is the parameter, which shadows the property; the handler passes the property,
        /// so changes reach the picker's ItemsSource.
        /// </summary>
        public void UpdateDays(ObservableCollection<object> Date, SelectionChangedEventArgs e)
        {

            try
            {


                Device.BeginInvokeOnMainThread(() =>
                {

                    if (Date.Count == 3)
                    {
                        bool isChanged = false;

                        // Without a previous selection of three entries there is nothing to
                        // compare, so the columns stay as they are.
                        if (e.OldValue != null && e.NewValue != null)
                        {
                            if ((((ObservableCollection<object>)e.OldValue).Count == 3) && (((ObservableCollection<object>)e.NewValue).Count == 3))
                            {

                                if (!System.Object.Equals(((System.Collections.IList)e.OldValue)[0], ((System.Collections.IList)e.NewValue)[0]))
                                {   //if month changed`
                                    isChanged = true;
                                }

                                // With a single year offered, this comparison can differ only if
                                // the year column is given more entries.
                                if (!System.Object.Equals(((System.Collections.IList)e.OldValue)[2], ((System.Collections.IList)e.NewValue)[2]))
                                {   //if year changed
                                    isChanged = true;
                                }

                            }
                        }

                        if (isChanged)
                        {

                            ObservableCollection<object> day = new ObservableCollection<object>();

                            // Months maps the three-letter label back to the full name, which is
                            // parsed in the same culture to a month number from 1 to 12.
                            int monthNo = DateTime.ParseExact(Months[((System.Collections.IList)e.NewValue)[0].ToString()], "MMMM", CultureInfo.CurrentCulture).Month;


                            int yearNo;
                            int dayCount;


                            {

                                // The year label parsed here and the month number size the column;
                                // for example, April gives 30 entries, "01" to "30".
                                yearNo = int.Parse(((System.Collections.IList)e.NewValue)[2].ToString());

                                dayCount = DateTime.DaysInMonth(yearNo, monthNo);

                                for (int i = 1; i <= dayCount; i++)
                                {

                                    // The leading zero keeps rebuilt labels in the same form as
                                    // the initial column, so an old day label such as "05" is
                                    // still found.
                                    if (i < 10)
                                    {
                                        day.Add("0" + i.ToString());
                                    }
                                    else
                                    {
                                        day.Add(i.ToString());
                                    }
                                }
                            }




                            // The copy of the new selection lets the day slot be changed before
                            // the copy is assigned back as SelectedItem.
                            ObservableCollection<object> List = new ObservableCollection<object>();

                            foreach (var dayList in (System.Collections.IList)e.NewValue)
                            {
                                List.Add(dayList);
                            }

                            if (day.Count > 0)
                            {
                                // The old day collection at index 1 is dropped and the new one is
                                // inserted in the same slot.
                                Date.RemoveAt(1);
                                Date.Insert(1, day);
                            }


                            // If the chosen day is missing from the new month, the last label is
                            // taken instead; for example, "31" moving to June becomes "30".
                            if (((System.Collections.ObjectModel.ObservableCollection<object>)Date[1]).Contains(List[1]))
                            {
                                SelectedItem = List;
                            }
                            else
                            {
                                List[1] = ((System.Collections.ObjectModel.ObservableCollection<object>)Date[1])[
                                        ((System.Collections.ObjectModel.ObservableCollection<object>)Date[1]).Count - 1];
                               
                                SelectedItem = List;
                            }
                        }

                    }

                });
            }
            catch (Exception ex)
            {
                // Errors raised here are reported to App Center, with the method and class
                // recorded as a property.
                var properties = new Dictionary<string, string> {
            { "UpdateDays", "IncidentRepDatePicker" }
                                                                };
                Crashes.TrackError(ex, properties);
            }
        }

        void PopulateDateCollection()
        {
            try
            {

                for (int MonthsNumber = 1; MonthsNumber < 13; MonthsNumber++)
                {
                    // A prefix that is already a key is not added again, because Dictionary.Add
                    // throws on a duplicate key.
                    if (!Months.ContainsKey(string.Concat(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(MonthsNumber).Take(3))))
                    {
                        Months.Add(string.Concat(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(MonthsNumber).Take(3)),
                        CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(MonthsNumber));
                    }

                    // A label is added for every month, so the month column always gets twelve
                    // entries.
                    Month.Add(string.Concat(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(MonthsNumber).Take(3)));
                }

                // The year column has exactly one entry, the current year.
                Year.Add(DateTime.Now.Year.ToString());

                // The initial day column covers the current month of the current year until the
                // first month change rebuilds it.
                for (int DaysNumber = 1; DaysNumber <= DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month); DaysNumber++)
                {

                    if (DaysNumber < 10)
                    {
                        Day.Add("0" + DaysNumber.ToString());
                    }
                    else
                    {
                        Day.Add(DaysNumber.ToString());
                    }
                }

                Date.Add(Month);
                Date.Add(Day);
                Date.Add(Year);
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> {
            { "PopulateDateCollection", "IncidentRepDatePicker" }
                                                                };
                Crashes.TrackError(ex, properties);
            }
        }
    }
}
