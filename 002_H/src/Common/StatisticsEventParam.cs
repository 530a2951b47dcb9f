/*
 * Pairs a statistics parameter name with a boxed value of any type, stored in StatisticsSaveData's
 * list.
 */
using UnityEngine;

namespace H.Common
{
    public struct StatisticsEventParam
    {
        [SerializeField]
        public string paramName;
        [SerializeField]
        public object paramValue;

        public StatisticsEventParam(string name, object value)
        {
            paramName = name;
            paramValue = value;
        }

    }
}
