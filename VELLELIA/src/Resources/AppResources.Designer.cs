namespace VELLELIA.Resources {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>

    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die ".ResX"-Datei und führen dann ResGen
    // mit der /str-Option erneut aus oder erstellen Sie Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }

        /// <summary>
        ///   Gibt die vom Cache verwendete ResourceManager-Instanz dieser Klasse zurück.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VELLELIA.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Setzt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Add_New_Location {
            get {
                return ResourceManager.GetString("Add_New_Location", resourceCulture);
            }
        }
        
        internal static string App_Name {
            get {
                return ResourceManager.GetString("App_Name", resourceCulture);
            }
        }
        
        internal static string Day_Length {
            get {
                return ResourceManager.GetString("Day_Length", resourceCulture);
            }
        }
        
        internal static string Delete_All_Location_Entries {
            get {
                return ResourceManager.GetString("Delete_All_Location_Entries", resourceCulture);
            }
        }
        
        internal static string Delete_All_Location_Entries_Shure {
            get {
                return ResourceManager.GetString("Delete_All_Location_Entries_Shure", resourceCulture);
            }
        }
        
        internal static string Enter_Here_The_Address {
            get {
                return ResourceManager.GetString("Enter_Here_The_Address", resourceCulture);
            }
        }
        
        internal static string Error_Location_Longitude_Not_Numeric {
            get {
                return ResourceManager.GetString("Error_Location_Longitude_Not_Numeric", resourceCulture);
            }
        }
        
        internal static string Error_Location_Name_Empty {
            get {
                return ResourceManager.GetString("Error_Location_Name_Empty", resourceCulture);
            }
        }
        
        internal static string Latitude {
            get {
                return ResourceManager.GetString("Latitude", resourceCulture);
            }
        }
        
        internal static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        internal static string Location_Add_Now {
            get {
                return ResourceManager.GetString("Location_Add_Now", resourceCulture);
            }
        }
        
        internal static string Location_Entry_Delete {
            get {
                return ResourceManager.GetString("Location_Entry_Delete", resourceCulture);
            }
        }
        
        internal static string Location_Entry_Edit {
            get {
                return ResourceManager.GetString("Location_Entry_Edit", resourceCulture);
            }
        }
        
        internal static string Location_Entry_Sure_Text {
            get {
                return ResourceManager.GetString("Location_Entry_Sure_Text", resourceCulture);
            }
        }
        
        internal static string Location_List {
            get {
                return ResourceManager.GetString("Location_List", resourceCulture);
            }
        }
        
        internal static string Location_Notice {
            get {
                return ResourceManager.GetString("Location_Notice", resourceCulture);
            }
        }
        
        internal static string Location_Position {
            get {
                return ResourceManager.GetString("Location_Position", resourceCulture);
            }
        }
        
        internal static string Location_Settings {
            get {
                return ResourceManager.GetString("Location_Settings", resourceCulture);
            }
        }
        
        internal static string Location_To_Choose {
            get {
                return ResourceManager.GetString("Location_To_Choose", resourceCulture);
            }
        }
        
        internal static string Longitude {
            get {
                return ResourceManager.GetString("Longitude", resourceCulture);
            }
        }
        
        internal static string Moon {
            get {
                return ResourceManager.GetString("Moon", resourceCulture);
            }
        }
        
        internal static string Moon_Phase {
            get {
                return ResourceManager.GetString("Moon_Phase", resourceCulture);
            }
        }
        
        internal static string Moon_Phase_First_Quarter_Moon {
            get {
                return ResourceManager.GetString("Moon_Phase_First_Quarter_Moon", resourceCulture);
            }
        }
        
        internal static string Moon_Phase_Full_Moon {
            get {
                return ResourceManager.GetString("Moon_Phase_Full_Moon", resourceCulture);
            }
        }
        
        internal static string Moon_Phase_Last_Quarter_Moon {
            get {
                return ResourceManager.GetString("Moon_Phase_Last_Quarter_Moon", resourceCulture);
            }
        }
        
        internal static string Moon_Phase_New_Moon {
            get {
                return ResourceManager.GetString("Moon_Phase_New_Moon", resourceCulture);
            }
        }
        
        internal static string Moon_Phase_Second_Quarter_Moon {
            get {
                return ResourceManager.GetString("Moon_Phase_Second_Quarter_Moon", resourceCulture);
            }
        }
        
        internal static string Moon_Phase_Third_Quarter_Moon {
            get {
                return ResourceManager.GetString("Moon_Phase_Third_Quarter_Moon", resourceCulture);
            }
        }
        
        internal static string Moon_Phase_Waning_Moon {
            get {
                return ResourceManager.GetString("Moon_Phase_Waning_Moon", resourceCulture);
            }
        }
        
        internal static string Moon_Phase_Waxing_Crescent_Moon {
            get {
                return ResourceManager.GetString("Moon_Phase_Waxing_Crescent_Moon", resourceCulture);
            }
        }
        
        internal static string Moon_Up_And_Down {
            get {
                return ResourceManager.GetString("Moon_Up_And_Down", resourceCulture);
            }
        }
        
        internal static string Moonrise {
            get {
                return ResourceManager.GetString("Moonrise", resourceCulture);
            }
        }
        
        internal static string Moonset {
            get {
                return ResourceManager.GetString("Moonset", resourceCulture);
            }
        }
        
        internal static string No_Location {
            get {
                return ResourceManager.GetString("No_Location", resourceCulture);
            }
        }
        
        internal static string No_Location_Added {
            get {
                return ResourceManager.GetString("No_Location_Added", resourceCulture);
            }
        }
        
        internal static string Notification_Me_On_SunMoon {
            get {
                return ResourceManager.GetString("Notification_Me_On_SunMoon", resourceCulture);
            }
        }
        
        internal static string Phase {
            get {
                return ResourceManager.GetString("Phase", resourceCulture);
            }
        }
        
        internal static string Push_Notification_Location_GPS_SunMoon_Description {
            get {
                return ResourceManager.GetString("Push_Notification_Location_GPS_SunMoon_Description", resourceCulture);
            }
        }
        
        internal static string Sun {
            get {
                return ResourceManager.GetString("Sun", resourceCulture);
            }
        }
        
        internal static string Sun_Up_And_Down {
            get {
                return ResourceManager.GetString("Sun_Up_And_Down", resourceCulture);
            }
        }
        
        internal static string Sunrise {
            get {
                return ResourceManager.GetString("Sunrise", resourceCulture);
            }
        }
        
        internal static string Sunset {
            get {
                return ResourceManager.GetString("Sunset", resourceCulture);
            }
        }
        
        internal static string Timezone {
            get {
                return ResourceManager.GetString("Timezone", resourceCulture);
            }
        }
        
        internal static string Tomorrow {
            get {
                return ResourceManager.GetString("Tomorrow", resourceCulture);
            }
        }
        
        internal static string Use_Phone_Timezone {
            get {
                return ResourceManager.GetString("Use_Phone_Timezone", resourceCulture);
            }
        }
    }
}
