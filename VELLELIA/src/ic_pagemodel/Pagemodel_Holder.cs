/*
 * Keeps one lazily created instance of each page model behind a single lock. Reset_All disposes
 * the four page models and clears their fields, so the next getter call builds a new one. The
 * global model is not reset.
 */
using CoreWSM.debug;

namespace VELLELIA.ic_pagemodel
{
    /// <summary>
    /// Holds one instance of each page model, made on first use. The global model lives as long
    /// as the app; Reset_All drops the page models, so the next page builds new ones.
    /// </summary>
    public static class Pagemodel_Holder
    {
        /// <summary>
        /// One lock guards every getter and Reset_All. Two threads cannot build two instances of
        /// the same model, and a getter cannot run in the middle of a reset.
        /// </summary>
        private static readonly object Holder_Lock = new object();

        private static Pagemodel_Global pagemodel_Global_Instance;
        private static Pagemodel_Main pagemodel_Main_Instance;
        private static Pagemodel_SunMoon_List pagemodel_SunMoon_List_Instance;
        private static Pagemodel_Location pagemodel_Location_Instance;
        private static Pagemodel_Location_Entry pagemodel_Location_Entry_Instance;

        public static Pagemodel_Global Pagemodel_Global_Instance
        {
            // The ?? assigns and returns a new instance only while the field is null. After that,
            // every call returns the same object until the app ends.
            get { lock (Holder_Lock) { return pagemodel_Global_Instance ?? (pagemodel_Global_Instance = new Pagemodel_Global()); } }
        }

        public static Pagemodel_Main Pagemodel_Main_Instance
        {
            get { lock (Holder_Lock) { return pagemodel_Main_Instance ?? (pagemodel_Main_Instance = new Pagemodel_Main()); } }
        }

        public static Pagemodel_SunMoon_List Pagemodel_SunMoon_List_Instance
        {
            get { lock (Holder_Lock) { return pagemodel_SunMoon_List_Instance ?? (pagemodel_SunMoon_List_Instance = new Pagemodel_SunMoon_List()); } }
        }

        public static Pagemodel_Location Pagemodel_Location_Instance
        {
            get { lock (Holder_Lock) { return pagemodel_Location_Instance ?? (pagemodel_Location_Instance = new Pagemodel_Location()); } }
        }

        public static Pagemodel_Location_Entry Pagemodel_Location_Entry_Instance
        {
            get { lock (Holder_Lock) { return pagemodel_Location_Entry_Instance ?? (pagemodel_Location_Entry_Instance = new Pagemodel_Location_Entry()); } }
        }

        public static void Reset_All()
        {
            CoreLog.debug("Pagemodel_Holder Reset_All");

            lock (Holder_Lock)
            {
                // Callers that took a reference before the reset still hold the disposed object.
                // Only new getter calls receive new instances.
                pagemodel_Main_Instance?.Dispose();
                pagemodel_SunMoon_List_Instance?.Dispose();
                pagemodel_Location_Instance?.Dispose();
                pagemodel_Location_Entry_Instance?.Dispose();

                // Clearing the fields makes the getters build new instances. Without it they would
                // keep returning the objects that were just disposed.
                pagemodel_Main_Instance = null;
                pagemodel_SunMoon_List_Instance = null;
                pagemodel_Location_Instance = null;
                pagemodel_Location_Entry_Instance = null;
            }
        }
    }
}
