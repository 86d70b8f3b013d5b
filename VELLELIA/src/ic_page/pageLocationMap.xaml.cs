/*
 * Constructs a page that inflates its XAML, gives it a translated back-button title and binds it
 * to the location page model, timing the whole setup.
 */
using Xamarin.Forms;
using System;
using Xamarin.Forms.Xaml;
using VELLELIA.ic_pagemodel;
using CoreWSM.debug;
using CoreWSM.helper;
using CoreWSM.render;

namespace VELLELIA.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageLocationMap : ContentPage  
    {
        public pageLocationMap()
        {
            // Timing is opened here and closed after the try block, which still runs when setup
            // throws.
            CorePerformance.Track("pageLocationMap", true);
            try
            {
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, Translator.Instance["Back"]);
                // Shares the location page model instance, which the XAML bindings resolve against.
                BindingContext = VELLELIA.ic_pagemodel.Pagemodel_Holder.Pagemodel_Location_Instance;
            }
            catch (Exception ex)
            {
                // Setup errors are reported instead of rethrown, so the page is still created,
                // possibly without a binding context.
                CoreExceptionHandler.SentryException(ex, true);
            }
            CorePerformance.Track("pageLocationMap", false);
        }
    }
}
