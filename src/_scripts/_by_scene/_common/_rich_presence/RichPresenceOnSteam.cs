/*
 * Publishes the player's current state as a Steam rich presence token under the "steam_display"
 * key. StartActivity checks the activity against concrete activity types in a fixed order. The
 * first match picks the token, and anything unmatched, null included, falls back to #NoActivity.
 * EndActivity resets to #NoActivity whatever activity ended. Every update is skipped when
 * SteamClient is not valid, so callers need not check for Steam first.
 */
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._click_and_collect;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._by_scene._store._delivery._furniture_box;
using _scripts._by_scene._store._pricing;
using _modules._simple_fusion._scripts._player;
using Steamworks;

namespace _scripts._by_scene._common._rich_presence
{
    public abstract class RichPresenceOnSteam
    {
        public static void ShowInMainMenu()
        {
            Show("#InMainMenu");
        }

        public static void ShowNoActivity()
        {
            Show("#NoActivity");
        }

        private static void Show(string token)
        {
            // SteamClient.IsValid is false when the Steam client was never initialised. In that
            // case no presence is sent.
            if (!SteamClient.IsValid) return;
            SteamFriends.SetRichPresence("steam_display", token);
        }

        /// <summary>
        /// Order matters if an activity is an instance of more than one listed type: the earlier
        /// check wins.
        /// </summary>
        public static void StartActivity(IMultiplayerActivity multiplayerActivity)
        {
            if (multiplayerActivity is RegisterActivity)
            {
                Show("#AtCashRegister");
                return;
            }

            if (multiplayerActivity is PriceArticleActivity)
            {
                Show("#SettingArticlePrice");
                return;
            }

            if (multiplayerActivity is StationaryActivity)
            {
                Show("#SittingAtDesk");
                return;
            }

            if (multiplayerActivity is ArticleBoxCarryActivity)
            {
                Show("#CarryingArticleBox");
                return;
            }

            if (multiplayerActivity is FurnitureBoxCarryActivity)
            {
                Show("#CarryingFurnitureBox");
                return;
            }

            if (multiplayerActivity is ClickAndCollectBoxCarryActivity)
            {
                Show("#CarryingClickAndCollect");
                return;
            }

            if (multiplayerActivity is SitActivity)
            {
                Show("#SittingOnChair");
                return;
            }

            ShowNoActivity();
        }

        public static void EndActivity(IMultiplayerActivity multiplayerActivity)
        {
            ShowNoActivity();
        }
    }
}
