/*
 * Per-game config asset bundling save slots, economy and custom sub-configs, icons, theme colors,
 * the game's name and its startup scene. Code can only read it; values come from the asset, or
 * from remote JSON written over the fields when the config is marked remote. The game name is the
 * key used to pick a game's config and the value reported when the current game changes.
 */
using H.Common;
using H.Framework.Utils;
using UnityEngine;

namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "GameConfig.asset", menuName = "Dorrania/Config/GameConfig")]
    public class GameConfig : AbstractConfig
    {
        [SerializeField]
        private GameSaveData localSave;

        [SerializeField]
        private GameSaveData cloudSave;

        [Space]
        [SerializeField]
        private GameEconomyConfig economyConfig;

        [SerializeField]
        private AbstractConfig customConfig;

        [SerializeField]
        private Sprite normalIcon;

        [SerializeField]
        private Sprite promoIcon;

        [SerializeField]
        private Sprite continueIcon;

        /// <summary>
        /// Stored as SerializableColor; the Color properties below rely on that type converting
        /// implicitly to Color on every read.
        /// </summary>
        [SerializeField]
        private SerializableColor topBarColor;

        [SerializeField]
        private SerializableColor baseColor;

        [SerializeField]
        private SerializableColor secondColor;

        [SerializeField]
        private SerializableColor continueBackgroundColor;

        [SerializeField]
        private SerializableColor resultScreenColor;

        /// <summary>
        /// Lookups by name return the first GameConfig whose name matches, so a duplicate name
        /// hides every later asset with that name.
        /// </summary>
        [Space]
        [SerializeField]
        private string gameName = "[Game Name]";

        [Space]
        [SerializeField]
        private string startupSceneName = string.Empty;

        public string StartupSceneName
        {
            get { return startupSceneName; }
        }

        public string GameName
        {
            get { return gameName; }
        }

        public Sprite NormalIcon
        {
            get { return normalIcon; }
        }

        public Sprite PromoIcon
        {
            get { return promoIcon; }
        }

        public Sprite ContinueIcon
        {
            get { return continueIcon; }
        }

        public Color TopBarColor
        {
            get { return topBarColor; }
        }

        public Color BaseColor
        {
            get { return baseColor; }
        }

        public Color SecondColor
        {
            get { return secondColor; }
        }

        public Color ResultScreenColor
        {
            get { return resultScreenColor; }
        }

        public Color ContinueBackgroundColor
        {
            get { return continueBackgroundColor; }
        }

        public GameSaveData LocalSave
        {
            get { return localSave; }
        }

        public GameSaveData CloudSave
        {
            get { return cloudSave; }
        }

        /// <summary>
        /// Fires the sub-config's return dispatch before handing it out, as the module's getters do
        /// for top-level configs, so reading a nested config triggers the same hook; an unset
        /// sub-config returns null without any dispatch.
        /// </summary>
        public GameEconomyConfig EconomyConfig
        {
            get
            {
                if (economyConfig != null)
                {
                    economyConfig.TryDispatchOnReturn();
                }

                return economyConfig;
            }
        }

        /// <summary>
        /// Same dispatch-then-return as EconomyConfig, for a game-specific config of any
        /// AbstractConfig type.
        /// </summary>
        public AbstractConfig CustomConfig
        {
            get
            {
                if (customConfig != null)
                {
                    customConfig.TryDispatchOnReturn();
                }

                return customConfig;
            }
        }
    }
}
