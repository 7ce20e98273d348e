/*
 * Keeps one SQLite file behind a singleton: construction creates every model table in a
 * transaction over a short-lived synchronous connection, then opens the async connection the CRUD
 * methods share. Wipe methods drop tables through that connection and rerun the setup so later
 * queries meet empty tables.
 */
using System;
using System.Threading.Tasks;
using SQLite;
using BrireDor.Models;
using Xamarin.Forms;

namespace BrireDor.Storage
{
    /// <summary>
    /// This Database Context is Platform Agnostic. Not recommended to access upon creation in the iOS/Android Side.
    ///
    /// You should use this context for all CRUD operations related to the local database.
    /// </summary>
    sealed class Database
    {
        /// <summary>
        /// Built in the static initializer, so path lookup and table setup run once per process; a
        /// failure there surfaces as a type initialization error on first access.
        /// </summary>
        static Database _instance = new Database();
        public SQLiteAsyncConnection DbConnection;

        /// <summary>
        /// Singleton SQlite Database Context
        /// </summary>
        Database()
        {
            // Tables exist before the async connection opens, so the first query through
            // DbConnection finds the schema in place.
            var path = GetDbPath();
            SetupDatabaseStructure(path);
            DbConnection = new SQLiteAsyncConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
        }

        /// <summary>
        /// Get the Database File path of the app's Database
        /// </summary>
        /// <returns></returns>
        string GetDbPath()
        {
            var fileHelper = DependencyService.Get<IFileHelper>();
            return fileHelper.GetLocalFilePath("BrireDor.db3");
        }

        /// <summary>
        /// Get the Instance for Database
        /// </summary>
        /// <returns></returns>
        internal static Database Instance()
        {
            return _instance;
        }

        /// <summary>
        /// Internal Usuage Function. Cannot be overruled by any context.
        /// </summary>
        /// <param name="dbPath"></param>
        void SetupDatabaseStructure(string dbPath)
        {
            using (var dbConn = new SQLiteConnection(dbPath))
            {
                if (dbConn != null)
                {
                    // CreateTable keeps an existing table and its rows, so rerunning this setup
                    // after drops only restores the tables that are missing.
                    dbConn.RunInTransaction(() =>
                    {
                       dbConn.CreateTable<Profile>();
                       dbConn.CreateTable<Contact>();
                       dbConn.CreateTable<Compliment>();
                       dbConn.CreateTable<Request>();
                       dbConn.CreateTable<Feedback>();
                       dbConn.CreateTable<Questionnaire>();
                       dbConn.CreateTable<Group>();
                       dbConn.CreateTable<Message>();
                       dbConn.CreateTable<NotificationToken>();
                       dbConn.CreateTable<PortfolioItem>();
                    });
                }
            }
        }

        public async Task DeleteAllDataAsync()
        {
            // Eight of the ten setup tables are dropped; NotificationToken and PortfolioItem keep
            // their rows.
            await DbConnection.RunInTransactionAsync(conn =>
            {
               conn.DropTable<Feedback>();
               conn.DropTable<Request>();
               conn.DropTable<Group>();
               conn.DropTable<Questionnaire>();
               conn.DropTable<Compliment>();
               conn.DropTable<Profile>();
               conn.DropTable<Contact>();
               conn.DropTable<Message>();
            });
            // recreate database structure
            SetupDatabaseStructure(GetDbPath());
        }

        public async Task DeleteAllPortfolioAsync()
        {
            // Drops only PortfolioItem; the setup that follows recreates it empty.
            await DbConnection.RunInTransactionAsync(conn =>
            {
                conn.DropTable<PortfolioItem>();
            });
            // recreate database structure
            SetupDatabaseStructure(GetDbPath());
        }

        /// <summary>
        /// CRUD operations
        /// </summary>
        /// <typeparam name="ModelBase"></typeparam>
        /// <returns></returns>
        // Read
        public AsyncTableQuery<ModelBase> GetData<ModelBase>() where ModelBase : new()
        {
            // ModelBase here is a type parameter shadowing the model class of that name, so any
            // type with a parameterless constructor fits; the query runs only when materialized,
            // e.g. by ToListAsync.
            return DbConnection.Table<ModelBase>();
        }

        /// <summary>
        /// Dropping and recreating empties the table with its current schema; true is returned once
        /// both steps complete, otherwise the exception propagates.
        /// </summary>
        public async Task<bool> Truncate<ModelBase>() where ModelBase : new()
        {
            await DbConnection.DropTableAsync<ModelBase>();
            await DbConnection.CreateTableAsync<ModelBase>();
            return true;
        }

        // Based on Id
        public Task<ModelBase> FindByPkAsync<ModelBase>(object pk) where ModelBase : new()
        {
            return DbConnection.FindAsync<ModelBase>(pk: pk);
        }

        public ModelBase FindByPk<ModelBase>(object pk) where ModelBase : new()
        {
            var item = new ModelBase();
            // A separate synchronous connection, disposed at method end, so this lookup bypasses
            // DbConnection.
            using var dbConn = new SQLiteConnection(GetDbPath());
            if (dbConn != null)
            {
                // The fresh instance is overwritten by Find's result, which is null when no row
                // matches pk.
                item = dbConn.Find<ModelBase>(pk: pk);
            }
            return item;
        }

        // Create
        public Task<int> Create(ModelBase item)
        {
            // Unlike the generic methods, this ModelBase is the model class; the task yields the
            // inserted row count.
            return DbConnection.InsertAsync(obj: item);
        }

        public Task<int> CreateAll(System.Collections.Generic.IEnumerable<ModelBase> items)
        {
            // All items go in one transaction, so a failing insert leaves none stored; the task
            // yields the inserted row count.
            return DbConnection.InsertAllAsync(objects: items,runInTransaction: true);
        }

        //Update
        public Task<int> Update(ModelBase item)
        {
            return DbConnection.UpdateAsync(obj: item);
        }

        // Delete
        public Task<int> Delete(ModelBase item)
        {
            return DbConnection.DeleteAsync(objectToDelete: item);
        }
    }
}
