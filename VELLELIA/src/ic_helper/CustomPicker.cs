using Xamarin.Forms;

namespace VELLELIA.ic_helper
{
    /// <summary>
    /// The picker of the settings forms.
    /// </summary>
    public class CustomPicker : Picker
    {
    }
}
