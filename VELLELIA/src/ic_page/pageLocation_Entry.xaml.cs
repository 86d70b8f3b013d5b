using System;
using CoreWSM.debug;
using CoreWSM.helper;
using VELLELIA.ic_pagemodel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELLELIA.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageLocation_Entry : ContentPage
    {
        /// <summary>
        /// The form to add or edit a place; it binds to the shared entry page model, which the
        /// callers set to add or edit mode.
        /// </summary>
        public pageLocation_Entry()
        {
            CorePerformance.Track("pageLocation_Entry", true);
            try
            {
                InitializeComponent();

                NavigationPage.SetBackButtonTitle(this, Translator.Instance["Back"]);
                BindingContext = Pagemodel_Holder.Pagemodel_Location_Entry_Instance;
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }
            CorePerformance.Track("pageLocation_Entry", false);
        }
    }
}
