using System;
using System.Threading.Tasks;
using CoreWSM;
using CoreWSM.debug;
using VELLELIA.ic_pagemodel;
using Xamarin.Essentials;

namespace VELLELIA.ic_class
{
    /// <summary>
    /// Fills the app for the store's screenshots and opens the pages to take them of.
    /// </summary>
    public static class Screenshot_Maker
    {
        private static readonly string[][] Example_Locations =
        {
            new[] { "Berlin", "52.52", "13.405", "Brandenburger Tor" },
            new[] { "New York", "40.7128", "-74.006", "" },
            new[] { "Sydney", "-33.8688", "151.2093", "Opera" },
            new[] { "Reykjavik", "64.1466", "-21.9426", "" }
        };

        /// <summary>
        /// Adds the example places through the entry form, as a user would.
        /// </summary>
        public static void Fake_Stats()
        {
            CoreLog.debug("Screenshot_Maker Fake_Stats");

            try
            {
                foreach (string[] Example_Location in Example_Locations)
                {
                    CoreMenu.Navigate_To("menu_location_entry");
                    Pagemodel_Location_Entry Entry = Pagemodel_Holder.Pagemodel_Location_Entry_Instance;
                    Entry.Location_Entry_Add_Show();
                    Entry.Location_Name_Entry = Example_Location[0];
                    Entry.Location_Latitude_Entry = Example_Location[1];
                    Entry.Location_Longitude_Entry = Example_Location[2];
                    Entry.Location_Notice_Entry = Example_Location[3];
                    Entry.Location_Entry_Add();
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }
        }

        /// <summary>
        /// Opens the sun list, the moon list and the location list in turn, a few seconds each.
        /// </summary>
        public static void Do()
        {
            CoreLog.debug("Screenshot_Maker Do");

            Task.Run(async () =>
            {
                foreach (string Page_Navigation_Name in new[] { "menu_sun_list", "menu_moon_list", "menu_location" })
                {
                    MainThread.BeginInvokeOnMainThread(() => CoreMenu.Navigate_To(Page_Navigation_Name));
                    await Task.Delay(TimeSpan.FromSeconds(2));
                }
            });
        }
    }
}
