using System;
using VELLELIA.ic_pagemodel;
using VELLELIA.ic_viewmodel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CoreWSM.debug;

namespace VELLELIA.ic_layer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class layerLocation_Change : CoreWSM.helper.LayerPage
    {
        public layerLocation_Change()
        {
            CoreLog.debug("layerLocation_Change start", false);
            try
            {
                InitializeComponent();

                // Rows are built from the global collection, so changes to it show up while the
                // layer is open.
                BindableLayout.SetItemsSource(Location_List, Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC);
            }
            catch (Exception ex)
            {
                CoreWSM.debug.CoreExceptionHandler.SentryException(ex, true);
            }
        }

        private async void Location_Tapped(System.Object sender, System.EventArgs e)
        {
            ic_viewmodel.viewmodelLocation_List_Row item = ((Frame)sender).BindingContext as ic_viewmodel.viewmodelLocation_List_Row;

            // Taps whose frame is not bound to a location row are ignored and the layer stays
            // open.
            if (item == null)
            {
                return;
            }

            // Read before Location_Now is replaced, so the working date already chosen carries
            // over to the newly picked location.
            var tempWorkTime = Pagemodel_Holder.Pagemodel_Global_Instance.Location_Now.Location_Datetime_Work;

            // This writes onto the row object itself, which is shared with Location_List_OC, so
            // the list entry keeps this date too. It is written before the row is shown, so the
            // shown texts are those of the working date.
            item.Location_Datetime_Work = tempWorkTime ;
            Pagemodel_Holder.Pagemodel_Global_Instance.Location_Now = item;

            CoreWSM.CoreViewmodel.CoreLayerNavigation_Instance.Close(this);
        }

        private void OnTapped(System.Object sender, System.EventArgs e)
        {
            CoreWSM.CoreViewmodel.CoreLayerNavigation_Instance.Close(this);
        }


    }
}
