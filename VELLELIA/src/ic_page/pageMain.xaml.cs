/*
 * A main content page that, on construction, publishes itself and two of its XAML layouts through
 * static fields, then hides ads or toolbar items according to CrossCoreAds. If ads are not hidden,
 * it queues an ad banner into the banner layout. Horizontal swipes drive the date commands of the
 * shared main page model, which also becomes the binding context. Each time the page appears, a
 * fresh layer manager is configured and initialised.
 */
using VELLELIA.ic_pagemodel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CoreWSM.debug;
using CoreWSM;
using CoreWSM.helper;
using CoreWSM.manager;
using System.Threading.Tasks;
using CoreWSM.interfaces;

namespace VELLELIA.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageMain : ContentPage
    {
        #region TextFields
        /// <summary>
        /// Set in the constructor, so it is null until a page is built and is overwritten by each
        /// later instance.
        /// </summary>
        public static pageMain thisMain;

        /// <summary>
        /// Assigned only after InitializeComponent has created the XAML-named elements it points
        /// to.
        /// </summary>
        public static Grid Grid_Layout;

        public static StackLayout Banner_Layout;
        #endregion

        #region Constructor
        public pageMain()
		{
            // The matching end call is the last line of the constructor, and it runs even after a
            // caught exception.
            CorePerformance.Track("pageMain", true);
            try
            {
                InitializeComponent();

                // The title is looked up from the translator, so it follows the current language.
                NavigationPage.SetBackButtonTitle(this, Translator.Instance["Back"]);

                thisMain = this;

                Grid_Layout = Main_Grid;

                Banner_Layout = AdBannerLayout;
                
                // HideAds is called again below, so when it returns true no banner is queued.
                if (CrossCoreAds.HideAds())
                    DependencyService.Get<IPage_Manager>().Hide_All_Ads(false);

                if (CrossCoreAds.HideToolbarAndMenu())
                    thisMain.ToolbarItems.Clear();

                if (!CrossCoreAds.HideAds())
                {
                    // The banner is started from a thread-pool thread, so this runs after the
                    // constructor returns and is not awaited; the view itself is built and added
                    // to AdBannerLayout on the main thread.
                    Task.Run(async () =>
                    {
                        // BeginInvokeOnMainThread only queues the work, so this span covers
                        // posting the work, not building the banner.
                        CorePerformance.Track("pageMain Ads Banner Background", true);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Initialize the AdsBanner instance
                            AdsBanner ads = new AdsBanner
                            {
                                VerticalOptions = LayoutOptions.StartAndExpand,
                                HeightRequest = 75,
                                BackgroundColor = Color.Transparent
                            };

                            // Add the ads instance to the AdBannerLayout
                            AdBannerLayout.Children.Add(ads);
                        });
                        CorePerformance.Track("pageMain Ads Banner Background", false);
                    });
                }

                gi.SwipeLeft += (s, e) =>
                {
                    // The command gets a null parameter, so it must not need one.
                    Pagemodel_Holder.Pagemodel_Main_Instance.Loction_Date_Plus_Command.Execute(null);
                };

                gi.SwipeRight += (s, e) =>
                {
                    Pagemodel_Holder.Pagemodel_Main_Instance.Loction_Date_Minus_Command.Execute(null);
                };

                // The same holder instance that the swipe handlers use, so bindings and swipes act
                // on one model.
                BindingContext = Pagemodel_Holder.Pagemodel_Main_Instance;
            }
            catch (Exception ex)
            {
                // The exception is reported and not rethrown, so the page may be left partly
                // initialised.
                CoreExceptionHandler.SentryException(ex, true);
            }
            CorePerformance.Track("pageMain", false);
        }
        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A new manager is built and initialised on every appearance, including returns from
            // pushed pages.
            CoreLayer_Manager Layer_Manager = new CoreLayer_Manager
            {
                Layer_Rating_Show = true,
                Layer_User_Reg_Show = true,
                Layer_Facebook_Show = false,
                Layer_App_Recommendations_Show = true,
                Layer_No_Ads_Show = true,
                Layer_Interstitial_Show = true
            };
            Layer_Manager.Init();
        }

        #region Button Events
        private async void GoBackClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // Only logs the result of Purchase_No_Ads, which is called on each click.
            CoreLog.debug("Purchase_No_Ads_State " + CoreBilling.Purchase_No_Ads(),false);
        }
        #endregion

        #region TextEvents

        private void Location_Datetime_Work_Text_Tapped(object sender, EventArgs e)
        {
            Location_Datetime_Work_Picker.Focus();
        }

        #endregion
    }
}
