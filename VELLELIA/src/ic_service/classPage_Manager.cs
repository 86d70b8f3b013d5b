/*
 * Connects the core navigation and menu framework to this app's pages. Open_Project_Page maps a
 * navigation name either to a newly built app page, registered in the core menu's page list, or to
 * a screenshot helper action. It also tells the caller whether the name was recognised.
 * Create_Menu builds three menu sections on the main thread and assigns them to the shared core
 * menu view model. Hide_All_Ads strips the banner and toolbar from the main page and, after a
 * first purchase, rebuilds the menu; the menu's remove-ads entry depends on
 * CrossCoreAds.HideToolbarAndMenu. The remaining hooks replace the root page or reset page models
 * before a language change.
 */
using System;
using System.Collections.Generic;
using CoreWSM;
using VELLELIA.ic_pagemodel;
using VELLELIA.ic_page;
using CoreWSM.debug;
using CoreWSM.viewmodel;
using CoreWSM.helper;
using Xamarin.Essentials;


namespace VELLELIA.ic_service
{
    class classPage_Manager : CoreWSM.interfaces.IPage_Manager
    {

        /// <summary>
        /// Returns true for every listed name, including menu_home and the two screenshot entries,
        /// which register no page. Only an unmatched name returns false. If an exception occurs, it
        /// is reported and the result stays true.
        /// </summary>
        public bool Open_Project_Page(string Page_Navigation_Name)
        {
            CoreLog.debug("classPage_Manager Open_Project_Page " + Page_Navigation_Name);

            bool Send_To_Core = true;

            try
            {
                switch (Page_Navigation_Name)
                {
                    // Each page case builds a fresh page instance on every call and adds it under
                    // its navigation name.
                    case "menu_location_settings":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageLocation_Settings());
                        break;

                    case "menu_location":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageLocation());
                        break;

                    case "menu_location_entry":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageLocation_Entry());
                        break;

                    case "menu_sun_list":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageSun_List());
                        break;

                    case "menu_moon_list":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageMoon_List());
                        break;

                    case "menu_settings":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageSettings());
                        break;

                    case "menu_notification":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageSettingsNotification());
                        break;

                    case "settingGeneral":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageSettingsGeneral());
                        break;

                    case "menu_fake_stats":
                        ic_class.Screenshot_Maker.Fake_Stats();
                        break;

                    case "menu_screenshot_make_real":
                        ic_class.Screenshot_Maker.Do();
                        break;

                    // Registers nothing here, yet still counts as handled, so the caller gets
                    // true.
                    case "menu_home":
                        break;

                    default:
                        // Unmatched names, including any that differ only in letter case, return
                        // false to the caller.
                        Send_To_Core = false;
                        break;


                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }

            return Send_To_Core;
        }


        public void Create_Menu()
        {
            CoreLog.debug("classPage_Manager Create_Menu");

            // Xamarin.Essentials runs the action right away when already on the main thread.
            // Otherwise it runs later, and this method may return before the menu is assigned.
            MainThread.BeginInvokeOnMainThread(() =>
            {

                Menu_List Menu_Overview_ = new Menu_List
                {
                    new Menu_Item { Id = "menu_home", Icon = "fas-home", Title = Translator.Instance["Nav_Home"] }
                };


                // The login entry is added only when User_Login is an empty string.
                if (CoreRun.Get<string>("User_Login") == "")
                {
                    Menu_Overview_.Add(new Menu_Item { Id = "menu_user_login", Icon = "fas-user", Title = Translator.Instance["Nav_User_Login"] });
                }

                Menu_Overview_.Add(new Menu_Item { Id = "menu_sun_list", Icon = "fas-sun", Title = Translator.Instance["Sun_Up_And_Down"] });
                Menu_Overview_.Add(new Menu_Item { Id = "menu_moon_list", Icon = "fas-moon", Title = Translator.Instance["Moon_Up_And_Down"] });
                Menu_Overview_.Add(new Menu_Item { Id = "menu_location", Icon = "fas-list", Title = Translator.Instance["Location_List"] });

                Menu_Overview_.Add(new Menu_Item { Id = "menu_app_recommendations", Icon = "fas-box-open", Title = Translator.Instance["Nav_App_Recommendations"] });



                // The red remove-ads entry appears only while HideToolbarAndMenu returns false.
                // That is why Hide_All_Ads calls this method again after a first purchase.
                if (!CrossCoreAds.HideToolbarAndMenu())
                {
                    Menu_Overview_.Add(new Menu_Item { Id = "menu_noads", Icon = "fas-ad", Text_Color = "#c91d20", Title = Translator.Instance["Remove_Ads"] });
                }

                // Each section gets a one-letter Heading. The order of MenuList below sets the
                // order of the sections.
                Menu_Overview_.Heading = "a";



                Menu_List Menu_Settings_ = new Menu_List
                {
                    new Menu_Item { Id = "menu_settings", Icon = "fas-cog", Title = Translator.Instance["Nav_Settings"] },
                    new Menu_Item { Id = "menu_notification", Icon = "fas-bell", Title = Translator.Instance["Nav_Settings_Notification"] }
                };
                Menu_Settings_.Heading = "b";


                Menu_List Menu_More_ = new Menu_List
                {
                    new Menu_Item { Id = "menu_app_rating", Icon = "fas-thumbs-up", Title = Translator.Instance["Nav_App_Rating"] },
                    new Menu_Item { Id = "menu_app_share", Icon = "fas-share-alt", Title = Translator.Instance["Nav_App_Recommentation"] },
                    new Menu_Item { Id = "menu_website", Icon = "fas-desktop", Title = Translator.Instance["Nav_Website"] },
                    new Menu_Item { Id = "menu_contact", Icon = "fas-envelope", Title = Translator.Instance["Nav_Contact"] },
                    new Menu_Item { Id = "menu_impress", Icon = "fas-building", Title = Translator.Instance["Nav_Impress"] }
                };
                Menu_More_.Heading = "c";


                List<Menu_List> MenuList = new List<Menu_List>
                {
                    Menu_Overview_,
                    Menu_Settings_,

                    Menu_More_
                };

                // Assigning a whole new list replaces the previous menu, so calling Create_Menu
                // again rebuilds it without duplicating entries.
                CoreViewmodel.CoreMenu_Instance.MenuList = MenuList;
            });
        }



        /// <summary>
        /// Requires pageMain's static Grid_Layout, Banner_Layout and thisMain to be set before the
        /// queued action runs.
        /// </summary>
        public void Hide_All_Ads(bool First_Purchased)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                pageMain.Grid_Layout.Children.Remove(pageMain.Banner_Layout);
                // The banner's row definitions are cleared and replaced by a single Star row, so
                // the remaining content fills the whole grid.
                pageMain.Grid_Layout.RowDefinitions.Clear();

                pageMain.Grid_Layout.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Star });

                pageMain.thisMain.ToolbarItems.Clear();

                // Only a first purchase rebuilds the menu; Create_Menu dispatches to the main
                // thread again by itself.
                if (First_Purchased)
                {
                    Create_Menu();
                }

                // The static button can be null, for example when the settings page has not
                // assigned it, so it is only hidden when present.
                if (pageSettings.this_Settings_Remove_Ads_Button != null)
                {
                    pageSettings.this_Settings_Remove_Ads_Button.IsVisible = false;
                }
            });
        }




        /// <summary>
        /// Reset_All_Content is only written to the log here. Each call replaces the application's
        /// root page with a new indexDefault wrapping a new pageMain.
        /// </summary>
        public void Check_Flyout_Default_Page(bool Reset_All_Content = false)
        {
            CoreLog.debug("classPage_Manager Check_Flyout_Default_Page " + Reset_All_Content.ToString());

            try
            {
                // When the action is queued to run later, an exception inside it is not caught by
                // this try.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Xamarin.Forms.Application.Current.MainPage = new CoreWSM.page.indexDefault(new pageMain());
                });
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }
        }

        public void Lang_Changed_Before()
        {
            CoreLog.debug("classPage_Manager Lang_Changed_Before");

            try
            {
                //Reset all
                Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_Location_List();
                // Runs after the location list refresh, within the same try, so a refresh failure
                // skips the reset.
                Pagemodel_Holder.Reset_All();
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }
        }

    }
}
