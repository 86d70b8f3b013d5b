/*
 * Builds the general settings page. It loads the XAML, takes the back-button caption from the
 * translator, lets the language row open the language-change layer, and binds the page to the
 * shared project storage instance. Setup exceptions are reported to the handler instead of being
 * thrown.
 */
using Xamarin.Forms.Xaml;

namespace VELLELIA.ic_page
{
    using System;
    using Xamarin.Forms;
    using CoreWSM.debug;
    using CoreWSM.helper;
    using CoreWSM.layer;
    using VELLELIA.ic_appsys;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageSettingsGeneral : ContentPage
    {

        public pageSettingsGeneral()
        {
            CoreLog.debug("pageSettingsGeneral start", false);
            try
            {
                // Must run first, because it creates the named XAML elements such as
                // Language_Change.
                this.InitializeComponent();

                NavigationPage.SetBackButtonTitle(this, Translator.Instance["Back"]);

                // The command ignores its string parameter, and each tap opens a fresh
                // layerLanguage_Change.
                this.Language_Change.Command = new Command<string>(async (parameter) => {
                    CoreWSM.CoreViewmodel.CoreLayerNavigation_Instance.Open(new layerLanguage_Change());
                });


                this.BindingContext = ProjectViewmodel.CoreRun_Storage_Project_Instance;
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }
        }

    }
}
