// Stand-in for the phone's screen and touch (no device here): it shows the page in front as
// text lines and acts on them as a finger would. Nothing of the app is done here; taps go to the
// elements' own commands, gestures and clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using AiForms.Renderers;
using SwitchCell = AiForms.Renderers.SwitchCell;
using Plugin.LocalNotification;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    /// <summary>One thing the screen shows: its text and the element behind it.</summary>
    public class Shown
    {
        public object Element;
        public string Text;
        public string Line;
    }

    public static class Screen
    {
        static readonly object Subscriber = new object();
        static VisualElement Open_Picker;

        /// <summary>The dialog on the screen, until it is answered.</summary>
        public static AlertArguments Dialog { get; private set; }

        /// <summary>When set, every dialog is answered at once with this answer (a test's own answer).</summary>
        public static bool? Auto_Answer { get; set; }

        /// <summary>Every dialog shown, in turn.</summary>
        public static readonly List<AlertArguments> Shown_Dialogs = new List<AlertArguments>();

        /// <summary>Starts the app as the phone's launcher does and waits for its first page.</summary>
        public static void Start()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (sender, alert) =>
            {
                lock (Shown_Dialogs) Shown_Dialogs.Add(alert);
                // When Auto_Answer is set, a dialog here is answered the moment it is raised and
                // never becomes Dialog, so nothing waits for a tap as it would on a device.
                if (Auto_Answer.HasValue) alert.SetResult(Auto_Answer.Value);
                else Dialog = alert;
            });
            Android.App.AndroidSystem.Start(typeof(VELLELIA.Droid.MainActivity).Assembly);
            Wait_Until(() => Application.Current?.MainPage != null, 30000);
            Settle();
        }

        public static bool Wait_Until(Func<bool> condition, int timeout_ms = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout_ms);
            while (DateTime.Now < end)
            {
                try { if (condition()) return true; } catch (Exception) { }
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>Waits until the screen stays the same for a moment.</summary>
        public static void Settle(int timeout_ms = 15000)
        {
            string last = null;
            int same = 0;
            DateTime end = DateTime.Now.AddMilliseconds(timeout_ms);
            while (DateTime.Now < end && same < 3)
            {
                Thread.Sleep(100);
                string now = Render();
                same = now == last ? same + 1 : 0;
                last = now;
            }
        }

        /// <summary>The open layer, else the menu when it is out, else the page in front.</summary>
        public static Page Top_Page
        {
            get
            {
                Page main = Application.Current?.MainPage;
                if (main == null) return null;
                Page layer = main.Navigation.ModalStack.LastOrDefault();
                if (layer != null) return layer;
                if (main is FlyoutPage flyout)
                    return flyout.IsPresented ? flyout.Flyout : ((flyout.Detail as NavigationPage)?.CurrentPage ?? flyout.Detail);
                return (main as NavigationPage)?.CurrentPage ?? main;
            }
        }

        public static List<Shown> Lines()
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    var lines = new List<Shown>();
                    Page page = Top_Page;
                    if (page == null) return lines;
                    bool layer = Application.Current.MainPage.Navigation.ModalStack.Contains(page);
                    lines.Add(new Shown { Element = page, Text = page.Title, Line = (layer ? "=== layer " : "=== ") + page.Title + " ===" });
                    foreach (ToolbarItem item in page.ToolbarItems)
                        lines.Add(new Shown { Element = item, Text = item.Text, Line = "toolbar: [ " + item.Text + " ]" });
                    int inputs = 0, pickers = 0;
                    Walk(page, 0, lines, ref inputs, ref pickers);
                    return lines;
                }
                catch (Exception) when (attempt < 5)
                {
                    // The app changed the page while it was read; read it again.
                    Thread.Sleep(20);
                }
            }
        }

        public static string Render()
        {
            var text = string.Join("\n", Lines().Select(l => l.Line));
            if (Dialog != null)
                text += "\n--- dialog: " + Dialog.Title + " ---\n" + Dialog.Message + "\n"
                    + (Dialog.Accept != null ? "(yes: " + Dialog.Accept + ") (no: " + Dialog.Cancel + ")" : "(yes/no: " + Dialog.Cancel + ")");
            return text;
        }

        static void Walk(object node, int depth, List<Shown> lines, ref int inputs, ref int pickers)
        {
            string indent = new string(' ', depth * 2);
            // A date picker asking for focus opens its dialog, also while it is hidden.
            if (node is DatePicker watched)
            {
                watched.FocusChangeRequested -= Picker_Focus;
                watched.FocusChangeRequested += Picker_Focus;
            }
            if (node is VisualElement visual && !visual.IsVisible && visual != Open_Picker) return;

            switch (node)
            {
                case Label label:
                    string text = label.FormattedText?.ToString() ?? label.Text;
                    if (string.IsNullOrEmpty(text)) return;
                    lines.Add(new Shown { Element = label, Text = text, Line = indent + (label is CoreWSM.helper.IconLabel ? "(" + text + ")" : text) });
                    return;
                case Button button:
                    lines.Add(new Shown { Element = button, Text = button.Text, Line = indent + "[ " + button.Text + " ]" });
                    return;
                case InputView input:
                    inputs++;
                    lines.Add(new Shown { Element = input, Text = "#" + inputs, Line = indent + "<" + inputs + ": " + (input as Entry)?.Text + (input as Editor)?.Text + ">" });
                    return;
                case DatePicker date_picker:
                    inputs++;
                    lines.Add(new Shown { Element = date_picker, Text = "#" + inputs, Line = indent + "<" + inputs + ": date " + date_picker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + (date_picker == Open_Picker ? " (picker open)" : "") + ">" });
                    return;
                case Picker picker:
                    pickers++;
                    var options = picker.ItemsSource?.Cast<object>().Select(o => picker.ItemDisplayBinding != null ? Display(picker, o) : o.ToString()).ToList() ?? picker.Items.ToList();
                    lines.Add(new Shown { Element = picker, Text = "pick " + pickers, Line = indent + "<pick " + pickers + ": " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < options.Count ? options[picker.SelectedIndex] : "-") + " | " + string.Join(" | ", options.Select((o, i) => (i + 1) + " " + o)) + ">" });
                    return;
                case CheckBox check_box:
                    lines.Add(new Shown { Element = check_box, Text = check_box.IsChecked ? "[x]" : "[ ]", Line = indent + (check_box.IsChecked ? "[x]" : "[ ]") });
                    return;
                case Image image:
                    if (image.Source is FileImageSource file) lines.Add(new Shown { Element = image, Text = file.File, Line = indent + "(image " + file.File + ")" });
                    return;
                case ListView list:
                    Walk_List(list, depth, lines, ref inputs, ref pickers);
                    return;
                case SettingsView settings:
                    foreach (Section section in settings.Sections)
                    {
                        lines.Add(new Shown { Element = section, Text = section.Title, Line = indent + "-- " + section.Title + " --" });
                        foreach (CellBase cell in section.Cells.Where(c => c.IsVisible)) Walk_Cell(cell, indent, lines, ref inputs);
                    }
                    return;
            }

            if (node is Element element)
                foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
                    Walk(child, node is Frame ? depth + 1 : depth, lines, ref inputs, ref pickers);
        }

        static void Walk_Cell(CellBase cell, string indent, List<Shown> lines, ref int inputs)
        {
            switch (cell)
            {
                case SwitchCell switch_cell:
                    lines.Add(new Shown { Element = cell, Text = cell.Title, Line = indent + cell.Title + (switch_cell.On ? " [on]" : " [off]") });
                    break;
                case TimePickerCell time_cell:
                    inputs++;
                    lines.Add(new Shown { Element = cell, Text = "#" + inputs, Line = indent + cell.Title + " <" + inputs + ": " + time_cell.Time.ToString(@"hh\:mm") + ">" });
                    break;
                case CommandCell command_cell:
                    lines.Add(new Shown { Element = cell, Text = cell.Title, Line = indent + cell.Title + ": " + command_cell.ValueText });
                    break;
                default:
                    lines.Add(new Shown { Element = cell, Text = cell.Title, Line = indent + "[ " + cell.Title + " ]" });
                    break;
            }
        }

        /// <summary>The rows around the one the list was scrolled to, else the first ones.</summary>
        static void Walk_List(ListView list, int depth, List<Shown> lines, ref int inputs, ref int pickers)
        {
            var items = list.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var scroll = typeof(ListView).GetField("_pendingScroll", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list) as ITemplatedItemsListScrollToRequestedEventArgs;
            int center = scroll == null ? -1 : items.IndexOf(scroll.Item);
            int first = Math.Max(0, center - 3);
            lines.Add(new Shown { Element = list, Text = "", Line = new string(' ', depth * 2) + "(rows " + (first + 1) + "-" + Math.Min(items.Count, first + 7) + " of " + items.Count + ")" });
            // A real list shows whatever rows fit its height; here at most seven rows are shown,
            // starting three before the item last scrolled to. For example, a scroll to index 10
            // gives first 7 and "(rows 8-14 of N)". Each row is built fresh from the item template
            // and then folded into one line.
            foreach (object item in items.Skip(first).Take(7))
            {
                if (!(list.ItemTemplate.CreateContent() is ViewCell cell)) continue;
                cell.BindingContext = item;
                int before = lines.Count;
                Walk(cell.View, depth + 1, lines, ref inputs, ref pickers);
                bool marked = cell.View.BackgroundColor != Color.Transparent && cell.View.BackgroundColor != Color.Default;
                string row = string.Join(" | ", lines.Skip(before).Select(l => l.Line.Trim()));
                lines.RemoveRange(before, lines.Count - before);
                lines.Add(new Shown { Element = item, Text = row, Line = new string(' ', depth * 2 + 2) + (marked ? "> " : "") + row });
            }
        }

        static string Display(Picker picker, object item)
        {
            var holder = new Label { BindingContext = item };
            holder.SetBinding(Label.TextProperty, new Binding(((Binding)picker.ItemDisplayBinding).Path));
            return holder.Text;
        }

        static Shown Find(string text)
        {
            var lines = Lines().Skip(1).ToList();
            return lines.FirstOrDefault(l => string.Equals(l.Text?.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase))
                ?? lines.FirstOrDefault(l => l.Text != null && l.Text.IndexOf(text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>Taps the first thing showing the text: its command, gesture or click.</summary>
        public static bool Tap(string text)
        {
            // Unlike a finger, which taps a spot, this taps by text. The page title is skipped, a
            // case-insensitive exact match wins, and otherwise the first text that contains the
            // words is chosen.
            Shown shown = Find(text);
            switch (shown?.Element)
            {
                case null: return false;
                case Button button: button.SendClicked(); return true;
                case CheckBox check_box: check_box.IsChecked = !check_box.IsChecked; return true;
                case ToolbarItem item: ((IMenuItemController)item).Activate(); return true;
                case SwitchCell switch_cell: switch_cell.On = !switch_cell.On; return true;
                case ButtonCell button_cell: button_cell.Command?.Execute(button_cell.CommandParameter); return true;
                case CommandCell command_cell: command_cell.Command?.Execute(null); return true;
            }
            // An element with no action of its own hands the tap up through its parents. Only the
            // first tap recognizer of the nearest view that has one fires.
            for (Element e = shown.Element as Element; e != null; e = e.Parent)
            {
                if (!(e is View view)) continue;
                TapGestureRecognizer tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap == null) continue;
                tap.SendTapped(view);
                return true;
            }
            return false;
        }

        /// <summary>Types into the n-th input and presses return; a date picker takes yyyy-mm-dd, a time hh:mm.</summary>
        public static bool Type(int n, string text)
        {
            Shown shown = Lines().FirstOrDefault(l => l.Text == "#" + n);
            switch (shown?.Element)
            {
                case Entry entry: entry.Text = text; entry.SendCompleted(); return true;
                case Editor editor: editor.Text = text; return true;
                case DatePicker date_picker:
                    date_picker.Date = DateTime.ParseExact(text.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    if (date_picker == Open_Picker) Open_Picker = null;
                    return true;
                case TimePickerCell time_cell: time_cell.Time = TimeSpan.Parse(text.Trim(), CultureInfo.InvariantCulture); return true;
            }
            return false;
        }

        /// <summary>Chooses the m-th option of the n-th picker.</summary>
        public static bool Pick(int n, int m)
        {
            if (!(Lines().FirstOrDefault(l => l.Text == "pick " + n)?.Element is Picker picker)) return false;
            picker.SelectedIndex = m - 1;
            return true;
        }

        public static bool Swipe(string direction)
        {
            SwipeDirection wanted = direction.Trim().ToLowerInvariant() == "left" ? SwipeDirection.Left : SwipeDirection.Right;
            foreach (View view in Views(Top_Page))
                foreach (SwipeGestureRecognizer swipe in view.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(s => s.Direction == wanted))
                {
                    // A finger's swipe reaches only the views under it. Here the first recognizer
                    // for that direction on any view of the top page fires, wherever that view
                    // lies.
                    swipe.SendSwiped(view, wanted);
                    return true;
                }
            return false;
        }

        static IEnumerable<View> Views(Element element)
        {
            if (element == null) yield break;
            if (element is View view) yield return view;
            foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
                foreach (View inner in Views(child)) yield return inner;
        }

        static void Picker_Focus(object sender, VisualElement.FocusRequestArgs e)
        {
            Open_Picker = e.Focus ? (VisualElement)sender : null;
            e.Result = true;
        }

        public static void Answer(bool yes)
        {
            AlertArguments dialog = Dialog;
            Dialog = null;
            dialog?.SetResult(yes);
        }

        public static void Menu()
        {
            if (Application.Current.MainPage is FlyoutPage flyout) flyout.IsPresented = !flyout.IsPresented;
        }

        public static IList<NotificationRequest> Notifications() => LocalNotificationCenter.Current.GetPendingNotificationList().Result;

        public static bool Open_Notification(int n)
        {
            IList<NotificationRequest> tray = Notifications();
            if (n < 1 || n > tray.Count) return false;
            LocalNotificationCenter.Current.Tap(tray[n - 1]);
            return true;
        }
    }
}
