// Stand-in for the maker's CoreWSM framework (not to be had here): the app database, an SQLite
// file in the app data folder (sqlite-net), with the tables the project registered.
using System;
using System.Collections.Generic;
using System.IO;
using CoreWSM.interfaces;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CoreWSM
{
    public static class CoreDB
    {
        static SQLiteConnection connection;
        static readonly List<Type> Tables = new List<Type>();

        public static void Register_Table(Type table)
        {
            lock (Tables) if (!Tables.Contains(table)) Tables.Add(table);
        }

        public static void Initialize()
        {
            string path = Path.Combine(FileSystem.AppDataDirectory, "app.db3");
            bool is_new = !File.Exists(path);
            connection = new SQLiteConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex);

            IDB_Manager manager = DependencyService.Get<IDB_Manager>();
            manager.Migrate_DB_Check_Before_Renew();
            lock (Tables) foreach (Type table in Tables) connection.CreateTable(table);
            manager.Migrate_DB_Check_After_Renew();
            if (is_new) manager.Fill_Empty_DB_By_User();
            manager.DB_Is_Startet();
        }

        public static List<T> Query<T>(string sql, params object[] args) where T : new() => connection.Query<T>(sql, args);

        public static int Execute(string sql, params object[] args) => connection.Execute(sql, args);

        public static int Insert(object row) => connection.Insert(row);

        public static int Update(object row) => connection.Update(row);

        public static int InsertOrReplace(object row) => connection.InsertOrReplace(row);
    }
}
