using System;
using SQLite;

namespace VELLELIA.ic_db
{
    /// <summary>
    /// Table location_list: the saved places. Rows are never removed by the app itself; status
    /// Delete and a MinValue last sync time mark them for the next server sync.
    /// </summary>
    [Table("location_list")]
    public class table_location_list
    {
        [PrimaryKey, AutoIncrement]
        public int Location_ID { get; set; }

        public string Location_Name { get; set; } = "";

        public double Location_Latitude { get; set; }

        public double Location_Longitude { get; set; }

        public string Location_Notice { get; set; } = "";

        public DateTime Location_Insert_DateTime { get; set; }

        public DateTime Location_Last_Update_DateTime { get; set; }

        /// <summary>
        /// Active or Delete; older apps sent none.
        /// </summary>
        public string Location_Status_For_Server { get; set; } = "";

        public string Location_Hash_For_Server { get; set; } = "";

        public DateTime Location_Last_Server_Sync_DateTime { get; set; }
    }
}
