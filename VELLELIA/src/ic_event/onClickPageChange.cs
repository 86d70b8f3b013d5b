using System.Windows.Input;
using CoreWSM;
using Xamarin.Forms;

namespace VELLELIA.ic_event
{
    /// <summary>
    /// Binding context of the settings page: each cell opens the page its parameter names.
    /// </summary>
    public class onClickPageChange
    {
        public ICommand OnClickPageChange
        {
            get
            {
                return new Command<string>((Page_Navigation_Name) =>
                {
                    CoreMenu.Navigate_To(Page_Navigation_Name);
                });
            }
        }
    }
}
