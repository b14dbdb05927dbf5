// Stand-in for the Android device that runs ZenleFen (there is no Android here): the screen, what is on top written as text, one element a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;

namespace AndroidHost
{
    // A line of the screen: an element (or a list row, or a dialog button) with its address and text.
    sealed class Item
    {
        public object Target;       // Element, ToolbarItem, or a dialog button's text
        public int Depth;
        public string Kind;
        public string Address;
        public string Text;         // what tap and pick match besides the address
        public string Value;        // what the line shows
        public string[] RowTexts;   // a list row's texts
        public bool Hidden;         // inside a list row: found by tap, not printed
    }

    // An alert, action sheet or prompt the app has opened and not yet been answered.
    sealed class Dialog
    {
        public string Kind, Title, Message, Text, Placeholder;
        public string[] Buttons;
        public Action<string> Answer;   // with the button pressed; null = dismissed
    }

    static class Screen
    {
        public static readonly List<Dialog> Dialogs = new List<Dialog>();
        static readonly object subscriber = new object();
        static readonly MethodInfo nameOf = typeof(NameScope).GetMethod("NameOf", BindingFlags.Instance | BindingFlags.NonPublic);

        // Forms hands alerts, action sheets and prompts to the platform through MessagingCenter;
        // they wait on the screen until a button is pressed.
        public static void Start()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, a) => Open(new Dialog
            {
                Kind = "alert", Title = a.Title, Message = a.Message,
                Buttons = new[] { a.Accept, a.Cancel }.Where(b => b != null).ToArray(),
                Answer = b => a.SetResult(b != null && b == a.Accept),
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, a) => Open(new Dialog
            {
                Kind = "action sheet", Title = a.Title,
                Buttons = (a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Destruction, a.Cancel }).Where(b => b != null).ToArray(),
                Answer = a.SetResult,
            }));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, a) =>
            {
                var dialog = new Dialog { Kind = "prompt", Title = a.Title, Message = a.Message, Text = a.InitialValue ?? "", Placeholder = a.Placeholder, Buttons = new[] { a.Accept, a.Cancel } };
                dialog.Answer = b => a.SetResult(b == a.Accept ? dialog.Text : null);
                Open(dialog);
            });
        }

        static void Open(Dialog dialog) => UiThread.Post(() => Dialogs.Add(dialog));

        public static Dialog TopDialog => Dialogs.LastOrDefault();

        public static void Close(Dialog dialog, string button)
        {
            Dialogs.Remove(dialog);
            dialog.Answer(button);
        }

        // The page on top: the top popup, else the top modal page, else the main page; each
        // resolved to what it shows (the open menu or the detail, a stack's or tabs' current page).
        public static Page TopPage()
        {
            var app = Xamarin.Forms.Application.Current;
            Page page = PopupNavigation.Instance.PopupStack.LastOrDefault() ?? app?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app?.MainPage;
            while (true)
            {
                if (page is FlyoutPage flyout) page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                else if (page is NavigationPage navigation) page = navigation.CurrentPage;
                else if (page is TabbedPage tabs) page = tabs.CurrentPage;
                else return page;
            }
        }

        // Runs on the UI thread: the title line, then the items of the top dialog or page.
        public static (string title, List<Item> items) Read()
        {
            var items = new List<Item>();
            var dialog = TopDialog;
            if (dialog != null)
            {
                if (!string.IsNullOrEmpty(dialog.Message))
                    items.Add(new Item { Depth = 1, Kind = "Message", Value = dialog.Message, Text = dialog.Message });
                if (dialog.Kind == "prompt")
                    items.Add(new Item { Depth = 1, Kind = "Entry", Address = "prompt", Value = EntryValue(dialog.Text, dialog.Placeholder, false) });
                foreach (var button in dialog.Buttons)
                    items.Add(new Item { Target = button, Depth = 1, Kind = "Button", Value = button, Text = button });
                return ($"== {dialog.Kind}: {dialog.Title} ==", items);
            }
            var page = TopPage();
            if (page == null)
                return ("== (no page) ==", items);
            foreach (var tool in page.ToolbarItems)
                items.Add(new Item { Target = tool, Depth = 1, Kind = "ToolbarItem", Value = tool.Text, Text = tool.Text });
            Walk(page, 0, items, false);
            var popup = page is Rg.Plugins.Popup.Pages.PopupPage ? "popup " : "";
            var title = string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title;
            return ($"== {popup}{Name(page.GetType())}{title} ==", items);
        }

        public static void Print()
        {
            var text = Program.OnUi(() =>
            {
                var (title, items) = Read();
                var s = new StringBuilder(title).Append('\n');
                foreach (var item in items.Where(i => !i.Hidden))
                {
                    s.Append(' ', item.Depth * 2).Append(item.Kind);
                    if (item.Address != null) s.Append('#').Append(item.Address);
                    if (item.Value != null) s.Append(item.RowTexts != null ? " " : ": ").Append(item.Value);
                    s.Append('\n');
                }
                var dialogs = UserDialogs.Instance as FormsUserDialogs;
                if (dialogs?.LoadingTitle != null) s.Append("loading: ").Append(dialogs.LoadingTitle).Append('\n');
                if (dialogs?.LastToast != null) s.Append("toast: ").Append(dialogs.LastToast).Append('\n');
                return s.ToString();
            });
            Console.Write(text);
        }

        // Visible elements in visual-tree order. Layouts get a line only when they have an address
        // or take taps; what is inside them is indented under the nearest element that got one.
        static void Walk(Element element, int depth, List<Item> items, bool hidden)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var item = Describe(element);
            if (item != null && !(element is Page))
            {
                item.Depth = ++depth;
                item.Hidden = hidden;
                items.Add(item);
            }
            if (element is ListView list)
            {
                // The list's header and footer views scroll with its rows.
                if (list.HeaderElement != null)
                    Walk(list.HeaderElement, depth, items, hidden);
                Rows(list, depth, items, hidden);
                if (list.FooterElement != null)
                    Walk(list.FooterElement, depth, items, hidden);
                return;
            }
            if (element is Map map)
            {
                foreach (var pin in map.Pins)
                    items.Add(new Item { Target = pin, Depth = depth + 1, Kind = "Pin", Value = $"{pin.Label} ({Number(pin.Position.Latitude)},{Number(pin.Position.Longitude)}) {pin.Address}".TrimEnd(), Text = pin.Label, Hidden = hidden });
                foreach (var marker in Markers(map))
                    items.Add(new Item { Target = marker, Depth = depth + 1, Kind = "Pin", Value = $"{marker.Title} ({Number(marker.Position.Latitude)},{Number(marker.Position.Longitude)}) {marker.Snippet}".TrimEnd(), Text = marker.Title, Hidden = hidden });
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, depth, items, hidden);
        }

        // A row per item, made from the list's template with the item as its binding context
        // (the cells the list itself keeps), showing the cell's texts; "*" marks the selected item.
        // A grouped list shows each group's header row followed by the rows of its items.
        static void Rows(ListView list, int depth, List<Item> items, bool hidden)
        {
            var cells = Enumerable.Range(0, list.TemplatedItems.Count).SelectMany(i =>
                list.IsGroupingEnabled ? new[] { list.TemplatedItems[i] }.Concat(((ITemplatedItemsList<Cell>)list.TemplatedItems).GetGroup(i)) : new[] { list.TemplatedItems[i] });
            foreach (var cell in cells.ToList())
            {
                var inner = new List<Item>();
                if (cell is ViewCell viewCell && viewCell.View != null)
                    Walk(viewCell.View, depth + 1, inner, true);
                var texts = cell is TextCell textCell
                    ? new[] { textCell.Text, textCell.Detail }
                    : inner.Where(x => x.Target is Label || x.Target is Button || x.Target is InputView).Select(x => x.Text).ToArray();
                texts = texts.Where(t => !string.IsNullOrWhiteSpace(t)).ToArray();
                var selected = list.SelectedItem != null && Equals(list.SelectedItem, cell.BindingContext);
                items.Add(new Item { Target = cell, Depth = depth + 1, Kind = selected ? "*" : "-", Value = string.Join(" | ", texts), Text = string.Join(" | ", texts), RowTexts = texts, Hidden = hidden });
                items.AddRange(inner);
            }
        }

        // The line for an element: its kind, address and value; null for plain layouts.
        static Item Describe(Element element)
        {
            var item = new Item { Target = element, Kind = Name(element.GetType()), Address = Address(element) };
            switch (element)
            {
                case Label label:
                    item.Text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    item.Value = item.Text;
                    break;
                case Button button:
                    item.Text = string.IsNullOrEmpty(button.Text) ? Source(button.ImageSource) : button.Text;
                    item.Value = string.IsNullOrEmpty(button.Text) ? Source(button.ImageSource) : "[" + button.Text + "]";
                    break;
                case Entry entry:
                    item.Text = entry.Text;
                    item.Value = EntryValue(entry.Text, entry.Placeholder, entry.IsPassword);
                    break;
                case Editor editor:
                    item.Text = editor.Text;
                    item.Value = EntryValue(editor.Text, editor.Placeholder, false);
                    break;
                case SearchBar search:
                    item.Text = search.Text;
                    item.Value = EntryValue(search.Text, search.Placeholder, false);
                    break;
                case Picker picker:
                    item.Text = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : null;
                    item.Value = (item.Text ?? "(" + picker.Title + ")") + " {" + string.Join(" | ", picker.Items) + "}";
                    break;
                case DatePicker date:
                    item.Value = date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    break;
                case TimePicker time:
                    item.Value = time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
                    break;
                case Switch toggle:
                    item.Value = toggle.IsToggled ? "on" : "off";
                    break;
                case CheckBox check:
                    item.Value = check.IsChecked ? "checked" : "unchecked";
                    break;
                case ActivityIndicator indicator:
                    if (!indicator.IsRunning) return null;
                    item.Value = "running";
                    break;
                case Image image:
                    item.Text = item.Value = Source(image.Source);
                    break;
                case ImageButton imageButton:
                    item.Text = item.Value = Source(imageButton.Source);
                    break;
                case WebView web:
                    item.Value = web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource ? "(html)" : null;
                    break;
                case Map map:
                    var count = map.Pins.Count + Markers(map).Count;
                    item.Value = map.VisibleRegion == null ? count + " pins" : $"{count} pins around ({Number(map.VisibleRegion.Center.Latitude)},{Number(map.VisibleRegion.Center.Longitude)})";
                    break;
                default:
                    // Other views that show a text or a source (the app's own and the packages' views).
                    var shown = element is Layout ? null : Property(element, "Text") ?? Property(element, "Source");
                    item.Text = shown as string;
                    item.Value = shown as string ?? (shown is ImageSource source ? Source(source) : null);
                    break;
            }
            if (string.IsNullOrEmpty(item.Value) && item.Address == null && !Tappable(element))
                return null;
            if (Tappable(element)) item.Value = (item.Value == null ? "" : item.Value + " ") + "(tap)";
            if (element is VisualElement visual && !visual.IsEnabled) item.Value = (item.Value == null ? "" : item.Value + " ") + "(disabled)";
            return item;
        }

        // The markers a map's renderer has put on its native map (custom renderers draw their own).
        static IReadOnlyList<Android.Gms.Maps.Model.Marker> Markers(Map map) =>
            ((Platform.GetRenderer(map)?.View as Android.Views.ViewGroup)?.GetChildAt(0) as Android.Gms.Maps.MapView)?.Map?.Markers ?? new List<Android.Gms.Maps.Model.Marker>();

        // The native map a map's renderer shows; null when it has none.
        public static Android.Gms.Maps.GoogleMap NativeMap(Map map) =>
            ((Platform.GetRenderer(map)?.View as Android.Views.ViewGroup)?.GetChildAt(0) as Android.Gms.Maps.MapView)?.Map;

        static object Property(object target, string name) => target.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0)?.GetValue(target);

        static bool Tappable(Element element) => element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        static string EntryValue(string text, string placeholder, bool password) =>
            "\"" + (password ? new string('*', (text ?? "").Length) : text ?? "") + "\"" + (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(placeholder) ? " (" + placeholder + ")" : "");

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case null: return null;
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case FontImageSource font: return font.Glyph;
                default: return "(" + Name(source.GetType()) + ")";
            }
        }

        static string Number(double value) => value.ToString("0.######", CultureInfo.InvariantCulture);

        static string Name(Type type) => type.Name.Split('`')[0];

        // The x:Name the element has in the XAML that declared it, else its StyleId or AutomationId.
        public static string Address(Element element)
        {
            for (Element scope = element; scope != null; scope = scope.Parent)
                if (NameScope.GetNameScope(scope) is NameScope names && nameOf.Invoke(names, new object[] { element }) is string name)
                    return name;
            return string.IsNullOrEmpty(element.StyleId) ? string.IsNullOrEmpty(element.AutomationId) ? null : element.AutomationId : element.StyleId;
        }
    }
}
