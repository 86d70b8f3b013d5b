// Stand-in for the maker's CoreWSM framework (not to be had here): its plain views, its colours,
// styles and sizes (static values the app sets and the XAML reads by name), the main page with
// its menu, and the language layer.
using System;
using System.Windows.Input;
using CoreWSM.helper;
using CoreWSM.interfaces;
using CoreWSM.viewmodel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CoreWSM.helper
{
    /// <summary>A label showing an icon by its name, e.g. "fas-cog".</summary>
    public class IconLabel : Label { }

    public class IconImage : Image
    {
        public string Icon { get; set; }
        public Color IconColor { get; set; }
    }

    public class ButtonWithBusyIndicator : Button
    {
        public static readonly BindableProperty ButtonCommandProperty = BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(ButtonWithBusyIndicator),
            propertyChanged: (bindable, old_value, new_value) => ((Button)bindable).Command = (ICommand)new_value);

        public ICommand ButtonCommand
        {
            get => (ICommand)GetValue(ButtonCommandProperty);
            set => SetValue(ButtonCommandProperty, value);
        }
    }

    /// <summary>A layer over the page: opened and closed through CoreViewmodel.CoreLayerNavigation_Instance.</summary>
    public class LayerPage : ContentPage
    {
        public View ContentToPrepare
        {
            get => Content;
            set => Content = value;
        }

        public LayoutOptions VerticalPosition { get; set; }
        public LayoutOptions HorizontalPosition { get; set; }
        public bool CloseWhenBackgroundIsClicked { get; set; }
    }
}

namespace CoreWSM.render
{
    [ContentProperty(nameof(Property_Name))]
    public class CoreColor : IMarkupExtension<Color>
    {
        public static Color AppHighlight = Color.FromHex("#1e88e5");
        public static Color AppUserBackground1 = Color.FromHex("#1e88e5");
        public static Color AppUserBackground2 = Color.FromHex("#90caf9");
        public static Color HeaderBackgroundColor = Color.FromHex("#1e88e5");
        public static Color ButtonBackgroundColor = Color.FromHex("#777978");
        public static Color EntryBackground = Color.FromHex("#EBECF0");
        public static Color AppFrameBorderColor = Color.FromHex("#1e88e5");
        public static Color AppBackground = Color.FromHex("#f2f2f2");
        public static Color AppBackgroundLight = Color.FromHex("#ffffff");
        public static Color TextColor = Color.FromHex("#333333");
        public static Color EntryTextColor = Color.FromHex("#333333");
        public static Color MenuTextColor = Color.FromHex("#333333");

        public string Property_Name { get; set; }

        public Color ProvideValue(IServiceProvider serviceProvider) => (Color)typeof(CoreColor).GetField(Property_Name).GetValue(null);
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Property_Name))]
    public class CoreStyle : IMarkupExtension<Style>
    {
        public static Style Label_Style = new Style(typeof(Label));
        public static Style Form_Label_Title = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold } } };
        public static Style Form_Label_Before_Entry = new Style(typeof(Label));
        public static Style Frame_Element = new Style(typeof(Frame)) { Setters = { new Setter { Property = Frame.HasShadowProperty, Value = false } } };
        public static Style Button_Frame = new Style(typeof(Frame)) { Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#777978") } } };
        public static Style List_Element = new Style(typeof(VisualElement));

        public string Property_Name { get; set; }

        public Style ProvideValue(IServiceProvider serviceProvider) => (Style)typeof(CoreStyle).GetField(Property_Name).GetValue(null);
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Property_Name))]
    public class CoreFont : IMarkupExtension<double>
    {
        public static double BaseFontSize15 = 15;
        public static double BaseFontSize17 = 17;
        public static double BaseFontSize18 = 18;
        public static double BaseFontSize19 = 19;
        public static double BaseFontSize21 = 21;

        public string Property_Name { get; set; }

        public double ProvideValue(IServiceProvider serviceProvider) => (double)typeof(CoreFont).GetField(Property_Name).GetValue(null);
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    /// <summary>A size for the device's idiom; a phone takes the number as it is.</summary>
    [ContentProperty(nameof(Number))]
    public class CoreDoubleIdiom : IMarkupExtension<double>
    {
        public double Number { get; set; }

        public double ProvideValue(IServiceProvider serviceProvider) => Device.Idiom == TargetIdiom.Tablet ? Number * 1.5 : Number;
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}

namespace CoreWSM.page
{
    /// <summary>The main page: the flyout lists the menu, the detail is a navigation page around the given page.</summary>
    public class indexDefault : FlyoutPage
    {
        readonly StackLayout menu = new StackLayout { Padding = 10 };

        public indexDefault(Page main)
        {
            CoreMenu.Menu_Page_List.Clear();
            Flyout = new ContentPage { Title = Translator.Instance["Menu"], Content = new ScrollView { Content = menu } };
            Detail = new NavigationPage(main);
            CoreViewmodel.CoreMenu_Instance.PropertyChanged += (s, e) => Show_Menu();
            Show_Menu();
        }

        void Show_Menu()
        {
            menu.Children.Clear();
            foreach (Menu_List group in CoreViewmodel.CoreMenu_Instance.MenuList)
            {
                menu.Children.Add(new BoxView { HeightRequest = 1, Color = Color.LightGray });
                foreach (Menu_Item item in group)
                {
                    var label = new Label { Text = item.Title, TextColor = string.IsNullOrEmpty(item.Text_Color) ? render.CoreColor.MenuTextColor : Color.FromHex(item.Text_Color) };
                    string id = item.Id;
                    label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => CoreMenu.Navigate_To(id)) });
                    menu.Children.Add(label);
                }
            }
        }
    }
}

namespace CoreWSM.layer
{
    /// <summary>Lists the languages; a tap switches the app's language and rebuilds the main page and the menu.</summary>
    public class layerLanguage_Change : LayerPage
    {
        public layerLanguage_Change()
        {
            var list = new StackLayout { Padding = 20 };
            foreach (var language in new[] { new[] { "en", "English" }, new[] { "de", "Deutsch" } })
            {
                var label = new Label { Text = language[1], FontSize = 18 };
                label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Choose(language[0], language[1])) });
                list.Children.Add(label);
            }
            ContentToPrepare = list;
        }

        void Choose(string code, string name)
        {
            IPage_Manager page_manager = DependencyService.Get<IPage_Manager>();
            CoreRun.Save("Language_Selected_Selected", name);
            CoreRun.Save(nameof(CoreUser.Language_Selected), code);
            // Before the pages are built anew, the project refreshes its lists in the new language.
            page_manager.Lang_Changed_Before();
            CoreViewmodel.CoreLayerNavigation_Instance.Close(this);
            page_manager.Check_Flyout_Default_Page(true);
            page_manager.Create_Menu();
        }
    }
}
