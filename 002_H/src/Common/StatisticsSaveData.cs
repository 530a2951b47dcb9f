/*
 * Holds analytics statistics save data: a session count, the kind of ID the player is known by,
 * and a list of named event parameters. Each add or increment either replaces a parameter with the
 * same name or appends a new one, then saves at once, so names stay unique.
 * BuildParametersDictionary flattens the ID type and the parameters into one dictionary for
 * logging. MergeSave combines two saves by keeping the higher session count and the stronger ID
 * type.
 */
using System.Collections.Generic;
using UnityEngine;

using H.Framework;
using H.Framework.Utils;
using H.Common.Analytics;
using H.Common.Analytics.Services;

namespace H.Common
{
    public class StatisticsSaveData : AbstractSaveData
    {
        private int sessions;
        [SerializeField]
        private bool isGame = false;
        private string idType = string.Empty;

        /// <summary>
        /// Looked up by a linear scan in HasEventParam; add and increment keep each name to one
        /// entry.
        /// </summary>
        internal List<StatisticsEventParam> eventParams = new List<StatisticsEventParam>();

        public StatisticsSaveData() { }
        
        public string IDType
        {
            get { return idType; }
            set { idType = value; }
        }

        public int Sessions
        {
            get { return sessions; }
            set { sessions = value; }
        }

        public void AddEventParam(string paramName, object paramValue)
        {
            int paramIndex = HasEventParam(paramName);

            if (paramIndex != -1)
            {
                // StatisticsEventParam is a struct, so the list entry is replaced whole rather
                // than edited through the indexer.
                eventParams[paramIndex] = new StatisticsEventParam(paramName, paramValue);
            }
            else
            {
                eventParams.Add(new StatisticsEventParam(paramName, paramValue));
            }

            SaveLocally();
        }

        public void IncrementEventParam(string paramName)
        {
            int paramIndex = HasEventParam(paramName);

            if (paramIndex != -1)
            {
                // The stored value must be a boxed int for this cast to unbox, so a count of 3
                // becomes 4. A name not yet present starts at 1.
                eventParams[paramIndex] = new StatisticsEventParam(paramName, ((int)eventParams[paramIndex].paramValue + 1));
            }
            else
            {
                eventParams.Add(new StatisticsEventParam(paramName, 1));
            }

            SaveLocally();
        }

        /// <summary>
        /// Returns null when the name is absent, which a caller cannot tell apart from a stored
        /// null value.
        /// </summary>
        public object GetParamIfExist(string paramName)
        {
            int paramIndex = HasEventParam(paramName);

            if (paramIndex != -1)
            {
                return eventParams[paramIndex].paramValue;
            }

            return null;
        }

        /// <summary>
        /// Returns the index of the param if the events has it, otherwise -1
        /// </summary>
        private int HasEventParam(string paramName)
        {
            for (int i = 0; i < eventParams.Count; i++)
            {
                if (eventParams[i].paramName == paramName)
                {
                    return i;
                }
            }

            return -1;
        }

        public override bool IsLocal { get { return false; } }

        public Dictionary<string, object> BuildParametersDictionary()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            // The ID type goes in only when it is set and non-empty.
            if (idType != null && idType != string.Empty)
            {
                parameters.Add(AnalyticsConst.PARAM_ID_TYPE, idType);
            }

            foreach (StatisticsEventParam param in eventParams)
            {
                // Dictionary.Add throws on a repeated key, which the list avoids because its names
                // are kept unique.
                parameters.Add(param.paramName, param.paramValue);
            }

            return parameters;
        }

        public bool IsGame
        {
            get { return isGame; }
        }

        public override void MergeSave(AbstractSaveData mergeWith)
        {
            StatisticsSaveData saveData = mergeWith as StatisticsSaveData;
            // Keeps the larger session count; 5 merged with 8 gives 8.
            sessions = sessions >= saveData.Sessions ? sessions : saveData.Sessions;
            
            // A Facebook ID from either save wins. An online ID already held is kept. Otherwise
            // the other save's ID type is taken when it is non-empty and not the offline value.
            // For example, a local offline ID merged with an online one becomes online.
            if (idType != AnalyticsConst.VALUE_FACEBOOK_ID)
            {
                idType = saveData.IDType == AnalyticsConst.VALUE_FACEBOOK_ID 
                    ? AnalyticsConst.VALUE_FACEBOOK_ID : idType;

                if (idType != AnalyticsConst.VALUE_ONLINE_ID)
                {
                    idType = !string.IsNullOrEmpty(saveData.IDType) && saveData.IDType != AnalyticsConst.VALUE_OFFLINE_ID
                        ? saveData.IDType : idType;
                }
            }
        }

        public override void SaveLocally()
        {
            HCommon.Save.SaveStatistics(this, true);
        }
    }
}
