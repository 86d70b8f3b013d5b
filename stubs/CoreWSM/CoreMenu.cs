// Stand-in for the maker's CoreWSM framework (not to be had here): the menu navigation, the main
// page set-up and the alerts. The core's own menu ids are served here: sign-in and the store as
// plain stand-ins (below), the rest (rating, sharing, website, ...) only logged.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreWSM.debug;
using CoreWSM.interfaces;
using CoreWSM.viewmodel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CoreWSM
{
    public static class CoreMenu
    {
        /// <summary>The pages the project registered, by menu id.</summary>
        public static Dictionary<string, Page> Menu_Page_List { get; } = new Dictionary<string, Page>();

        public static void Navigate_To(string id, bool animated = true)
        {
            CoreLog.debug("CoreMenu Navigate_To " + id);
            try
            {
                if (Application.Current.MainPage is FlyoutPage flyout) flyout.IsPresented = false;
                INavigation navigation = CoreNavigation.Detail;

                if (id == "menu_home")
                {
                    navigation.PopToRootAsync(animated);
                    return;
                }

                if (!Menu_Page_List.ContainsKey(id))
                {
                    if (!DependencyService.Get<IPage_Manager>().Open_Project_Page(id))
                    {
                        Core_Part(id);
                        return;
                    }
                    if (!Menu_Page_List.ContainsKey(id)) return;
                }

                Page page = Menu_Page_List[id];
                if (navigation.NavigationStack.Contains(page))
                    while (navigation.NavigationStack.Last() != page) navigation.PopAsync(false);
                else
                    navigation.PushAsync(page, animated);
            }
            catch (Exception exception)
            {
                CoreExceptionHandler.SentryException(exception);
            }
        }

        public static void Remove_Last() => CoreViewmodel.CoreNavigation_Instance.Remove_Last();

        static void Core_Part(string id)
        {
            switch (id)
            {
                case "menu_user_login":
                case "settingAccount":
                    CoreSignIn.Toggle();
                    break;

                case "menu_noads":
                    CoreBilling.Purchase_No_Ads();
                    break;

                case "menu_restore_noads":
                    CoreBilling.Restore_Purchases();
                    break;

                default:
                    CoreLog.debug("CoreMenu core page " + id + " (not part of the stand-in)");
                    break;
            }
        }
    }

    public static class CoreMaster
    {
        public static void MainPageInit() => CoreLog.debug("CoreMaster MainPageInit");

        /// <summary>Builds the menu; on the very first start it marks the first setup finished.</summary>
        public static void MainPageStarted()
        {
            DependencyService.Get<IPage_Manager>().Create_Menu();
            if (!CoreUser.First_Setup_Finish) CoreRun.Save(nameof(CoreUser.First_Setup_Finish), true);
        }

        public static string SyncHash() => Guid.NewGuid().ToString("N");
    }

    /// <summary>Alerts go out as Xamarin.Forms' alert signal and are answered by whoever holds the screen.</summary>
    public static class CoreAlert
    {
        public static bool Dialog(string title, string message, string yes, string no)
        {
            var alert = new AlertArguments(title, message, yes, no);
            MessagingCenter.Send(Application.Current?.MainPage ?? new ContentPage(), Page.AlertSignalName, alert);
            return alert.Result.Task.Result;
        }

        public static void Dialog(string message)
        {
            MessagingCenter.Send(Application.Current?.MainPage ?? new ContentPage(), Page.AlertSignalName, new AlertArguments("", message, null, helper.Translator.Instance["Close"]));
        }
    }

    /// <summary>Plain stand-in for the maker's sign-in service: signs in at once, and out again.</summary>
    static class CoreSignIn
    {
        public static void Toggle()
        {
            IUser_Manager user_manager = DependencyService.Get<IUser_Manager>();
            if (CoreRun.Get<int>("User_ID") > 0)
            {
                CoreRun.Save("User_ID", 0);
                CoreRun.Save("User_Login", "");
                user_manager.User_Has_Logout();
            }
            else
            {
                CoreRun.Save("User_ID", 1);
                CoreRun.Save("User_Login", "user");
                user_manager.User_Has_Login();
            }
            DependencyService.Get<IPage_Manager>().Create_Menu();
        }
    }

    /// <summary>Plain stand-in for the app store: it answers unpaid. Only Confirm_Purchase, which a test calls, buys.</summary>
    public static class CoreBilling
    {
        internal static bool Purchased;

        public static bool Purchase_No_Ads()
        {
            CoreLog.debug("CoreBilling store answers: not purchased");
            return Purchased;
        }

        public static bool Restore_Purchases()
        {
            CoreLog.debug("CoreBilling store answers: nothing to restore");
            return Purchased;
        }

        public static void Confirm_Purchase()
        {
            Purchased = true;
            DependencyService.Get<IPage_Manager>().Hide_All_Ads(true);
        }
    }

    /// <summary>Plain stand-in for the ad service: ads show until the purchase.</summary>
    public static class CrossCoreAds
    {
        public static bool HideAds() => CoreBilling.Purchased;
        public static bool HideToolbarAndMenu() => CoreBilling.Purchased;
    }

    public static class CoreAdsHelper
    {
        public static void Start() => CoreLog.debug("CoreAdsHelper Start");
    }

    public class AdsBanner : ContentView
    {
        public AdsBanner() { Content = new Label { Text = "Advertisement" }; }
    }

    /// <summary>Plain stand-in for the core's rating, sign-up and ad layers: only logged.</summary>
    public class CoreLayer_Manager
    {
        public bool Layer_Rating_Show { get; set; }
        public bool Layer_User_Reg_Show { get; set; }
        public bool Layer_Facebook_Show { get; set; }
        public bool Layer_App_Recommendations_Show { get; set; }
        public bool Layer_No_Ads_Show { get; set; }
        public bool Layer_Interstitial_Show { get; set; }

        public void Init() => CoreLog.debug("CoreLayer_Manager Init");
    }
}
