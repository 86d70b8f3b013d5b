/*
 * Builds the location settings page from its XAML, sets the translated back-button title and binds
 * the page to the pagemodel held by Pagemodel_Holder, with performance tracking started before
 * setup and stopped after it.
 */
using System;
using CoreWSM.helper;
using VELLELIA.ic_pagemodel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELLELIA.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageLocation_Settings : ContentPage
    {
        public pageLocation_Settings()
        {
            CoreWSM.debug.CorePerformance.Track("pageLocation_Settings", true);
            try
            {
                InitializeComponent();

                NavigationPage.SetBackButtonTitle(this, Translator.Instance["Back"]);
                BindingContext = Pagemodel_Holder.Pagemodel_Location_Instance;
            }
            catch (Exception ex)
            {
                // A setup failure is reported and swallowed, so the page is still built, possibly
                // without a binding context, and the closing track call still runs.
                CoreWSM.debug.CoreExceptionHandler.SentryException(ex, true);
            }
            CoreWSM.debug.CorePerformance.Track("pageLocation_Settings", false);
        }
    }
}
