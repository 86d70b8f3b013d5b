/*
 * Builds the settings page, exposes its remove-ads button through a public static field, hides
 * that button when CrossCoreAds.HideToolbarAndMenu returns true, and binds the page to a new
 * onClickPageChange.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CoreWSM.helper;
using AiForms.Renderers;
using CoreWSM.render;
using VELLELIA.ic_event;
using CoreWSM.debug;
using CoreWSM;


namespace VELLELIA.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageSettings : ContentPage
    {
        public static ButtonCell this_Settings_Remove_Ads_Button;

        public pageSettings()
        {
            try
            {
                InitializeComponent();

                // Runs after InitializeComponent, which creates Remove_Ads_Button; each new page
                // replaces the previous static reference.
                this_Settings_Remove_Ads_Button = Remove_Ads_Button;

                if (CrossCoreAds.HideToolbarAndMenu())
                {
                    Remove_Ads_Button.IsVisible = false;
                }

                // Biding
                BindingContext = new onClickPageChange();
            }
            catch (Exception ex)
            {
                // Any failure is reported, not rethrown, so the page may still appear only partly
                // set up.
                CoreExceptionHandler.SentryException(ex, true);
            }
        }

    }
}
