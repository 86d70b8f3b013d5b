// The start (stand-in for the phone, no device here): does the Android system's part through
// stubs/Android, shows the page in front as text and takes the user's commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AndroidHost
{
    public static class Program
    {
        const string Help = "commands: tap TEXT | type N TEXT | pick N M | swipe left|right | back | menu | notifications | open N | yes | no | quit";

        public static void Main()
        {
            Screen.Start();
            Console.WriteLine(Screen.Render());
            Console.WriteLine(Help);

            Task<bool> running = Task.FromResult(true);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 2);
                string command = words[0].ToLowerInvariant();
                string rest = words.Length > 1 ? words[1] : "";
                if (command == "") continue;
                if (command == "quit") break;

                if (command == "yes" || command == "no")
                {
                    Screen.Answer(command == "yes");
                }
                else if (command == "notifications")
                {
                    var tray = Screen.Notifications();
                    Console.WriteLine(tray.Count == 0 ? "(no notifications)" : string.Join("\n", tray.Select((n, i) =>
                        (i + 1) + ": " + n.Schedule.NotifyTime?.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + " " + n.Title + " - " + n.Description)));
                    continue;
                }
                else
                {
                    // The command runs apart from the input, so a dialog it opens can be answered.
                    running = Task.Run(() => Execute(command, rest));
                }

                // Unlike a phone, which keeps taking touches while the app works, the next input
                // line is read only once the command has finished, a dialog has come up or 30
                // seconds have passed.
                Screen.Wait_Until(() => running.IsCompleted || Screen.Dialog != null, 30000);
                if (running.IsCompleted && !running.Result) Console.WriteLine("(nothing to " + command + " here) " + Help);
                Screen.Settle();
                if (Android.App.AndroidSystem.Top == null) break;
                Console.WriteLine(Screen.Render());
            }
            Environment.Exit(0);
        }

        static bool Execute(string command, string rest)
        {
            string[] numbers = rest.Split(' ', 2);
            switch (command)
            {
                case "tap": return Screen.Tap(rest);
                case "type": return numbers.Length == 2 && int.TryParse(numbers[0], out int input) && Screen.Type(input, numbers[1]);
                case "pick": return numbers.Length == 2 && int.TryParse(numbers[0], out int picker) && int.TryParse(numbers[1], out int option) && Screen.Pick(picker, option);
                case "swipe": return Screen.Swipe(rest);
                case "back": Android.App.AndroidSystem.Back(); return true;
                case "menu": Screen.Menu(); return true;
                case "open": return int.TryParse(rest, out int notification) && Screen.Open_Notification(notification);
                default: return false;
            }
        }
    }
}
