// Stand-in for the AiForms.SettingsView package (not served by the registry here): a settings
// list of sections holding cells, as the pages' XAML writes them. The cells take the page's
// binding context; the renderer stand-in (stubs/AndroidHost) shows and taps them.
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace AiForms.Renderers
{
    [ContentProperty(nameof(Sections))]
    public class SettingsView : View
    {
        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(SettingsView), false);

        public SettingsView()
        {
            Sections.CollectionChanged += (s, e) => { foreach (Section section in Sections) SetInheritedBindingContext(section, BindingContext); };
        }

        public bool HasUnevenRows
        {
            get => (bool)GetValue(HasUnevenRowsProperty);
            set => SetValue(HasUnevenRowsProperty, value);
        }

        public ObservableCollection<Section> Sections { get; } = new ObservableCollection<Section>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (Section section in Sections) SetInheritedBindingContext(section, BindingContext);
        }
    }

    [ContentProperty(nameof(Cells))]
    public class Section : Element
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Section), "");
        public static readonly BindableProperty FooterTextProperty = BindableProperty.Create(nameof(FooterText), typeof(string), typeof(Section), "");

        public Section()
        {
            Cells.CollectionChanged += (s, e) => { foreach (CellBase cell in Cells) SetInheritedBindingContext(cell, BindingContext); };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string FooterText
        {
            get => (string)GetValue(FooterTextProperty);
            set => SetValue(FooterTextProperty, value);
        }

        public ObservableCollection<CellBase> Cells { get; } = new ObservableCollection<CellBase>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (CellBase cell in Cells) SetInheritedBindingContext(cell, BindingContext);
        }
    }

    public class CellBase : Element
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CellBase), "");
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(CellBase), "");
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(CellBase), true);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }
    }

    public class ButtonCell : CellBase
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ButtonCell));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ButtonCell));
        public static readonly BindableProperty TitleAlignmentProperty = BindableProperty.Create(nameof(TitleAlignment), typeof(TextAlignment), typeof(ButtonCell), TextAlignment.Center);
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(ImageSource), typeof(ButtonCell));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public TextAlignment TitleAlignment
        {
            get => (TextAlignment)GetValue(TitleAlignmentProperty);
            set => SetValue(TitleAlignmentProperty, value);
        }

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource IconSource
        {
            get => (ImageSource)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }
    }

    public class CommandCell : CellBase
    {
        public static readonly BindableProperty ValueTextProperty = BindableProperty.Create(nameof(ValueText), typeof(string), typeof(CommandCell), "");
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CommandCell));

        public string ValueText
        {
            get => (string)GetValue(ValueTextProperty);
            set => SetValue(ValueTextProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }

    public class SwitchCell : CellBase
    {
        public static readonly BindableProperty OnProperty = BindableProperty.Create(nameof(On), typeof(bool), typeof(SwitchCell), false, BindingMode.TwoWay);

        public bool On
        {
            get => (bool)GetValue(OnProperty);
            set => SetValue(OnProperty, value);
        }
    }

    public class TimePickerCell : CellBase
    {
        public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(System.TimeSpan), typeof(TimePickerCell), System.TimeSpan.Zero, BindingMode.TwoWay);

        public System.TimeSpan Time
        {
            get => (System.TimeSpan)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }
    }
}

namespace AiForms.Renderers.Droid
{
    public static class SettingsViewInit
    {
        /// <summary>
        /// Empty in this stub, whereas the package's call does the Android setup for the
        /// SettingsView renderers.
        /// </summary>
        public static void Init() { }
    }
}
