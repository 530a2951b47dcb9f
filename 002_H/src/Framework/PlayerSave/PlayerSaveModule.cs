using System;
using System.Collections.Generic;
using System.IO;
using H.Common;
using H.Common.Analytics.Services;
using H.Internal;
using UnityEngine;

namespace H.Framework.PlayerSave
{
    /// <summary>
    /// Holds the player's saves by name. A save is read from its JSON file under
    /// persistentDataPath when first asked for, and written back to it by SaveLocally and, with
    /// every other save, when the app quits.
    /// </summary>
    public class PlayerSaveModule : MonoBehaviour
    {
        private readonly Dictionary<string, object> saves = new Dictionary<string, object>();

        /// <summary>
        /// Loads the device's saves and the current game's saves.
        /// </summary>
        public void InitSaveModule()
        {
            HInternal.Save.GetSystemSettings();
            HInternal.Save.GetProfileStatisticsSave();
            HCommon.Save.GetPlayerWallet();
            HCommon.Save.GetGameWallet();
            HCommon.Save.GetGameStatisticsSaveData();
            HCommon.Save.GetLocalGameSave<GameSaveData>();
        }

        /// <summary>
        /// The save with this name: the loaded one, else a new one from create, overwritten with
        /// its file's values when the file exists.
        /// </summary>
        public T GetSave<T>(string name, Func<T> create) where T : class
        {
            object save;

            if (!saves.TryGetValue(name, out save))
            {
                save = create();
                string path = GetPath(name);

                if (File.Exists(path))
                {
                    FromJson(File.ReadAllText(path), save);
                }

                saves[name] = save;
            }

            return (T)save;
        }

        /// <summary>
        /// Writes a save given out by GetSave to its file.
        /// </summary>
        public void SaveLocally(object save)
        {
            foreach (KeyValuePair<string, object> pair in saves)
            {
                if (pair.Value == save)
                {
                    File.WriteAllText(GetPath(pair.Key), ToJson(save));
                }
            }
        }

        private void OnApplicationQuit()
        {
            foreach (KeyValuePair<string, object> pair in saves)
            {
                File.WriteAllText(GetPath(pair.Key), ToJson(pair.Value));
            }
        }

        private static string GetPath(string name)
        {
            return Path.Combine(Application.persistentDataPath, name + ".json");
        }

        /// <summary>
        /// Statistics hold untyped values that JsonUtility cannot write, so they have their own
        /// format.
        /// </summary>
        private static string ToJson(object save)
        {
            StatisticsSaveData statistics = save as StatisticsSaveData;
            return statistics != null ? StatisticsSerializer.ToJson(statistics) : JsonUtility.ToJson(save);
        }

        private static void FromJson(string json, object save)
        {
            StatisticsSaveData statistics = save as StatisticsSaveData;

            if (statistics != null)
            {
                StatisticsSerializer.FromJson(json, statistics);
            }
            else
            {
                JsonUtility.FromJsonOverwrite(json, save);
            }
        }
    }
}
