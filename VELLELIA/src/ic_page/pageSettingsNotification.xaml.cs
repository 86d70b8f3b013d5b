/*
 * Builds the notification settings page by loading its XAML, setting a translated back-button
 * title and binding the page to ProjectViewmodel.CoreRun_Storage_Project_Instance; any setup
 * exception goes to CoreExceptionHandler.SentryException instead of propagating.
 */
using System;
using CoreWSM.debug;
using CoreWSM.helper;
using VELLELIA.ic_appsys;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELLELIA.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageSettingsNotification : ContentPage
    {
        public pageSettingsNotification()
        {
            try
            {
                CoreLog.debug("pageSettingsNotification initial");
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, Translator.Instance["Back"]);
                // The bindings declared in the XAML resolve against this object.
                BindingContext = ProjectViewmodel.CoreRun_Storage_Project_Instance;
            }
            catch (Exception ex){
                // The exception is not rethrown, so a failure in any earlier step still yields a
                // page, possibly without its content or binding context.
                CoreExceptionHandler.SentryException(ex);
            }
        }
    }
}
