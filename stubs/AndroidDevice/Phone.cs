// Stand-in for an Android phone's screen and touch: starts the MainLauncher activity on a main
// Looper, prints the top page's visible elements, numbered, and acts on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.OS;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBarcode.XForms;
using Syncfusion.SfCarousel.XForms;
using Syncfusion.SfImageEditor.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.SfPdfViewer.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace AndroidDevice
{
    public class Phone
    {
        readonly Func<string, string> _answer;
        readonly List<object> _numbered = new List<object>();
        readonly Dictionary<string, (SfListView List, object Item)> _items = new Dictionary<string, (SfListView, object)>();
        Looper _looper;
        static Phone _current;

        /// <param name="answer">Given an alert as text, returns the user's answer.</param>
        public Phone(Func<string, string> answer) { _answer = answer; }

        public Page Top => PageNavigationService.CurrentPage(Application.Current);

        /// <summary>Runs the activity marked MainLauncher, as the launcher does.</summary>
        public void Start()
        {
            _looper = Looper.Prepare();
            if (_current != null) MessagingCenter.Unsubscribe<Page, AlertArguments>(_current, "Xamarin.SendAlert");
            _current = this;
            while (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, alert) =>
            {
                var buttons = string.Join(" / ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null));
                var answer = _answer($"[alert] {alert.Title}: {alert.Message} ({buttons})").Trim();
                alert.SetResult(alert.Accept != null && (answer.Equals(alert.Accept, StringComparison.OrdinalIgnoreCase) || answer == "y" || answer == "yes"));
            });
            var activity = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "RalraVia.Droid")
                .DefaultIfEmpty(Assembly.Load("RalraVia.Droid")).First().GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var instance = Activator.CreateInstance(activity);
            Run(() => activity.GetMethod("OnCreate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(instance, new object[] { null }));
            for (var i = 0; i < 20 && Application.Current.MainPage == null; i++) _looper.RunUntilIdle();
        }

        /// <summary>Runs the action on the main thread and lets the app finish what it started.</summary>
        public void Run(Action action)
        {
            _looper.Post(_ => action(), null);
            _looper.RunUntilIdle();
        }

        public string Render()
        {
            _numbered.Clear();
            _items.Clear();
            var page = Top;
            var screen = new StringBuilder($"=== {page.GetType().Name}: {page.Title}\n");
            foreach (var item in page.ToolbarItems)
                screen.Append($"[{Number(item)}] toolbar {item.Text}{(item.IsEnabled ? "" : " (disabled)")}\n");
            Walk(page, screen, "");
            return screen.ToString();
        }

        public void Do(string command) => Run(() => Act(command));

        void Act(string command)
        {
            var parts = command.Split(new[] { ' ' }, 3);
            var text = parts.Length > 2 ? parts[2] : "";
            switch (parts[0])
            {
                case "type":
                    ((InputView)Element(parts[1])).Text = text;
                    break;
                case "tap" when parts[1].Contains("."):
                    var (list, data) = _items[parts[1]];
                    Raise(list, nameof(SfListView.ItemTapped), new Syncfusion.ListView.XForms.ItemTappedEventArgs { ItemData = data });
                    break;
                case "tap":
                    Tap(Element(parts[1]));
                    break;
                case "pick":
                    Pick(Element(parts[1]), text);
                    break;
                case "back":
                    Back();
                    break;
                case "scan":
                    // Raises the scanner's result event at once, carrying the text after "scan "
                    // as a QR code, so no camera is involved.
                    Raise((ZXingScannerPage)Top, nameof(ZXingScannerPage.OnScanResult), new ZXing.Result(command.Substring(5), null, null, ZXing.BarcodeFormat.QR_CODE));
                    break;
                case "save":
                    var editor = Descendants(Top).OfType<SfImageEditor>().First();
                    Raise(editor, nameof(SfImageEditor.ImageSaving), new ImageSavingEventArgs { Stream = new MemoryStream(Picture()) });
                    break;
                default:
                    throw new ArgumentException("unknown command: " + parts[0]);
            }
        }

        object Element(string number) => _numbered[int.Parse(number) - 1];

        int Number(object element)
        {
            _numbered.Add(element);
            return _numbered.Count;
        }

        void Walk(Element element, StringBuilder screen, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            var line = Describe(element);
            if (line != null) screen.Append($"{indent}[{Number(element)}] {line}\n");
            switch (element)
            {
                case SfNavigationDrawer drawer:
                    foreach (var view in drawer.IsOpen ? new[] { drawer.DrawerHeaderView, drawer.DrawerContentView, drawer.DrawerFooterView, drawer.ContentView } : new[] { drawer.ContentView })
                        if (view != null) Walk(view, screen, indent);
                    return;
                case SfListView list:
                    WalkItems(list, list.ItemsSource, list.ItemTemplate, screen, indent);
                    return;
                case SfCarousel carousel:
                    WalkItems(carousel, carousel.ItemsSource, carousel.ItemTemplate, screen, indent);
                    return;
                case SfImageEditor editor:
                    screen.Append($"{indent}[{Number(editor)}] image editor\n");
                    foreach (var item in editor.ToolbarSettings.ToolbarItems)
                        screen.Append($"{indent}[{Number((editor, item))}] editor toolbar {item.Text}\n");
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, screen, indent);
        }

        void WalkItems(View owner, IEnumerable items, DataTemplate template, StringBuilder screen, string indent)
        {
            var number = _numbered.Count;
            var index = 0;
            foreach (var item in items ?? new object[0])
            {
                index++;
                var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, owner) : template;
                var content = chosen.CreateContent();
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.Parent = owner;
                view.BindingContext = item;
                if (owner is SfListView list) _items[$"{number}.{index}"] = (list, item);
                var texts = Descendants(view).Where(e => !(e is VisualElement v) || Shown(v)).OfType<Label>().Select(l => l.Text ?? l.FormattedText?.ToString()).Where(t => !string.IsNullOrEmpty(t));
                screen.Append($"{indent}  [{number}.{index}] {string.Join(" | ", texts)}\n");
                foreach (var button in Descendants(view).OfType<Button>().Where(Shown))
                    screen.Append($"{indent}    [{Number(button)}] button {button.Text}\n");
            }
        }

        static bool Shown(VisualElement element)
        {
            for (Element e = element; e != null; e = e.Parent)
                if (e is VisualElement v && !v.IsVisible) return false;
            return true;
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            yield return element;
            if (element is SfNavigationDrawer drawer)
                foreach (var view in new[] { drawer.DrawerContentView, drawer.ContentView }.Where(v => v != null))
                foreach (var e in Descendants(view)) yield return e;
            else
                foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                foreach (var e in Descendants(child)) yield return e;
        }

        static string Describe(Element element)
        {
            switch (element)
            {
                case Label label:
                    var text = label.Text ?? label.FormattedText?.ToString();
                    return string.IsNullOrEmpty(text) ? null : text;
                case SearchBar search:
                    return $"search ({search.Placeholder}): {search.Text}";
                case Entry entry:
                    return $"entry ({Hint(entry) ?? entry.Placeholder}): {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}";
                case Editor editor:
                    return $"editor ({Hint(editor) ?? editor.Placeholder}): {editor.Text}";
                case Button button:
                    return $"button {button.Text ?? Source(button.ImageSource)}";
                case Image image:
                    return $"image {Source(image.Source)}";
                case Picker picker:
                    return $"picker ({picker.Title}) [{string.Join(", ", picker.Items)}]: {picker.SelectedItem}";
                case SfComboBox combo:
                    return $"combo ({combo.Text}) [{string.Join(", ", (combo.DataSource ?? new object[0]).Cast<object>().Select(i => Display(i, combo.DisplayMemberPath)))}]: {Display(combo.SelectedItem, combo.DisplayMemberPath)}";
                case SfPicker picker:
                    return $"picker ({picker.HeaderText}): {(picker.SelectedItem is IEnumerable values && !(values is string) ? string.Join(" ", values.Cast<object>()) : picker.SelectedItem)}";
                case Switch toggle:
                    return $"switch {(toggle.IsToggled ? "on" : "off")}";
                case WebView web:
                    return $"web {(web.Source as UrlWebViewSource)?.Url}";
                case SfBarcode barcode:
                    return $"barcode {barcode.Text}";
                case SfPdfViewer pdf:
                    return $"pdf viewer {pdf.InputFileStream?.Length ?? 0} bytes";
                case SfNavigationDrawer drawer:
                    return $"drawer {(drawer.IsOpen ? "open" : "closed")}";
                case SfListView _:
                case SfCarousel _:
                    return "list";
            }
            return null;
        }

        static string Hint(Element element)
            => element.Parent?.Parent is SfTextInputLayout layout ? layout.Hint + (layout.HasError ? ", error" : "") : null;

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case null: return "";
                default: return source.GetType().Name;
            }
        }

        static string Display(object item, string path)
            => item == null ? "" : path == null ? item.ToString() : item.GetType().GetProperty(path)?.GetValue(item)?.ToString();

        static void Tap(object element)
        {
            // A touch on a disabled element does nothing on a real phone; here it throws, so the
            // command fails instead.
            if (element is VisualElement visual && !visual.IsEnabled || element is MenuItem menuItem && !menuItem.IsEnabled)
                throw new ArgumentException("that is disabled");
            switch (element)
            {
                case Button button:
                    ((IButtonController)button).SendClicked();
                    break;
                case ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                case ValueTuple<SfImageEditor, HeaderToolbarItem> editorItem:
                    Raise(editorItem.Item1.ToolbarSettings, nameof(ToolbarSettings.ToolbarItemSelected), new ToolbarItemSelectedEventArgs { ToolbarItem = editorItem.Item2 });
                    break;
                case SearchBar search:
                    ((ISearchBarController)search).OnSearchButtonPressed();
                    break;
                case View view:
                    for (Element e = view; e is View v; e = e.Parent)
                        foreach (var tap in v.GestureRecognizers.OfType<TapGestureRecognizer>())
                        {
                            typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tap, new object[] { v });
                            return;
                        }
                    throw new ArgumentException("nothing to tap there");
            }
        }

        static void Pick(object element, string choice)
        {
            switch (element)
            {
                case Picker picker:
                    picker.SelectedIndex = picker.Items.IndexOf(choice);
                    break;
                case SfComboBox combo:
                    combo.SelectedItem = combo.DataSource.Cast<object>().First(i => Display(i, combo.DisplayMemberPath) == choice);
                    break;
                case SfPicker picker:
                    var values = choice.Split(' ');
                    var columns = ((IEnumerable)picker.ItemsSource).Cast<IEnumerable>().ToList();
                    if (values.Length != columns.Count || values.Where((value, i) => !columns[i].Cast<object>().Any(o => o.ToString() == value)).Any())
                        throw new ArgumentException($"the picker does not offer {choice}");
                    picker.SelectedItem = new System.Collections.ObjectModel.ObservableCollection<object>(values);
                    break;
                default:
                    throw new ArgumentException("not a picker");
            }
        }

        /// <summary>The back button: Prism goes back from the page on top, telling both pages.</summary>
        void Back() => ((INavigationService)((Prism.PrismApplicationBase)Application.Current).Container.Resolve(typeof(INavigationService), Top)).GoBackAsync();

        static void Raise(object target, string eventName, object args)
        {
            var field = target.GetType().GetField(eventName, BindingFlags.NonPublic | BindingFlags.Instance)
                ?? target.GetType().BaseType.GetField(eventName, BindingFlags.NonPublic | BindingFlags.Instance);
            var handler = (Delegate)field.GetValue(target);
            if (handler == null) return;
            if (handler.Method.GetParameters().Length == 1) handler.DynamicInvoke(args);
            else handler.DynamicInvoke(target, args);
        }

        /// <summary>The picture the camera or the drawing pad hands on: a small white PNG.</summary>
        static byte[] Picture()
        {
            // Always the same white 4 by 2 PNG, whatever was drawn or shot.
            using (var bitmap = new SKBitmap(4, 2))
            {
                bitmap.Erase(SKColors.White);
                return bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
            }
        }
    }
}
