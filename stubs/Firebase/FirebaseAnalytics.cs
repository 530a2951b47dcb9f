// Stand-in for the Firebase Analytics SDK (Firebase.Analytics): writes every event to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (Parameter parameter in parameters)
            {
                values[parameter.Name] = parameter.Value;
            }
            Debug.Log("[Firebase Analytics] " + name + " {" + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)) + "}");
        }
    }

    public class Parameter
    {
        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        /// <summary>Stand-in only: the name and value as given.</summary>
        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
