// Stand-in for the maker's CoreWSM framework (not to be had here): the texts in the selected
// language, from the app's registered resources, else the core's own strings, else the key.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace CoreWSM.helper
{
    public class Translator : INotifyPropertyChanged
    {
        public static Translator Instance { get; } = new Translator();

        static readonly List<ResourceManager> Resources = new List<ResourceManager>();

        static readonly Dictionary<string, string[]> Core_Strings = new Dictionary<string, string[]>
        {
            // key: English, German
            ["Yes"] = new[] { "Yes", "Ja" },
            ["No"] = new[] { "No", "Nein" },
            ["Back"] = new[] { "Back", "Zurück" },
            ["Cancel"] = new[] { "Cancel", "Abbrechen" },
            ["Close"] = new[] { "Close", "Schließen" },
            ["Save"] = new[] { "Save", "Speichern" },
            ["Menu"] = new[] { "Menu", "Menü" },
            ["Are_You_Sure"] = new[] { "Are you sure?", "Bist du sicher?" },
            ["Please_Select"] = new[] { "Please select", "Bitte wählen" },
            ["Sorting_By"] = new[] { "Sort by", "Sortieren nach" },
            ["Name"] = new[] { "Name", "Name" },
            ["Date_Added"] = new[] { "Date added", "Hinzugefügt am" },
            ["Ascending"] = new[] { "Ascending", "Aufsteigend" },
            ["Descending"] = new[] { "Descending", "Absteigend" },
            ["Language"] = new[] { "Language", "Sprache" },
            ["Nav_Home"] = new[] { "Home", "Startseite" },
            ["Nav_User_Login"] = new[] { "Sign in", "Anmelden" },
            ["Nav_App_Recommendations"] = new[] { "More apps", "Weitere Apps" },
            ["Nav_Settings"] = new[] { "Settings", "Einstellungen" },
            ["Nav_Settings_General"] = new[] { "General", "Allgemein" },
            ["Nav_Settings_User"] = new[] { "Account", "Konto" },
            ["Nav_Settings_Notification"] = new[] { "Notifications", "Benachrichtigungen" },
            ["Nav_Settings_About_Us"] = new[] { "About us", "Über uns" },
            ["Nav_Inapp_Purchase"] = new[] { "In-app purchases", "In-App-Käufe" },
            ["Nav_App_Rating"] = new[] { "Rate the app", "App bewerten" },
            ["Nav_App_Recommentation"] = new[] { "Recommend the app", "App weiterempfehlen" },
            ["Nav_Website"] = new[] { "Website", "Webseite" },
            ["Nav_Contact"] = new[] { "Contact", "Kontakt" },
            ["Nav_Impress"] = new[] { "Imprint", "Impressum" },
            ["Remove_Ads"] = new[] { "Remove ads", "Werbung entfernen" },
            ["Restore_Inapp_Purchases"] = new[] { "Restore purchases", "Käufe wiederherstellen" },
            ["Advertice"] = new[] { "Advertising", "Werbung" },
            ["Advertice_Text"] = new[] { "Allow advertising on this device", "Werbung auf diesem Gerät erlauben" },
            ["Ads_Personalized"] = new[] { "Personalised ads", "Personalisierte Werbung" },
            ["Ads_Personalized_Text"] = new[] { "Ads may use your interests", "Werbung darf deine Interessen nutzen" },
            ["Send_Diagnostic_Data_To_Developers"] = new[] { "Send diagnostic data", "Diagnosedaten senden" },
            ["Send_Diagnostic_Data_To_Developers_Description"] = new[] { "Helps the developers to fix errors", "Hilft den Entwicklern, Fehler zu beheben" },
            ["Notification_Hour"] = new[] { "Time", "Uhrzeit" },
            ["Silence"] = new[] { "Silent", "Lautlos" },
            ["Vibration"] = new[] { "Vibration", "Vibration" },
            ["Notification_Light"] = new[] { "Light", "Licht" },
        };

        public event PropertyChangedEventHandler PropertyChanged;

        Translator()
        {
            CoreViewmodel.CoreRun_Property_Instance.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(CoreUser.Language_Selected))
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            };
        }

        public static void Register(ResourceManager resources)
        {
            lock (Resources) if (!Resources.Contains(resources)) Resources.Add(resources);
        }

        public string this[string key]
        {
            get
            {
                string language = CoreUser.Language_Selected;
                var culture = new CultureInfo(language);
                lock (Resources)
                    foreach (ResourceManager resources in Resources)
                    {
                        string text = resources.GetString(key, culture);
                        if (text != null) return text;
                    }
                if (Core_Strings.TryGetValue(key, out string[] texts)) return texts[language == "de" ? 1 : 0];
                return key;
            }
        }
    }
}
