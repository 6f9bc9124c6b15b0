/*
 * Shows localized notifications through the Notifications instance handed to the constructor.
 * ShowSteamIsNotAvailable looks up its title and description keys through the LocalizationService
 * singleton each time it is called, so they follow the current language.
 */
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Notifications;

namespace _scripts._by_scene._common
{
    public class CommonNotifications
    {
        private Notifications _notifications;

        public CommonNotifications(Notifications notifications)
        {
            _notifications = notifications;
        }
        
        public void ShowSteamIsNotAvailable()
        {
            // The third argument, 3, goes to Notifications.Show along with the resolved title and
            // description.
            _notifications.Show(LocalizationService.Instance.ResolveLocalizationKey("notification.common.steam-not-available.title"), LocalizationService.Instance.ResolveLocalizationKey("notification.common.steam-not-available.description"), 3);
        }
    }
}
