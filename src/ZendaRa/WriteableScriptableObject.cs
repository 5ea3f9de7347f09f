using System.IO;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Base of the game's data assets. Init runs when the asset is loaded. DatabaseAccess is the
    /// one database of the game, shared by every asset and opened on first use.
    /// </summary>
    public class WriteableScriptableObject : ScriptableObject
    {
        const string DATABASE_FILE = "mcstrategy.db";
        const string SCHEMA_FILE = "schema.sql";

        private static DbAccess dbAccess;

        /// <summary>
        /// The database lives in the data folder; its tables come from the schema that ships
        /// in StreamingAssets.
        /// </summary>
        protected DbAccess DatabaseAccess
        {
            get
            {
                if (dbAccess == null)
                {
                    Directory.CreateDirectory(Application.persistentDataPath);
                    dbAccess = new DbAccess(Path.Combine(Application.persistentDataPath, DATABASE_FILE),
                        Path.Combine(Application.streamingAssetsPath, SCHEMA_FILE));
                }
                return dbAccess;
            }
        }

        /// <summary>
        /// Called by the engine once the asset's fields are loaded.
        /// </summary>
        protected void OnEnable()
        {
            Init();
        }

        public virtual void Init()
        {
        }
    }
}
