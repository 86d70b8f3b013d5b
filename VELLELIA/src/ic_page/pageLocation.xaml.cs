/*
 * Lists locations. The constructor binds the page to the location page model from
 * Pagemodel_Holder, the toolbar button runs that model's add command, and tapping a row loads it
 * into the entry page model and then opens the entry menu.
 */
using CoreWSM.debug;
using CoreWSM.helper;
using VELLELIA.ic_pagemodel;
using VELLELIA.ic_viewmodel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELLELIA.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageLocation : ContentPage
    {
        public pageLocation()
        {
            // Tracking starts before the try and stops after it, so a constructor that fails is
            // still timed; its exception is reported, not rethrown.
            CorePerformance.Track("pageLocation", true);
            #region Exception Handler
            try
            {
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, Translator.Instance["Back"]);
                BindingContext = Pagemodel_Holder.Pagemodel_Location_Instance;
            }
            catch (Exception exception)
            {
                CoreExceptionHandler.SentryException(exception, true);
            }
            #endregion
            CorePerformance.Track("pageLocation", false);
        }

        #region Element Tapped

        void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            Pagemodel_Holder.Pagemodel_Location_Instance.Location_Entry_Add_Command.Execute(null);
        }

        void Location_Tapped(object sender, EventArgs e)
        {
            CoreLog.debugJSON("pageLocation Location_Tapped", e, false);
            #region Exception Handler
            try
            {
                // A non-Frame sender throws here and is reported below; a Frame bound to something
                // else is ignored.
                viewmodelLocation_List_Row viewmodel = ((Frame)sender).BindingContext as viewmodelLocation_List_Row;
                if (viewmodel == null)
                    return;
                // The entry model is loaded before navigating, so the entry page opens on the
                // tapped row.
                Pagemodel_Holder.Pagemodel_Location_Entry_Instance.Location_Entry_Edit_Show(viewmodel);
                CoreWSM.CoreMenu.Navigate_To("menu_location_entry", false);
            }
            catch (Exception exception)
            {
                CoreExceptionHandler.SentryException(exception, true);
            }
            #endregion
        }

        #endregion
    }
}
