/*
 * Builds the home page entirely in code. InitializeComponent assembles the profile header,
 * countdown, upcoming-events carousel, marshal sign-in form, navigation drawer and busy overlay,
 * and binds each part by path to the view model in BindingContext. Only the controls that event
 * handlers need are kept in fields. Scanning starts from the QR button beside the CPR entry:
 * btnScanCode_Clicked creates a scanner page with a cancel overlay, shows it modally and writes
 * the first decoded text into txtCPR, whose binding carries it to the view model's CPR;
 * Abort_Clicked closes the scanner instead. Event cards in the carousel come from
 * CreateLoadDataTemplate.
 */
using Microsoft.AppCenter.Crashes;
using FFImageLoading.Forms;
using Prism.Behaviors;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfCarousel.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.XForms.AvatarView;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing;
using ZXing.Net.Mobile.Forms;
using LayoutOptions = Xamarin.Forms.LayoutOptions;

namespace RalraVia.Views
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Shared by the top bar, the header strip and the drawer header and footer, so they read
        /// as one band.
        /// </summary>
        private static readonly Color NavyColor = Color.FromHex("#070C40");
        /// <summary>
        /// Light grey fill shared by the countdown frame, the event cards, the sign-in and summary
        /// panels and the no-event panel.
        /// </summary>
        private static readonly Color LightGrayBackground = Color.FromHex("#F5F5F5");
        /// <summary>
        /// Used for both the focused and the unfocused colour of the CPR input, so its outline
        /// keeps one colour when focused.
        /// </summary>
        private static readonly Color InputBorderColor = Color.FromHex("#36393F");

        /// <summary>
        /// Created in InitializeComponent; the hamburger button opens and closes it.
        /// </summary>
        private SfNavigationDrawer navigationDrawer;
        private Grid mainContentView;
        private BoxView ExtendedNavBox;
        private Button hamburgerButton;
        private SfComboBox comboBox;
        private Button btnScanCode;
        /// <summary>
        /// Receives scan results. Its Text is bound to CPR, and Entry.Text binds two-way by
        /// default, so setting Text from code also updates the view model.
        /// </summary>
        private Entry txtCPR;

        /// <summary>
        /// Replaced with a new scanner page on every scan button press; Abort_Clicked stops and
        /// pops whichever page this field holds at that moment.
        /// </summary>
        ZXingScannerPage scan = new ZXingScannerPage();
        /// <summary>
        /// InitializeComponent here is the page's own method below, so every control and binding
        /// exists before the constructor returns.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Opens the drawer when it is closed and closes it when it is open.
        /// </summary>
        private void hamburgerButton_Clicked(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }

        /// <summary>
        /// Each press builds a new scanner page and overlay, and subscribes a new result handler to
        /// that page only.
        /// </summary>
        private void btnScanCode_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Holds the controls drawn over the camera view; the top margin of 50 moves its
                // contents 50 units down from the top edge.
                var overlay = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 50, 0, 0)
                };

                var btnCancel = new Button
                {
                    Text = "CANCEL",
                    TextColor = Color.White,
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#0047cc"),
                    CornerRadius = 5,
                    Margin = new Thickness(20, 0, 20, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                };
                btnCancel.Clicked += Abort_Clicked;
                overlay.Children.Add(btnCancel);
                // The overlay is laid over the camera view, so the cancel button sits on top of
                // the live preview while scanning.
                scan = new ZXingScannerPage(null, overlay);

                // The push is queued, not awaited. This handler already runs on the main thread,
                // so the push happens only after the handler returns, and by then the result
                // handler below is attached.
                Device.BeginInvokeOnMainThread(async () => {
                    // Launch an async-style QR scanner
                    await Navigation.PushModalAsync(scan);
                });

                // The handler runs off the UI thread, so the pop and the text update are
                // marshalled back to the main thread. Only the first result closes the page:
                // scanning stops, and a code read again meanwhile is ignored.
                scan.OnScanResult += (result) => {
                    if (!scan.IsScanning) return;
                    scan.IsScanning = false;
                    Device.BeginInvokeOnMainThread(async () => {
                        // Pop the page and show the result
                        await Navigation.PopModalAsync();
                        // This runs after the pop finishes; through the two-way CPR binding it
                        // also updates the view model.
                        txtCPR.Text = result.Text;
                    });
                };
            }
            catch (Exception ex)
            {
                // Tags the crash report with this page and handler name, so it can be told apart
                // from other tracked errors.
                var attributes = new Dictionary<string, string>
                {
                    { "MainPage", "btnScanCode_Clicked" }
                };
                // Only exceptions thrown while building and wiring the page land here; failures
                // inside the queued async lambdas are not caught by this block.
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Handler of the overlay's cancel button; it acts on the page held in scan, which
        /// btnScanCode_Clicked set when it built that overlay.
        /// </summary>
        private void Abort_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Scanning is stopped before the pop so no result fires while the page is closing.
                scan.IsScanning = false;
                await Navigation.PopModalAsync();
            });
        }

        public void AddMessage(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }

        private async void BtnClicked()
        {
          await  Navigation.PushModalAsync(scan);
        }

        /// <summary>
        /// Applies the same first-result rule as the lambda in btnScanCode_Clicked: the first
        /// result turns scanning off, and later ones return at once.
        /// </summary>
        private   void Scan_OnScanResult(Result result)
        {
              // ZXing raises scan results off the UI thread; navigation and control updates must
              // be marshalled to the main thread. Only the first result closes the scanner.
              if (!scan.IsScanning) return;
              scan.IsScanning = false;
              Device.BeginInvokeOnMainThread(async () =>
            {
                // The scanner page closes before the entry field is filled.
                await Navigation.PopModalAsync();
                    txtCPR.Text = result.Text;
            });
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
                BorderColor = LightGrayBackground,
                BorderWidth = 1,
                BackgroundColor = LightGrayBackground,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true
            };

            // Vertical stack with the event image on top and the title-and-date row beneath it.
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
            // Bound by path, so each carousel item's ImageURL becomes the image source; the
            // binding context is the item this card is created for.
            eventImage.SetBinding(CachedImage.SourceProperty, "ImageURL");
            outerStack.Children.Add(eventImage);

            var outerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // A single star column, so the details fill the full width of the card.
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
            // Two equal star columns split the row: title and round on the left, day and month on
            // the right.
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition());
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var titleStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(titleStack, 0);

            // The negative top margin of 5 pulls the title up toward the image; the round label
            // below uses the same offset.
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

            // Right column of the detail row; both labels align to its end, so the date sits at
            // the card's right edge inside a 20-unit margin.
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

            // Nesting from the inside out: the title and date columns go into the detail grid,
            // that grid into the detail stack, the stack into the grid below the image, and all of
            // it into the border.
            detailGrid.Children.Add(dateStack);
            detailStack.Children.Add(detailGrid);
            outerGrid.Children.Add(detailStack);
            outerStack.Children.Add(outerGrid);

            border.Content = outerStack;
            // The border is the root of each card; DataTemplate runs this method for every card it
            // creates, so cards share no controls.
            return border;
        }

        /// <summary>
        /// Builds the whole page in code and replaces the generated XAML loader; every visual binds
        /// by path to the page's BindingContext.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.SetBinding(TitleProperty, "Title");
            BackgroundColor = Color.White;

            // Profile header and countdown
            ExtendedNavBox = new BoxView
            {
                BackgroundColor = NavyColor,
                HeightRequest = 100
            };
            Grid.SetRow(ExtendedNavBox, 0);
            Grid.SetRowSpan(ExtendedNavBox, 2);

            var avatar = new SfAvatarView
            {
                IsClippedToBounds = true,
                ContentType = ContentType.CustomImage,
                AvatarColorMode = AvatarColorMode.LightBackground,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 50,
                CornerRadius = new Thickness(25),
                WidthRequest = 50
            };
            avatar.SetBinding(SfAvatarView.ImageSourceProperty, "ProfileImage");
            Grid.SetColumn(avatar, 0);

            var welcomeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Text = "Welcome back,",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.White,
                FontFamily = "MontserratRegular"
            };
            var fullNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.White,
                FontFamily = "MontserratBold"
            };
            fullNameLabel.SetBinding(Label.TextProperty, "FullName");

            var nameStack = new StackLayout { Margin = new Thickness(0) };
            nameStack.Children.Add(welcomeLabel);
            nameStack.Children.Add(fullNameLabel);
            Grid.SetColumn(nameStack, 1);

            var profileGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 20)
            };
            profileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            profileGrid.ColumnDefinitions.Add(new ColumnDefinition());
            profileGrid.Children.Add(avatar);
            profileGrid.Children.Add(nameStack);

            var noEventLabel = new Label
            {
                TextColor = Color.Black,
                Margin = new Thickness(0, -10, 0, 0),
                Text = "No Upcoming Event",
                FontFamily = "MontserratBold",
                FontSize = 26
            };
            var noEventStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noEventStack.SetBinding(IsVisibleProperty, "IsEventNotAvailable");
            noEventStack.Children.Add(noEventLabel);

            var eventTitleLabel = new Label
            {
                TextColor = Color.Black,
                FontFamily = "MontserratLight",
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 20,
                Margin = new Thickness(0, 0, 0, 10)
            };
            eventTitleLabel.SetBinding(Label.TextProperty, "Countdown.EventTitleFull");

            var countdownGrid = new Grid();
            countdownGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            countdownGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            for (int column = 0; column < 4; column++)
            {
                countdownGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            string[] countdownPaths = { "Countdown.Day", "Countdown.Hour", "Countdown.Min", "Countdown.Sec" };
            for (int column = 0; column < countdownPaths.Length; column++)
            {
                var valueLabel = new Label
                {
                    Margin = new Thickness(0, -5, 0, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 20,
                    FontFamily = "JuraBold",
                    TextColor = Color.Black
                };
                valueLabel.SetBinding(Label.TextProperty, countdownPaths[column]);
                Grid.SetColumn(valueLabel, column);
                Grid.SetRow(valueLabel, 0);
                countdownGrid.Children.Add(valueLabel);
            }

            string[] countdownUnits = { "Days", "Hours", "Minuts", "Seconds" };
            for (int column = 0; column < countdownUnits.Length; column++)
            {
                var unitLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 12,
                    FontFamily = "JuraBold",
                    Text = countdownUnits[column],
                    TextColor = Color.Black
                };
                Grid.SetColumn(unitLabel, column);
                Grid.SetRow(unitLabel, 1);
                countdownGrid.Children.Add(unitLabel);
            }

            var eventStack = new StackLayout();
            eventStack.SetBinding(IsVisibleProperty, "IsEventAvailable");
            eventStack.Children.Add(eventTitleLabel);
            eventStack.Children.Add(countdownGrid);

            var countdownContent = new StackLayout { Margin = new Thickness(0, 5, 0, 0) };
            countdownContent.Children.Add(noEventStack);
            countdownContent.Children.Add(eventStack);

            var countdownFrame = new Frame
            {
                HeightRequest = 100,
                HasShadow = false,
                BackgroundColor = LightGrayBackground,
                CornerRadius = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = countdownContent
            };

            var headerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20, 0, 20, 0)
            };
            Grid.SetRow(headerStack, 1);
            Grid.SetRowSpan(headerStack, 2);
            headerStack.Children.Add(profileGrid);
            headerStack.Children.Add(countdownFrame);

            // Top bar
            hamburgerButton = new Button
            {
                Margin = new Thickness(0, 25, 0, 0),
                HeightRequest = 50,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                Image = "burgerIcon"
            };
            Grid.SetColumn(hamburgerButton, 0);
            hamburgerButton.Clicked += hamburgerButton_Clicked;

            var selectEventsButton = new Button
            {
                Margin = new Thickness(0, 27, 10, 0),
                BackgroundColor = Color.Transparent,
                ImageSource = "QrIcon",
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.End
            };
            selectEventsButton.SetBinding(Button.CommandProperty, "SelectEventsCommand");
            Grid.SetColumn(selectEventsButton, 2);

            var topBarGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 10, 0, 0)
            };
            topBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90) });
            topBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            topBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90) });
            topBarGrid.Children.Add(hamburgerButton);
            topBarGrid.Children.Add(selectEventsButton);

            var topBar = new StackLayout
            {
                BackgroundColor = NavyColor,
                Orientation = StackOrientation.Horizontal
            };
            topBar.Children.Add(topBarGrid);

            mainContentView = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            mainContentView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            mainContentView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(180) });
            mainContentView.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainContentView.Children.Add(ExtendedNavBox);
            mainContentView.Children.Add(headerStack);
            mainContentView.Children.Add(topBar);

            // Upcoming events
            var upcomingLabel = new Label
            {
                TextColor = Color.Black,
                Text = "Upcoming Events",
                Margin = new Thickness(0, 0, 0, 20),
                FontSize = 25,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = "MontserratLight"
            };

            var carousel = new SfCarousel
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemHeight = 300,
                ViewMode = ViewMode.Linear,
                HeightRequest = 300,
                ItemSpacing = 10,
                BackgroundColor = Color.Transparent,
                ItemTemplate = new DataTemplate(CreateLoadDataTemplate)
            };
            carousel.SetBinding(SfCarousel.ItemsSourceProperty, "ComingEventsList");

            var carouselStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 300
            };
            carouselStack.SetBinding(IsVisibleProperty, "IsComingEventAvailable");
            carouselStack.Children.Add(carousel);

            var noComingEventLabel = new Label
            {
                TextColor = Color.Black,
                Margin = new Thickness(0, -10, 0, 0),
                Text = "No Upcoming Event",
                FontFamily = "MontserratBold",
                FontSize = 26
            };
            var noComingEventStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noComingEventStack.Children.Add(noComingEventLabel);

            var noComingEventBorder = new SfBorder
            {
                HeightRequest = 100,
                CornerRadius = new Thickness(10),
                BorderColor = LightGrayBackground,
                BorderWidth = 1,
                BackgroundColor = LightGrayBackground,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                Content = noComingEventStack
            };
            noComingEventBorder.SetBinding(IsVisibleProperty, "IsComingEventNotAvailable");

            // Marshal sign-in
            var marshalTitleLabel = new Label
            {
                TextColor = Color.Black,
                Text = "Marshal Sign-In",
                Margin = new Thickness(0, 20, 0, 0),
                FontSize = 25,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = "MontserratLight"
            };

            var signInHeaderLabel = new Label
            {
                Text = "Marshal Sign-In",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.Black,
                Margin = new Thickness(20, 20, 20, 0)
            };

            comboBox = new SfComboBox
            {
                Margin = new Thickness(10),
                DisplayMemberPath = "EventTitleFull",
                Text = "Select Event",
                BackgroundColor = Color.White,
                HeightRequest = 50
            };
            comboBox.SetBinding(SfComboBox.SelectedItemProperty, "SelectedEvent");
            comboBox.SetBinding(SfComboBox.DataSourceProperty, "TodayEventsList");
            var selectionChangedBehavior = new EventToCommandBehavior { EventName = "SelectionChanged" };
            selectionChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SelectionChangedCommand");
            comboBox.Behaviors.Add(selectionChangedBehavior);

            btnScanCode = new Button
            {
                BackgroundColor = Color.Transparent,
                ImageSource = "QrIconBlack",
                Margin = new Thickness(10)
            };
            btnScanCode.Clicked += btnScanCode_Clicked;

            txtCPR = new Entry
            {
                TextColor = Color.Gray,
                Keyboard = Keyboard.Text
            };
            txtCPR.SetBinding(Entry.TextProperty, "CPR");

            var cprInputLayout = new SfTextInputLayout
            {
                Margin = new Thickness(10, 0, 10, 0),
                Hint = "License ID / CPR Number",
                ContainerType = Syncfusion.XForms.TextInputLayout.ContainerType.Filled,
                OutlineCornerRadius = 10,
                FocusedColor = InputBorderColor,
                UnfocusedColor = InputBorderColor,
                TrailingViewPosition = Syncfusion.XForms.TextInputLayout.ViewPosition.Outside,
                TrailingView = btnScanCode,
                InputView = txtCPR
            };

            var signInButton = new Button
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                FontFamily = "MontserratRegular",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 0),
                Text = "Sign-In",
                BackgroundColor = NavyColor,
                TextColor = Color.White
            };
            signInButton.SetBinding(Button.CommandProperty, "SignInCommand");

            var viewListButton = new Button
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                FontFamily = "MontserratRegular",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 0),
                Text = "View List",
                BackgroundColor = Color.FromHex("#B3B5C3"),
                TextColor = Color.Black
            };
            viewListButton.SetBinding(Button.CommandProperty, "ViewListCommand");

            var signInButtons = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            signInButtons.Children.Add(signInButton);
            signInButtons.Children.Add(viewListButton);

            var signInContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            signInContent.Children.Add(signInHeaderLabel);
            signInContent.Children.Add(comboBox);
            signInContent.Children.Add(cprInputLayout);
            signInContent.Children.Add(signInButtons);

            var signInBorder = new SfBorder
            {
                Margin = new Thickness(0, 10, 0, 0),
                HeightRequest = 280,
                BorderColor = Color.White,
                BackgroundColor = LightGrayBackground,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BorderWidth = 0,
                CornerRadius = new Thickness(10),
                Content = signInContent
            };

            // Selected event summary
            var selectedTitleLabel = new Label
            {
                FontFamily = "MontserratLight",
                VerticalOptions = LayoutOptions.Center,
                FontSize = 20,
                TextColor = Color.Black
            };
            selectedTitleLabel.SetBinding(Label.TextProperty, "SelectedEvent.EventTitleFull");

            var selectedDateLabel = new Label
            {
                FontFamily = "MontserratLight",
                VerticalOptions = LayoutOptions.Center,
                FontSize = 15,
                TextColor = Color.Black
            };
            selectedDateLabel.SetBinding(Label.TextProperty, "SelectedEvent.EventFullDate");

            var selectedEventStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(20, 0, 0, 0)
            };
            selectedEventStack.Children.Add(selectedTitleLabel);
            selectedEventStack.Children.Add(selectedDateLabel);

            var totalCaptionLabel = new Label
            {
                FontFamily = "MontserratLight",
                Text = "Total Signed-In",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 20, 0, 0)
            };

            var totalValueLabel = new Label
            {
                FontSize = 50,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0)
            };
            totalValueLabel.SetBinding(Label.TextProperty, "TotalSignIn");

            var totalStack = new StackLayout
            {
                WidthRequest = 130,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#1CAE81")
            };
            totalStack.Children.Add(totalCaptionLabel);
            totalStack.Children.Add(totalValueLabel);

            var summaryStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            summaryStack.Children.Add(selectedEventStack);
            summaryStack.Children.Add(totalStack);

            var summaryBorder = new SfBorder
            {
                Margin = new Thickness(0, 20, 0, 0),
                HeightRequest = 140,
                BorderColor = Color.White,
                BackgroundColor = LightGrayBackground,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BorderWidth = 0,
                CornerRadius = new Thickness(10),
                Content = summaryStack
            };
            summaryBorder.SetBinding(IsVisibleProperty, "IsEventSelected");

            var seniorStack = new StackLayout();
            seniorStack.SetBinding(IsVisibleProperty, "IsSenior");
            seniorStack.Children.Add(marshalTitleLabel);
            seniorStack.Children.Add(signInBorder);
            seniorStack.Children.Add(summaryBorder);

            var bodyStack = new StackLayout();
            bodyStack.Children.Add(upcomingLabel);
            bodyStack.Children.Add(carouselStack);
            bodyStack.Children.Add(noComingEventBorder);
            bodyStack.Children.Add(seniorStack);

            var scrollContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            scrollContent.Children.Add(bodyStack);

            var scrollView = new ScrollView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = scrollContent
            };

            var bodyContainer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(30, 10, 30, 30)
            };
            bodyContainer.Children.Add(scrollView);

            var bodyBorder = new SfBorder
            {
                CornerRadius = new Thickness(0),
                BorderColor = Color.White,
                BorderWidth = 0,
                Margin = new Thickness(0, 20, 0, 0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                Content = bodyContainer
            };

            var pageStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            pageStack.Children.Add(mainContentView);
            pageStack.Children.Add(bodyBorder);

            var drawerContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            drawerContent.Children.Add(pageStack);

            // Drawer
            var drawerHeader = new StackLayout
            {
                BackgroundColor = NavyColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainMenu = new MainMenu();
            mainMenu.SetBinding(MainMenu.MenuProperty, "MenuVM");

            var footerLabel = new Label
            {
                Text = "DALTELIX Drarenex",
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = Color.LightGray,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center
            };
            var footerStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            footerStack.Children.Add(footerLabel);
            var drawerFooter = new Grid { BackgroundColor = NavyColor };
            drawerFooter.Children.Add(footerStack);

            navigationDrawer = new SfNavigationDrawer
            {
                DrawerHeaderHeight = 70,
                DrawerWidth = 240,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                DrawerFooterHeight = 30,
                ContentView = drawerContent,
                DrawerHeaderView = drawerHeader,
                DrawerContentView = mainMenu,
                DrawerFooterView = drawerFooter
            };

            var rootStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(rootStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(rootStack, AbsoluteLayoutFlags.All);
            rootStack.Children.Add(navigationDrawer);

            // Busy overlay
            var busyOverlay = new BoxView
            {
                Color = Color.Black,
                Opacity = 0.5
            };
            busyOverlay.SetBinding(IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutBounds(busyOverlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(busyOverlay, AbsoluteLayoutFlags.All);

            var busyIndicator = new SfBusyIndicator
            {
                Title = "Please Wait ...",
                TextColor = Color.White,
                TextSize = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 100,
                HeightRequest = 100,
                AnimationType = AnimationTypes.ECG
            };
            busyIndicator.SetBinding(SfBusyIndicator.IsBusyProperty, "IsBusy");

            var busyStack = new StackLayout
            {
                Padding = new Thickness(6),
                Orientation = StackOrientation.Vertical
            };
            busyStack.SetBinding(IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutBounds(busyStack, new Rectangle(0.5, 0.5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(busyStack, AbsoluteLayoutFlags.PositionProportional);
            busyStack.Children.Add(busyIndicator);

            var rootLayout = new AbsoluteLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootLayout.Children.Add(rootStack);
            rootLayout.Children.Add(busyOverlay);
            rootLayout.Children.Add(busyStack);

            Content = rootLayout;
        }
    }
}
