using System;
using System.IO;
using Mono.Data.Sqlite;

namespace ZendaRa
{
    /// <summary>
    /// The game's SQLite database. Values always go in as parameters; the condition strings of
    /// the callers are used as they are given.
    /// </summary>
    public class DbAccess
    {
        private SqliteConnection dbConnection;

        /// <summary>
        /// Opens (or creates) the database file and runs the schema script, whose statements
        /// create the tables that are still missing.
        /// </summary>
        public DbAccess(string databasePath, string schemaPath)
        {
            dbConnection = new SqliteConnection("Data Source=" + databasePath);
            dbConnection.Open();

            using (SqliteCommand command = dbConnection.CreateCommand())
            {
                command.CommandText = File.ReadAllText(schemaPath);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// condition is appended after the table name, e.g. " where id = 0", or empty for
        /// every row.
        /// </summary>
        public SqliteDataReader ReadFullTable(string tableName, string condition)
        {
            SqliteCommand command = dbConnection.CreateCommand();
            command.CommandText = "SELECT * FROM " + tableName + " " + condition;
            return command.ExecuteReader();
        }

        /// <summary>
        /// condition is the WHERE clause without the keyword, e.g. " id=0". Returns the number
        /// of rows changed.
        /// </summary>
        public int UpdateInto(string tableName, string[] cols, int[] colsValues, string condition)
        {
            object[] values = new object[colsValues.Length];
            for (int i = 0; i < colsValues.Length; i++)
            {
                values[i] = colsValues[i];
            }
            return Update(tableName, cols, values, condition);
        }

        public int UpdateInto(string tableName, string[] cols, string[] colsValues, string condition)
        {
            return Update(tableName, cols, colsValues, condition);
        }

        public SqliteDataReader InsertIntoSpecific(string tableName, string[] cols, string[] values)
        {
            SqliteCommand command = dbConnection.CreateCommand();
            string names = string.Empty;
            string parameters = string.Empty;
            for (int i = 0; i < cols.Length; i++)
            {
                if (i > 0)
                {
                    names += ", ";
                    parameters += ", ";
                }
                names += cols[i];
                parameters += "@v" + i;
                command.Parameters.AddWithValue("@v" + i, values[i]);
            }
            command.CommandText = "INSERT INTO " + tableName + " (" + names + ") VALUES (" + parameters + ")";
            return command.ExecuteReader();
        }

        /// <summary>
        /// Deletes the rows where every column holds its value.
        /// </summary>
        public void Delete(string tableName, string[] cols, string[] colsValues)
        {
            using (SqliteCommand command = dbConnection.CreateCommand())
            {
                string where = string.Empty;
                for (int i = 0; i < cols.Length; i++)
                {
                    if (i > 0)
                    {
                        where += " AND ";
                    }
                    where += cols[i] + " = @v" + i;
                    command.Parameters.AddWithValue("@v" + i, colsValues[i]);
                }
                command.CommandText = "DELETE FROM " + tableName + " WHERE " + where;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes every row of the table.
        /// </summary>
        public void DeleteContents(string tableName)
        {
            using (SqliteCommand command = dbConnection.CreateCommand())
            {
                command.CommandText = "DELETE FROM " + tableName;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The row id of the last insert on this connection.
        /// </summary>
        public string GetLastInsertRowId()
        {
            using (SqliteCommand command = dbConnection.CreateCommand())
            {
                command.CommandText = "SELECT last_insert_rowid()";
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        private int Update(string tableName, string[] cols, object[] values, string condition)
        {
            using (SqliteCommand command = dbConnection.CreateCommand())
            {
                string sets = string.Empty;
                for (int i = 0; i < cols.Length; i++)
                {
                    if (i > 0)
                    {
                        sets += ", ";
                    }
                    sets += cols[i] + " = @v" + i;
                    command.Parameters.AddWithValue("@v" + i, values[i]);
                }
                command.CommandText = "UPDATE " + tableName + " SET " + sets + " WHERE " + condition;
                return command.ExecuteNonQuery();
            }
        }
    }
}
