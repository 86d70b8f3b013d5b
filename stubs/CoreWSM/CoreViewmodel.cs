// Stand-in for the maker's CoreWSM framework (not to be had here): the shared view models, the
// detail navigation of the main page and the layers, which open as modal pages.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CoreWSM.helper;
using CoreWSM.viewmodel;
using Xamarin.Forms;

namespace CoreWSM
{
    public static class CoreViewmodel
    {
        public static CoreRun_Property CoreRun_Property_Instance { get; } = new CoreRun_Property();
        public static CoreMenu_Viewmodel CoreMenu_Instance { get; } = new CoreMenu_Viewmodel();
        public static CoreNavigation CoreNavigation_Instance { get; } = new CoreNavigation();
        public static CoreLayerNavigation CoreLayerNavigation_Instance { get; } = new CoreLayerNavigation();
    }
}

namespace CoreWSM.viewmodel
{
    /// <summary>Raises the name of each setting that is saved.</summary>
    public class CoreRun_Property : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void Raise(string key) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(key));
    }

    public class CoreMenu_Viewmodel : INotifyPropertyChanged
    {
        List<Menu_List> menuList = new List<Menu_List>();
        public event PropertyChangedEventHandler PropertyChanged;

        public List<Menu_List> MenuList
        {
            get => menuList;
            set { menuList = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MenuList))); }
        }
    }

    public class CoreNavigation
    {
        /// <summary>The detail navigation of the main page (the flyout's detail), else the main page's own.</summary>
        public static INavigation Detail
        {
            get
            {
                Page main = Application.Current?.MainPage;
                return (main as FlyoutPage)?.Detail.Navigation ?? main?.Navigation;
            }
        }

        public void Remove_Last() => Detail?.PopAsync();
    }

    public class CoreLayerNavigation
    {
        public void Open(LayerPage layer) => Application.Current.MainPage.Navigation.PushModalAsync(layer, false);

        public void Close(LayerPage layer)
        {
            INavigation navigation = Application.Current.MainPage.Navigation;
            if (navigation.ModalStack.LastOrDefault() == layer) navigation.PopModalAsync(false);
        }
    }

    public class viewmodelKV
    {
        public string Key { get; set; }
        public string Value { get; set; }

        /// <summary>A key-value entry is the same entry as another with its key.</summary>
        public override bool Equals(object obj) => obj is viewmodelKV other && other.Key == Key;
        public override int GetHashCode() => Key?.GetHashCode() ?? 0;
    }

    public class Menu_Item
    {
        public string Id { get; set; }
        public string Icon { get; set; }
        public string Title { get; set; }
        public string Text_Color { get; set; }
    }

    public class Menu_List : List<Menu_Item>
    {
        public string Heading { get; set; }
    }

    public class viewmodelCoreNotification_Interval
    {
        public string Interval_In { get; set; }
        public System.DateTime Interval_Start_DateTime { get; set; }
        public System.DateTime Interval_End_DateTime { get; set; }
    }

    public class NotificationWSM
    {
        public string Channel_ID { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public bool Vibrate { get; set; }
        public System.DateTime Notify_DateTime_Local { get; set; }
        public string Notification_Type { get; set; }
        public string Notification_Interval { get; set; }
    }
}
