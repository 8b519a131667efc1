using RalraVia.BlackListData;
using RalraVia.Bahavior;
using RalraVia.CommonCode;
using RalraVia.CustomPopup;
using RalraVia.DataBase;
using RalraVia.DbQueries;
using RalraVia.EliminationData;
using RalraVia.EvaluateListData;
using RalraVia.IntirimData;
using RalraVia.NotificationData;
using RalraVia.PaymentData;
using RalraVia.PaymentListData;
using RalraVia.StartModel;
using RalraVia.StateMentData;
using RalraVia.StudentListData;
using RalraVia.UpdateHistoryData;
using RalraVia.ViewModels;
using Plugin.ImageEdit.Abstractions;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfCarousel.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http.Headers;
using Xamarin.Essentials;
using System.Net.Mail;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using RalraVia.HtmlView;
using RalraVia.AboutUsData;
using RalraVia.CircularData;
using RalraVia.RootResponse;
using RalraVia.Behavior;
using static RalraVia.Helper.Enums;
using RalraVia.BaseClass;
using Newtonsoft.Json.Linq;
using RalraVia.Utils;
using RalraVia.VideoModel;
using RalraVia.Helper;
using RalraVia.StudentCircularData;
using RalraVia.CaptainData;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration;
using RalraVia.SponsorData;
using Syncfusion.SfBarcode.XForms;
using RalraVia.GenearlData;
using Syncfusion.SfPdfViewer.XForms;
using Syncfusion.XForms.PdfViewer;
using RalraVia.ExaminerUIData;

namespace RalraVia.Views
{
    public partial class MainPage : ContentPage
    {
        

        //BehaviorCode
        public class HasScrolledBehavior : Behavior<ContentPage>
        {
            protected override void OnAttachedTo(ContentPage bindable)
            {
                // Only a ScrollView placed directly as the page Content is hooked; any other
                // content leaves the page without scroll handling.
                var scrollView = bindable.Content as ScrollView;
                if (scrollView != null)
                {
                    scrollView.Scrolled += OnScrolled;
                }
                base.OnAttachedTo(bindable);
            }

            protected override void OnDetachingFrom(ContentPage bindable)
            {
                // Looks up the same Content as on attach, so the handler is removed only while the
                // page still holds that ScrollView; if Content was replaced in between, the old
                // ScrollView keeps the handler.
                var scrollView = bindable.Content as ScrollView;
                if (scrollView != null)
                {
                    scrollView.Scrolled -= OnScrolled;
                }
                base.OnDetachingFrom(bindable);
            }

            private void OnScrolled(object sender, ScrollEventArgs e)
            {
                // Climbs one level from the ScrollView to the page, so this behavior only fits
                // pages whose Content is the ScrollView itself; any other parent makes the cast
                // throw inside the scroll handler.
                ContentPage contentPage = ((ContentPage)((ScrollView)sender).Parent);
                // The page's BindingContext must be the MainPage instance itself, or this cast
                // throws on the first scroll.
                MainPage m = ((MainPage)contentPage.BindingContext);
                m.HidePopUp();
            }
        }
        public class HasSonScrolledBehavior : Behavior<ContentPage>
        {
            protected override void OnAttachedTo(ContentPage bindable)
            {
                var scrollView = bindable.Content as ScrollView;
                if (scrollView != null)
                {
                    scrollView.Scrolled += OnScrolled;
                }
                base.OnAttachedTo(bindable);
            }

            protected override void OnDetachingFrom(ContentPage bindable)
            {
                var scrollView = bindable.Content as ScrollView;
                if (scrollView != null)
                {
                    scrollView.Scrolled -= OnScrolled;
                }
                base.OnDetachingFrom(bindable);
            }

            private void OnScrolled(object sender, ScrollEventArgs e)
            {
                // Climbs two levels, for pages where the ScrollView sits one layout deeper than
                // the page; the cast throws if the nesting differs.
                ContentPage contentPage = ((ContentPage)((ScrollView)sender).Parent.Parent);
                MainPage m = ((MainPage)contentPage.BindingContext);
                m.HidePopUp();
            }
        }
        public class EventTabsTemplateSelector : DataTemplateSelector
        {
            public DataTemplate LoadDataTemplate { get; set; }
            public DataTemplate NoDataTemplate { get; set; }
            public DataTemplate MainTemplate { get; set; }

            protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
            {
                var ss = item as EventListM2Status;

                // Items that are not EventListM2Status make ss null and throw here. On first load,
                // a Status of "Load" in any letter case picks the placeholder card and any other
                // status picks the no-data card; once IsFirstLoad is false, the real card is used
                // whatever the status.
                return ss.IsFirstLoad ? "Load".ToUpper() == ss.Status.ToUpper() ? LoadDataTemplate : NoDataTemplate : MainTemplate;
            }
        }

        //Event card shown while the event list loads
        private static View CreateLoadDataTemplate()
        {
            // The border and its background share one light grey, so the card reads as a plain
            // block with no visible outline, and clipping keeps the image inside the rounded
            // corners.
            var border = new SfBorder
            {
                CornerRadius = new Thickness(10),
                BorderColor = Color.FromHex("#F5F5F5"),
                BorderWidth = 1,
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true
            };

            var outerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Shows the NoEventImage.png file until ImageURL has loaded; the light grey background
            // fills the area while neither image is ready.
            var eventImage = new CachedImage
            {
                LoadingPlaceholder = ImageSource.FromFile("NoEventImage.png"),
                FadeAnimationForCachedImages = true,
                BackgroundColor = Color.LightGray,
                HeightRequest = 180,
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            eventImage.SetBinding(CachedImage.SourceProperty, "ImageURL");
            outerStack.Children.Add(eventImage);

            var outerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var detailStack = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(detailStack, 0);

            var detailGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition());
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var titleStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(titleStack, 0);

            var titleLabel = new Label
            {
                Margin = new Thickness(20, -5, 0, 0),
                TextColor = Color.Black,
                FontFamily = "MontserratMedium",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
            titleLabel.SetBinding(Label.TextProperty, "EventTitle");
            titleStack.Children.Add(titleLabel);

            var roundLabel = new Label
            {
                Margin = new Thickness(20, -5, 0, 0),
                TextColor = Color.Black,
                FontFamily = "MontserratMedium",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            // A Round of 3 is shown as "Round 3".
            roundLabel.SetBinding(Label.TextProperty, "Round", stringFormat: "Round {0}");
            titleStack.Children.Add(roundLabel);

            detailGrid.Children.Add(titleStack);

            var dateStack = new StackLayout();
            Grid.SetColumn(dateStack, 1);

            var dayLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(20, 0, 20, 0),
                TextColor = Color.Black,
                FontFamily = "JuraBold",
                FontSize = 25
            };
            // Only the two-digit day of StartDateTime is shown here, so 5 March appears as "05".
            dayLabel.SetBinding(Label.TextProperty, "StartDateTime", stringFormat: "{0:dd}");
            dateStack.Children.Add(dayLabel);

            var monthLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(20, -5, 20, 0),
                TextColor = Color.Red,
                FontFamily = "JuraBold",
                FontSize = 20
            };
            // The abbreviated month name of StartDateTime is shown under the day, so 5 March
            // appears as "Mar" in an English culture.
            monthLabel.SetBinding(Label.TextProperty, "StartDateTime", stringFormat: "{0:MMM}");
            dateStack.Children.Add(monthLabel);

            detailGrid.Children.Add(dateStack);
            detailStack.Children.Add(detailGrid);
            outerGrid.Children.Add(detailStack);
            outerStack.Children.Add(outerGrid);

            border.Content = outerStack;
            return border;
        }





        //Popup
        public void HidePopUp()
        {
            // Closes every pop-up on the page so that none stays floating over content that has
            // scrolled away.
            loadgeneric.PopupVisible = false;
            PerformanceTypePopup.PopupVisible = false;
            EventMarkingPopup.PopupVisible = false;
            MainPopUPView.PopupVisible = false;
            IntrimPopUpView.PopupVisible = false;
            EliminationPopUPView.PopupVisible = false;
            NoDataPopUp.PopupVisible = false;
            EventListPopup.PopupVisible = false;
            // This loader is shown through IsPopUpVisible instead of PopupVisible, so it has to be
            // cleared through that property.
            loadpopup.IsPopUpVisible = false;
            GeneralPendingPopup.PopupVisible = false;
            NominatedAnimalPopup.PopupVisible = false;
            NominationPopup.PopupVisible = false;
            NomiatedAnimalPopup.PopupVisible = false;
            EventPendingPopup.PopupVisible = false;
            PendingPopup.PopupVisible = false;
            CalendarPopup.PopupVisible = false;

            // The switch-events chips count as highlighted whenever their background differs from
            // this grey, and each is put back to the resting look: black text, size 12, corner
            // radius 16, scale 0.9.
            if (switchEventsFrame.BackgroundColor != Color.FromHex("#F0F1F1"))
            {
                switchEventsFrame.BackgroundColor = Color.FromHex("#F0F1F1");
                switchEventsLabel.TextColor = Color.Black;
                switchEventsLabel.FontSize = 12;
                switchEventsFrame.CornerRadius = 16;
                switchEventsFrame.Scale = 0.9;
            }
            if (switchEventsFrame1.BackgroundColor != Color.FromHex("#F0F1F1"))
            {
                switchEventsFrame1.BackgroundColor = Color.FromHex("#F0F1F1");
                switchEventsLabel1.TextColor = Color.Black;
                switchEventsLabel1.FontSize = 12;
                switchEventsFrame1.CornerRadius = 16;
                switchEventsFrame1.Scale = 0.9;
            }
        }

        private async void ShowGenericPopUp()
        {
            try
            {
                // Toggles, so each call flips the loader between shown and hidden rather than
                // forcing one state.
                loadpopup.IsPopUpVisible = !loadpopup.IsPopUpVisible;
            }
            catch (Exception)
            {

            }
        }

        //Loader
        private async void Call()
        {
            try
            {
                // Hides the loader first and shows it again after half a second, so an already
                // visible loader is shown afresh instead of staying as it was. Because the method
                // is async void, callers continue without waiting for the delay.
                loadgeneric.PopupVisible = false;
                await Task.Delay(TimeSpan.FromSeconds(0.5));
                loadgeneric.PopupVisible = true;
            }
            catch (Exception)
            {

            }
        }

    }
}
