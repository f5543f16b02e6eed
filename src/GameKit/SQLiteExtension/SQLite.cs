// The project's own saved-value store (GameKit's SQLiteExtension.SQLite): values by table and key in a SQLite file under Application.persistentDataPath.
using System;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SQLiteExtension
{
    /// <summary>
    /// One lazily created instance; every value lives as text in a single table kv, keyed by the
    /// pair (tbl, key).
    /// </summary>
    public class SQLite
    {
        public const string FileName = "GameKit.db";
        static SQLite s_Instance;
        public static SQLite Instance { get { return s_Instance ?? (s_Instance = new SQLite()); } }

        SqliteConnection m_Connection;
        string m_Folder;

        // Opens the file of the current data folder; a new folder (EngineHost.Setup) opens a new file.
        SqliteConnection Connection
        {
            get
            {
                string folder = Application.persistentDataPath;
                // When the data folder changes, the old connection is disposed and the new
                // folder's file is opened; with Pooling off, no pooled connection keeps the old
                // file open.
                if (m_Connection == null || m_Folder != folder)
                {
                    m_Connection?.Dispose();
                    m_Folder = folder;
                    Directory.CreateDirectory(folder);
                    var path = new SqliteConnectionStringBuilder { DataSource = Path.Combine(folder, FileName), Pooling = false };
                    m_Connection = new SqliteConnection(path.ToString());
                    m_Connection.Open();
                    // Runs on every open; IF NOT EXISTS keeps the rows of an existing file.
                    Command(m_Connection, "CREATE TABLE IF NOT EXISTS kv (tbl TEXT NOT NULL, key TEXT NOT NULL, value TEXT, PRIMARY KEY (tbl, key))").ExecuteNonQuery();
                }
                return m_Connection;
            }
        }

        static SqliteCommand Command(SqliteConnection connection, string sql, params object[] args)
        {
            var cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            // Arguments bind in order to $0, $1, and so on; a null argument is bound as SQL NULL.
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("$" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        public void SetValue<T>(string table, string key, T value)
        {
            // The invariant culture stores 1.5 as "1.5" on any locale, matching how GetValue<T>
            // parses it; a null value stores NULL.
            object text = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            // Since (tbl, key) is the primary key, setting the same key again overwrites the row.
            Command(Connection, "INSERT OR REPLACE INTO kv (tbl, key, value) VALUES ($0, $1, $2)", table, key, text).ExecuteNonQuery();
        }

        bool TryRead(string table, string key, out string text)
        {
            using (var reader = Command(Connection, "SELECT value FROM kv WHERE tbl = $0 AND key = $1", table, key).ExecuteReader())
            {
                // Found is true even for a row holding NULL; text is then null.
                bool found = reader.Read();
                text = found && !reader.IsDBNull(0) ? reader.GetString(0) : null;
                return found;
            }
        }

        public string GetValue(string table, string key, string defaultValue = null)
        {
            // Only a missing row gives defaultValue; a row holding NULL returns null.
            return TryRead(table, key, out var text) ? text : defaultValue;
        }

        public T GetValue<T>(string table, string key, T defaultValue)
        {
            // A missing row and a stored NULL both give defaultValue, and so does a failed
            // conversion: "abc" read as int throws FormatException, and "300" read as byte throws
            // OverflowException.
            if (!TryRead(table, key, out var text) || text == null) return defaultValue;
            try { return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture); }
            catch (FormatException) { return defaultValue; }
            catch (InvalidCastException) { return defaultValue; }
            catch (OverflowException) { return defaultValue; }
        }

        public void Delete(string table, string key)
        {
            // Deleting a key that is not there changes nothing and throws nothing.
            Command(Connection, "DELETE FROM kv WHERE tbl = $0 AND key = $1", table, key).ExecuteNonQuery();
        }

        public void DeleteTable(string table)
        {
            // Removes every key of that table; other tables keep their rows.
            Command(Connection, "DELETE FROM kv WHERE tbl = $0", table).ExecuteNonQuery();
        }
    }
}
