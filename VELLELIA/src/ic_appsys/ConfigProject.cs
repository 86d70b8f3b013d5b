using System.Collections.Generic;
using CoreWSM.helper;
using CoreWSM.viewmodel;

namespace VELLELIA.ic_appsys
{
    /// <summary>
    /// The choices of the location list's sort settings. Built on each read, so the texts follow
    /// the selected language; entries compare by key.
    /// </summary>
    public static class ConfigProject
    {
        public static List<viewmodelKV> Location_Sort_List
        {
            get
            {
                return new List<viewmodelKV>
                {
                    new viewmodelKV { Key = "Location_Name", Value = Translator.Instance["Name"] },
                    new viewmodelKV { Key = "Location_Insert_DateTime", Value = Translator.Instance["Date_Added"] }
                };
            }
        }

        public static List<viewmodelKV> Location_Sorting_List
        {
            get
            {
                return new List<viewmodelKV>
                {
                    new viewmodelKV { Key = "ASC", Value = Translator.Instance["Ascending"] },
                    new viewmodelKV { Key = "DESC", Value = Translator.Instance["Descending"] }
                };
            }
        }
    }
}
