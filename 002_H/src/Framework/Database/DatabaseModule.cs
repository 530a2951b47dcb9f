using H.Framework.Config;
using UnityEngine;

namespace H.Framework.Database
{
    /// <summary>
    /// Holds the database address from the DatabaseConfig.
    /// </summary>
    public class DatabaseModule
    {
        public string DatabaseURL { get; private set; }

        public void Initialize()
        {
            DatabaseURL = HFramework.Config.GetConfig<DatabaseConfig>().DatabaseURL;
            Debug.Log("Database: " + DatabaseURL);
        }
    }
}
