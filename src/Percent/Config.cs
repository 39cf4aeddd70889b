/*
 * Holds constant settings for the Percent code, including the game id and version.
 */
namespace Percent
{
    public class Config
    {
        internal static readonly int GAME_ID = 96574604;
        internal static readonly string VERSION = "v3.0.4";
        internal static readonly int VALUE_SHOW_POPUP_AFTER_RETENSION = 2;
        internal static readonly int VALUE_TARGET_FRAME_RATE = 60;
        internal static readonly int VALUE_DEFAULT_INTERSTITIAL_INTERVAL_SEC = 111;

        /// <summary>
        /// Returns false only when GAME_ID is -1.
        /// </summary>
        internal static bool didCrossPromotionIDSet()
        {
            if (Config.GAME_ID.Equals(-1))
            {
                return false;
            }
            return true;
        }
    }
}
