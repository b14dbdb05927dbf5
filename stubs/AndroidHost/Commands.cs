// Stand-in for the Android device that runs ZenleFen (there is no Android here): touch and keyboard, one command a line from stdin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Android.OS;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AndroidHost
{
    static class Commands
    {
        static VisualElement focused;
        static int gestureId;

        // Runs a command; false (after a one-line error) when it did nothing.
        public static bool Run(string line)
        {
            var verb = line.Split(' ')[0];
            var rest = line.Substring(verb.Length).Trim();
            var first = rest.Split(' ')[0];
            var tail = rest.Substring(first.Length).Trim();
            var last = rest.Split(' ').Last();
            var head = rest.Substring(0, rest.Length - last.Length).Trim();
            string error;
            switch (verb)
            {
                case "tap" or "type" or "enter" or "pick" or "swipe" when rest.Length == 0:
                    error = $"{verb} needs an address";
                    break;
                case "wait":
                    if (!int.TryParse(rest, out var ms)) { error = "wait takes milliseconds"; break; }
                    Thread.Sleep(ms);
                    return true;
                case "tap": error = Program.OnUi(() => Tap(rest)); break;
                case "type": error = Program.OnUi(() => Type(first, tail)); break;
                case "enter": error = Program.OnUi(() => Enter(rest)); break;
                case "pick": error = Program.OnUi(() => Pick(first, tail)); break;
                case "swipe": error = Program.OnUi(() => Swipe(head, last)); break;
                case "back": error = Program.OnUi(Back); break;
                case "menu": error = Program.OnUi(Menu); break;
                // The home key sends the app to the background; coming back to it resumes it.
                case "home":
                    UiThread.Post(() => Program.Activity.PerformPause());
                    UiThread.Post(() => Program.Activity.PerformSaveInstanceState(new Bundle()));
                    UiThread.Post(() => Program.Activity.PerformStop());
                    return true;
                case "resume":
                    UiThread.Post(() => Program.Activity.PerformStart());
                    UiThread.Post(() => Program.Activity.PerformResume());
                    return true;
                // The phone loses or regains its network (the connectivity stand-in notices within a second).
                case "network" when rest == "off" || rest == "on":
                    Environment.SetEnvironmentVariable("DEVICE_OFFLINE", rest == "off" ? "1" : null);
                    return true;
                // The phone moves to LAT,LNG (the location stand-ins read the position anew each time; location listeners get the new fix).
                case "location" when rest.Split(',').Length == 2:
                    Environment.SetEnvironmentVariable("DEVICE_LOCATION", rest);
                    UiThread.Post(Android.Locations.LocationManager.Moved);
                    return true;
                default: error = $"unknown command \"{line}\" (tap, type, enter, pick, swipe, back, menu, home, resume, network on|off, location LAT,LNG, wait, quit)"; break;
            }
            if (error != null)
                Console.WriteLine("error: " + error);
            return error == null;
        }

        // The element on screen with that address, else with that text (exactly, then ignoring case);
        // "<row text>/<address or text>" is the one inside the first list row that shows that text.
        static Item Find(string key)
        {
            var items = Screen.Read().items;
            var cut = key.LastIndexOf('/');
            var row = cut < 0 ? -1 : items.FindIndex(i => i.RowTexts?.Contains(key.Substring(0, cut)) == true);
            return Find(items, key)
                ?? (row < 0 ? null : Find(items.Skip(row + 1).TakeWhile(i => i.Depth > items[row].Depth).ToList(), key.Substring(cut + 1)));
        }

        static Item Find(List<Item> items, string key)
        {
            return items.FirstOrDefault(i => i.Address == key)
                ?? items.FirstOrDefault(i => i.Text == key || i.RowTexts?.Contains(key) == true)
                ?? items.FirstOrDefault(i => string.Equals(i.Text, key, StringComparison.OrdinalIgnoreCase) || i.RowTexts?.Any(t => string.Equals(t, key, StringComparison.OrdinalIgnoreCase)) == true);
        }

        // Every touch and key reaches the activity first.
        static void Touch() => Program.Activity?.OnUserInteraction();

        static string Tap(string key)
        {
            Touch();
            var dialog = Screen.TopDialog;
            if (dialog != null)
            {
                var button = dialog.Buttons.FirstOrDefault(b => b == key) ?? dialog.Buttons.FirstOrDefault(b => string.Equals(b, key, StringComparison.OrdinalIgnoreCase));
                if (button == null)
                    return $"no button \"{key}\" in the {dialog.Kind}";
                Screen.Close(dialog, button);
                return null;
            }
            // Outside a popup's content.
            if (key == "background" && Screen.TopPage() is PopupPage popup)
            {
                popup.SendBackgroundClick();
                return null;
            }
            var item = Find(key);
            if (item == null)
                return $"no \"{key}\" on screen";
            if (item.Target is ToolbarItem tool)
            {
                ((IMenuItemController)tool).Activate();
                return null;
            }
            // A pin: the map's marker tap, then a tap on the info window it opens.
            if (item.Target is Android.Gms.Maps.Model.Marker marker)
            {
                var native = Screen.Read().items.Select(i => i.Target as Xamarin.Forms.Maps.Map).Where(m => m != null).Select(Screen.NativeMap).First(m => m?.Markers.Contains(marker) == true);
                if (native.TapMarker(marker) != null)
                    native.TapInfoWindow(marker);
                return null;
            }
            return Press((Element)item.Target, key);
        }

        // A touch goes to the element, or up to the nearest one around it that takes it; an error if none does.
        static string Press(Element element, string key)
        {
            for (var target = element; target != null && !(target is Page); target = target.Parent)
            {
                if (target is VisualElement visual && !visual.IsEnabled && (target is Button || target is ImageButton || target is InputView || Taps(target).Any()))
                    return $"\"{key}\" is disabled";
                switch (target)
                {
                    case Button button:
                        ((IButtonController)button).SendPressed();
                        ((IButtonController)button).SendReleased();
                        ((IButtonController)button).SendClicked();
                        return null;
                    case ImageButton imageButton:
                        ((IButtonController)imageButton).SendPressed();
                        ((IButtonController)imageButton).SendReleased();
                        ((IButtonController)imageButton).SendClicked();
                        return null;
                    case Switch toggle:
                        ((IElementController)toggle).SetValueFromRenderer(Switch.IsToggledProperty, !toggle.IsToggled);
                        return null;
                    case CheckBox check:
                        ((IElementController)check).SetValueFromRenderer(CheckBox.IsCheckedProperty, !check.IsChecked);
                        return null;
                    case InputView input:
                        Focus(input);
                        return null;
                    case View view when Taps(view).Any():
                        foreach (var tap in Taps(view).ToList())
                            tap.SendTapped(view);
                        return null;
                    case Cell cell when cell.Parent is ListView list:
                        if (!list.IsEnabled)
                            return $"\"{key}\" is disabled";
                        list.NotifyRowTapped(list.TemplatedItems.IndexOf(cell), cell);
                        return null;
                }
            }
            return $"\"{key}\" takes no tap";
        }

        static IEnumerable<TapGestureRecognizer> Taps(Element element) =>
            (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>() ?? Enumerable.Empty<TapGestureRecognizer>();

        // The keyboard: the field gets the focus, then the text is typed a character at a time
        // (after clearing what was there), as far as the field's MaxLength allows.
        static string Type(string address, string text)
        {
            Touch();
            var dialog = Screen.TopDialog;
            if (dialog?.Kind == "prompt")
            {
                dialog.Text = text;
                return null;
            }
            if (!(Find(address)?.Target is InputView input))
                return $"no text field \"{address}\" on screen";
            if (!input.IsEnabled || input.IsReadOnly)
                return $"\"{address}\" takes no typing";
            Focus(input);
            var controller = (IElementController)input;
            if (!string.IsNullOrEmpty(input.Text))
                controller.SetValueFromRenderer(InputView.TextProperty, "");
            foreach (var c in text)
            {
                if (input.MaxLength >= 0 && (input.Text ?? "").Length >= input.MaxLength)
                    break;
                controller.SetValueFromRenderer(InputView.TextProperty, (input.Text ?? "") + c);
            }
            return null;
        }

        // The keyboard's action key: the field loses the focus and completes (a search bar searches).
        static string Enter(string address)
        {
            Touch();
            switch (Find(address)?.Target)
            {
                case Entry entry:
                    Unfocus();
                    ((IEntryController)entry).SendCompleted();
                    return null;
                case Editor editor:
                    Unfocus();
                    ((IEditorController)editor).SendCompleted();
                    return null;
                case SearchBar search:
                    ((ISearchBarController)search).OnSearchButtonPressed();
                    return null;
                default:
                    return $"no text field \"{address}\" on screen";
            }
        }

        // Choosing in a picker's dialog (by item text), a date picker's (yyyy-MM-dd) or a time
        // picker's (HH:mm); in other views (segments, calendar, tabs) the button inside with that text or StyleId.
        static string Pick(string address, string value)
        {
            Touch();
            var element = Find(address)?.Target as Element;
            var controller = element as IElementController;
            switch (element)
            {
                case null:
                    return $"no \"{address}\" on screen";
                case Picker picker:
                    var index = picker.Items.IndexOf(value);
                    if (index < 0) index = picker.Items.ToList().FindIndex(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase));
                    if (index < 0) return $"no item \"{value}\" in \"{address}\"";
                    Focus(picker);
                    controller.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
                    Unfocus();
                    return null;
                case DatePicker date:
                    if (!DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day)) return "a date is yyyy-MM-dd";
                    Focus(date);
                    controller.SetValueFromRenderer(DatePicker.DateProperty, day);
                    Unfocus();
                    return null;
                case TimePicker time:
                    if (!TimeSpan.TryParseExact(value, @"hh\:mm", CultureInfo.InvariantCulture, out var clock)) return "a time is HH:mm";
                    Focus(time);
                    controller.SetValueFromRenderer(TimePicker.TimeProperty, clock);
                    Unfocus();
                    return null;
                default:
                    var button = Buttons(element).FirstOrDefault(b => b.StyleId == value || b.Text == value);
                    if (button == null) return $"no \"{value}\" in \"{address}\"";
                    return Press(button, value);
            }
        }

        static IEnumerable<Button> Buttons(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            if (element is Button button)
                yield return button;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                foreach (var inner in Buttons(child))
                    yield return inner;
        }

        // A finger moving 300 units across the element: its pan recognizers see the pan start,
        // move and end; its swipe recognizers see the swipe (on the element or the nearest one around it).
        static string Swipe(string address, string direction)
        {
            Touch();
            var (dx, dy, swiped) = direction switch
            {
                "left" => (-300, 0, SwipeDirection.Left),
                "right" => (300, 0, SwipeDirection.Right),
                "up" => (0, -300, SwipeDirection.Up),
                "down" => (0, 300, SwipeDirection.Down),
                _ => (0, 0, (SwipeDirection)0),
            };
            if (swiped == 0)
                return "swipe takes left, right, up or down";
            var item = Find(address);
            if (item == null)
                return $"no \"{address}\" on screen";
            // A finger dragging a map its renderer shows moves the camera the other way (the map follows the finger).
            if (item.Target is Xamarin.Forms.Maps.Map map && Screen.NativeMap(map) is Android.Gms.Maps.GoogleMap native)
            {
                var screen = new Android.Util.DisplayMetrics();
                var center = native.Projection.FromScreenLocation(new Android.Graphics.Point(screen.WidthPixels / 2 - dx, screen.HeightPixels / 2 - dy));
                native.MoveCamera(Android.Gms.Maps.CameraUpdateFactory.NewLatLngZoom(center, native.CameraPosition.Zoom));
                return null;
            }
            for (var target = item.Target as Element; target != null && !(target is Page); target = target.Parent)
            {
                if (!(target is View view)) continue;
                var pans = view.GestureRecognizers.OfType<PanGestureRecognizer>().ToList();
                var swipes = view.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(s => s.Direction.HasFlag(swiped)).ToList();
                if (pans.Count == 0 && swipes.Count == 0)
                    continue;
                var id = ++gestureId;
                foreach (var pan in pans)
                {
                    pan.SendPanStarted(view, id);
                    pan.SendPan(view, dx, dy, id);
                    pan.SendPanCompleted(view, id);
                }
                foreach (var swipe in swipes)
                    swipe.SendSwiped(view, swiped);
                return null;
            }
            return $"\"{address}\" takes no swipe";
        }

        // The back key: a dialog is dismissed, a popup handles it or closes, the open menu drawer
        // closes, else the activity has it.
        static string Back()
        {
            Touch();
            var dialog = Screen.TopDialog;
            var flyout = Application.Current?.MainPage as FlyoutPage;
            if (dialog != null)
                Screen.Close(dialog, null);
            else if (PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupPage popup)
            {
                if (!popup.SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
            }
            else if (flyout != null && flyout.IsPresented && Screen.TopPage() == flyout.Flyout)
                flyout.IsPresented = false;
            else
                Program.Activity.OnBackPressed();
            return null;
        }

        // The menu's edge swipe: opens the menu page (if the page lets the gesture open it) or closes it.
        static string Menu()
        {
            Touch();
            if (!(Application.Current?.MainPage is FlyoutPage flyout))
                return "no menu on this screen";
            if (!flyout.IsPresented && !flyout.IsGestureEnabled)
                return "the menu's gesture is off";
            flyout.IsPresented = !flyout.IsPresented;
            return null;
        }

        static void Focus(VisualElement element)
        {
            if (focused == element)
                return;
            Unfocus();
            focused = element;
            ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        static void Unfocus()
        {
            var element = focused;
            focused = null;
            if (element != null)
                ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }
    }
}
