// Stand-in for the Forms9Patch package (not served by the registry here): its Label is a
// Xamarin.Forms Label with the line limit and auto-fit mode the pages set.
namespace Forms9Patch
{
    public enum AutoFit { None, Width, Lines }

    public class Label : Xamarin.Forms.Label
    {
        public static readonly Xamarin.Forms.BindableProperty LinesProperty =
            Xamarin.Forms.BindableProperty.Create(nameof(Lines), typeof(int), typeof(Label), 0);

        public static readonly Xamarin.Forms.BindableProperty AutoFitProperty =
            Xamarin.Forms.BindableProperty.Create(nameof(AutoFit), typeof(AutoFit), typeof(Label), AutoFit.None);

        public int Lines
        {
            get => (int)GetValue(LinesProperty);
            set => SetValue(LinesProperty, value);
        }

        public AutoFit AutoFit
        {
            get => (AutoFit)GetValue(AutoFitProperty);
            set => SetValue(AutoFitProperty, value);
        }
    }
}

namespace Forms9Patch.Droid
{
    public static class Settings
    {
        public static void Initialize(Android.App.Activity activity) { }
    }
}
