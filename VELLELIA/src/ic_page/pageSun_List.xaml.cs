using System;
using System.Linq;
using CoreWSM;
using CoreWSM.debug;
using CoreWSM.helper;
using CoreWSM.render;
using VELLELIA.ic_pagemodel;
using VELLELIA.ic_viewmodel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace VELLELIA.ic_page 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageSun_List : ContentPage
    {
        public pageSun_List()
        {
            CorePerformance.Track("pageSun_List", true);

            try
            {
                InitializeComponent();

                // Logging -------------------------------------------------->>
                CoreRun.Call_Stats("New_Open_Sunlist");
                // <<-------------------------------------------------- Logging

                // Assign Bindings
                BindingContext = 
                    Pagemodel_Holder.Pagemodel_SunMoon_List_Instance;

            }
            catch (Exception error) { CoreExceptionHandler.SentryException(error); }

            // Kept outside the try so tracking is closed even when setup throws.
            CorePerformance.Track("pageSun_List", false);
        }

        /// <summary>
        /// Handles the Tapped event of the Location control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Location_Tapped(object sender, EventArgs e)
        {
            CoreLog.debugJSON("pageSun_List Location_Tapped", e);

            try
            {
                // Taps on anything but a location row are ignored; a sender that is not a Frame
                // throws and is reported below.
                if (!(((Frame)sender).BindingContext is 
                    viewmodelLocation_List_Row _entry)) 
                    return;

                // The entry is handed over before navigating.
                Pagemodel_Holder.Pagemodel_Location_Entry_Instance
                    .Location_Entry_Edit_Show(_entry);

                CoreMenu.Navigate_To("menu_location_entry");

            }
            catch (Exception error) { CoreExceptionHandler.SentryException(error); }

        }

        /// <summary>
        /// Handles the BindingContextChanged event of the ListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ListView_BindingContextChanged(object sender, EventArgs e)
        {
            // The ListView inherits the page's BindingContext, so this runs when the constructor
            // assigns it. Rows are read from the shared page model, not from sender.
            viewmodelSunMoon_List_Row today_row =
                Pagemodel_Holder.Pagemodel_SunMoon_List_Instance
                    .SunMoon_List_OC
                    .FirstOrDefault(t =>
                        t.SunMoon_Datetime_Is_Today);

            // When no row is marked today, as for another year, the list is not scrolled.
            if (today_row != null)
                ((ListView)sender).ScrollTo(
                    today_row,
                    ScrollToPosition.Center,
                    false);
        }
    }
}
