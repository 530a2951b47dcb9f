using H.Framework;
using H.Framework.Config;
using H.Framework.PlayerSave;
using UnityEngine;

namespace H.Common
{
    /// <summary>
    /// The wallets, statistics and game save of the current game and the player's own wallet,
    /// kept by the save module under names that carry the game's name.
    /// </summary>
    public class SaveController
    {
        private const string PLAYER_WALLET = "player_wallet";
        private const string GAME_WALLET = "{0}_wallet";
        private const string GAME_STATISTICS = "{0}_statistics";
        private const string GAME_SAVE = "{0}_save";

        /// <summary>
        /// The game's wallet, starting as the economy config's wallet; null for a game without an
        /// economy config or without a current game.
        /// </summary>
        public PlayerGameWalletSave GetGameWallet()
        {
            GameConfig config = HCommon.Config.GetGameConfig();

            if (config == null || config.EconomyConfig == null)
            {
                return null;
            }

            return HFramework.PlayerSave.GetSave(string.Format(GAME_WALLET, config.GameName), () => JsonUtility.FromJson<PlayerGameWalletSave>(JsonUtility.ToJson(config.EconomyConfig.GameWalletSave)));
        }

        public PlayerWalletSave GetPlayerWallet()
        {
            return HFramework.PlayerSave.GetSave(PLAYER_WALLET, () => new PlayerWalletSave());
        }

        /// <summary>
        /// The current game's statistics; null without a current game.
        /// </summary>
        public StatisticsSaveData GetGameStatisticsSaveData()
        {
            GameConfig config = HCommon.Config.GetGameConfig();

            if (config == null)
            {
                return null;
            }

            return HFramework.PlayerSave.GetSave(string.Format(GAME_STATISTICS, config.GameName), CreateGameStatistics);
        }

        /// <summary>
        /// There is no cloud store, so statistics are written to their local file either way.
        /// </summary>
        public void SaveStatistics(StatisticsSaveData save, bool local)
        {
            HFramework.PlayerSave.SaveLocally(save);
        }

        /// <summary>
        /// The current game's save, starting as a copy of its GameConfig's local save.
        /// </summary>
        public T GetLocalGameSave<T>() where T : GameSaveData
        {
            GameConfig config = HCommon.Config.GetGameConfig();
            return HFramework.PlayerSave.GetSave<GameSaveData>(string.Format(GAME_SAVE, config.GameName), () => Object.Instantiate(config.LocalSave)) as T;
        }

        private static StatisticsSaveData CreateGameStatistics()
        {
            StatisticsSaveData statistics = ScriptableObject.CreateInstance<StatisticsSaveData>();
            JsonUtility.FromJsonOverwrite("{\"isGame\":true}", statistics);
            return statistics;
        }
    }
}
