/*
 * Shows the sun and moon list page: the constructor loads the XAML and binds it to the holder's
 * shared page model, and when the list's binding context changes it scrolls today's row to the
 * center.
 */
using System;
using System.Linq;
using VELLELIA.ic_viewmodel;
using VELLELIA.ic_service;
using CoreWSM;
using CoreWSM.debug;
using VELLELIA.ic_pagemodel;

using CoreWSM.helper;
using CoreWSM.render;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;


namespace VELLELIA.ic_page
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class pageMoon_List : ContentPage
   {
      public pageMoon_List()
      {
         // Timing starts here and stops after the catch, so a failed setup is still measured.
         CorePerformance.Track(this.GetType().Name, true);

         try
         {
            this.InitializeComponent();

            //track calls 
            CoreRun.Call_Stats("New_Open_Moonlist");

            // Binds to the holder's instance instead of creating a new model.
            this.BindingContext = Pagemodel_Holder.Pagemodel_SunMoon_List_Instance;
         }
         catch (Exception ex)
         {
            CoreExceptionHandler.SentryException(ex, true);
         }

         CorePerformance.Track(this.GetType().Name, false);
      }

      private void ListView_BindingContextChanged(object sender, EventArgs e)
      {
         // Takes the first row flagged as today; if none is flagged, the list does not scroll.
         var today_row = Pagemodel_Holder.Pagemodel_SunMoon_List_Instance.SunMoon_List_OC.FirstOrDefault(t => t.SunMoon_Datetime_Is_Today == true);
         if (today_row != null)
         {
            (sender as ListView).ScrollTo(today_row, ScrollToPosition.Center, false);
         }
      }
   }

}
