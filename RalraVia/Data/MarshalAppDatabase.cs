/*
 * Wraps a SQLite async connection at a given path and offers generic read, insert, update and
 * delete operations. Reads by Id need the type to implement IEntity. The constructor blocks until
 * the user account, marshal image and notification tables exist, so later queries can assume them.
 */
using RalraVia.Models;
using static RalraVia.Models.MarshalAppTables;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalraVia.Data
{
    public class MarshalAppDatabase
    {
        readonly SQLite.SQLiteAsyncConnection database;

        public MarshalAppDatabase(string dbPath)
        {
            database = new SQLite.SQLiteAsyncConnection(dbPath);
            database.CreateTableAsync<TblUsersAccount>().Wait();
            database.CreateTableAsync<TblMarshalImage>().Wait();
            database.CreateTableAsync<TblNotifications>().Wait();
        }

        public Task<List<T>> GetItemsAsync<T>() where T : IEntity, new()
        {
            return database.Table<T>().ToListAsync();
        }

       /// <summary>
       /// The first row whose Id matches is returned, or the type's default value, null for a
       /// class, when none matches.
       /// </summary>
       public async Task<T> GetItem<T>(int id) where T : IEntity, new()
        {
            var result = await database.Table<T>().
                Where(x => x.Id == id)
                .FirstOrDefaultAsync();

            return result;

        }

        public async Task<int> InsertItem<T>(T item) where T : IEntity
        {
            var result = await database.InsertAsync(item);
            return result;
        }

        /// <summary>
        /// This updates an existing row by its primary key and does not insert a new one; the
        /// returned count is zero when no row matched.
        /// </summary>
        public Task<int> SaveItemAsync<T>(T item) where T : IEntity
        {
            return database.UpdateAsync(item);
        }

        public Task<int> DeleteItemAsync<T>(T item)
        {
            return database.DeleteAsync(item);
        }
    }
}
