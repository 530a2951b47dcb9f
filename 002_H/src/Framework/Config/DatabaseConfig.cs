/*
 * Config asset exposing a single database address read-only through DatabaseURL; the serialized
 * default is a placeholder.
 */
using UnityEngine;

namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "DatabaseConfig.asset", menuName = "Dorrania/Config/DatabaseConfig")]
    public class DatabaseConfig : AbstractConfig
    {
        [SerializeField]
        private string databaseURL = "[Database URL]";

        public string DatabaseURL
        {
            get { return databaseURL; }
        }
    }
}
