/*
 * Turns store events into on-screen feedback for the player who controls this networked object:
 * notifications, sounds, emoji animations, money popups and statistics updates. Each RPC is sent
 * by the state authority and runs on the input authority. Each RPC first quits when no
 * StoreInjector exists. Otherwise it fills the optional service fields through that injector if
 * they are still empty, then resolves localized templates and formats the event's ids or amounts
 * into them. The only shared state is the set of injected service fields, which are filled on
 * first use rather than at spawn.
 */
using System;
using Fusion;
using JetBrains.Annotations;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using JaldaLor.ShopSimulatorModding.Box;
using JaldaLor.ShopSimulatorModding.Worker;
using UnityEngine;
using UnityEngine.Scripting;
using Zenject;
using _scripts._by_scene._common._achievements;
using _scripts._by_scene._store;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._click_and_collect_application;
using _scripts._by_scene._store._computer._loan_application;
using _scripts._by_scene._store._computer._worker_application;
using _scripts._by_scene._store._emoji_queue;
using _scripts._by_scene._store._invoices._statistics;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._quest;
using _scripts._by_scene._store._tutorial;
using _scripts._demo;

namespace _modules._simple_fusion._scripts._player
{
    public class PlayerNotificationRPC : NetworkBehaviour
    {
        /// <summary>
        /// These fields are optional injections, so they can still be null when an RPC arrives.
        /// Each RPC re-runs StoreInjector.Inject on this GameObject when any of the fields it
        /// checks is missing, before it reads them.
        /// </summary>
        [InjectOptional] private Notifications _notifications;
        [InjectOptional] private EmojiAnimationQueue _emojiAnimationQueue;
        [InjectOptional] private ContentProvider _contentProvider;
        [InjectOptional] private ContentLocalization _contentLocalization;
        [InjectOptional] private TutorialDialog _tutorialDialog;

        /// <summary>
        /// Fusion delivers this call from the state authority to this object's input authority.
        /// InvokeLocal makes it also run on the caller when the caller is that input authority, and
        /// the host-mode setting treats a host-sent call as coming from the host player.
        /// </summary>
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_OrderArrived(byte shopItemByteId, bool isArticle)
        {
            // Without a StoreInjector the services cannot be filled in, so the whole notification
            // is skipped.
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            // The item arrives as a byte id, which must be turned back into the string id for its
            // catalogue. isArticle chooses whether ToArticleStringId and GetArticle are used, or
            // ToFurnitureStringId and GetFurniture.
            var shopItem = isArticle
                ? (JaldaLor.ShopSimulatorModding.Shop.IShopItem)
                _contentProvider.GetArticle(shopItemByteId.ToArticleStringId())
                : _contentProvider.GetFurniture(shopItemByteId.ToFurnitureStringId());

            var header = LocalizationService.Instance.ResolveLocalizationKey("notification.order-arrived.header");
            // A missing name falls back to an empty description, so the notification is still
            // shown with only its header.
            var description = _contentLocalization.ResolveShopItemName(shopItem) ?? "";
            var notification = new Notification(header, description);

            _emojiAnimationQueue.AddEmojiToQueue(Emoji.Package);
            _notifications.Show(notification);

            // Records the delivery cost in the invoice statistics after the notification. The item
            // is fetched again by its string id. For articles the cost comes from the article's
            // box, and for furniture it comes from the furniture itself.
            switch (shopItem.GetShopItemType())
            {
                case JaldaLor.ShopSimulatorModding.Shop.ShopItemType.Article:
                    var article = _contentProvider.GetArticle(shopItem.GetId());
                    var box = _contentProvider.GetArticleBox(shopItem.GetId());
                    InvoiceStatistics.Instance.TrackArticleDelivery(article.GetId(), box.GetDeliveryCost());
                    break;
                case JaldaLor.ShopSimulatorModding.Shop.ShopItemType.Furniture:
                    var furniture = _contentProvider.GetFurniture(shopItem.GetId());
                    InvoiceStatistics.Instance.TrackFurnitureDelivery(furniture.GetId(), furniture.GetDeliveryCost());
                    break;
            }
        }

        /// <summary>
        /// Unlike the other click-and-collect RPCs, this one takes the whole item and reads the
        /// order hash from it for the description.
        /// </summary>
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_ClickAndCollectBoxArrived(ClickAndCollectItem clickAndCollectItem)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            var header = LocalizationService.Instance.ResolveLocalizationKey("click-and-collect-notification.box-arrived.header");
            var description = LocalizationService.Instance.ResolveLocalizationKey("click-and-collect-notification.box-arrived.description");
            // The localized description is a format template, and its first placeholder receives
            // the click-and-collect hash text.
            description = string.Format(description, clickAndCollectItem.ClickAndCollectHash.Value);
            var notification = new Notification(header, description);

            _emojiAnimationQueue.AddEmojiToQueue(Emoji.Package);
            _notifications.Show(notification);
        }

        /// <summary>
        /// A new click-and-collect order is announced and, outside the demo, followed by the
        /// click-and-collect tutorial.
        /// </summary>
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_NewClickAndCollectOrder(NetworkString<_4> hash)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            var header = LocalizationService.Instance.ResolveLocalizationKey("click-and-collect-notification.order-arrived.header");
            var description = LocalizationService.Instance.ResolveLocalizationKey("click-and-collect-notification.order-arrived.description");
            description = string.Format(description, hash.Value);

            var notification = new Notification(header, description);
            // This call passes force: true, while the order-arrived and box-arrived notifications
            // use the plain Show overload.
            _notifications.Show(notification, force: true);

            // In the demo the tutorial step is skipped and only the notification appears.
            if (Demo.IsDemo) return;
            // The tutorial is shown through Coroutines.InvokeAction with an argument of 3. Because
            // the coroutine runs on this behaviour, it stops if the GameObject is destroyed or
            // deactivated first.
            StartCoroutine(Coroutines.InvokeAction(() => _tutorialDialog.ShowTutorial(TutorialId.ClickAndCollect), 3));
        }

        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_InformAboutInvoice(NetworkString<_4> invoiceGuid)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            // For a new invoice, the sound plays, the received-invoice counter goes up and an
            // invoice emoji is queued, all before the notification text is built.
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Invoice/Received", true);

            StatsUpdater.Instance.TrackInvoicesReceived();

            _emojiAnimationQueue.AddEmojiToQueue(Emoji.Invoice);

            var header = LocalizationService.Instance.ResolveLocalizationKey("notification.new-invoice.header");
            var description = LocalizationService.Instance.ResolveLocalizationKey("notification.new-invoice.description");
            description = string.Format(description, invoiceGuid.Value);
            // Invoice notifications pass 5 as the third Notification argument. The overdue RPC
            // passes its caller-supplied notificationDuration in this same place.
            var notification = new Notification(header, description, 5);
            _notifications.Show(notification, force: true);
        }

        /// <summary>
        /// For a paid invoice, only the paid sound and a notification with the invoice id are
        /// shown. No statistics are updated and no emoji is queued.
        /// </summary>
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_InformAboutPayedInvoice(NetworkString<_4> invoiceGuid)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Invoice/Paid", true);

            var header = LocalizationService.Instance.ResolveLocalizationKey("notification.paid-invoice.header");
            var description = LocalizationService.Instance.ResolveLocalizationKey("notification.paid-invoice.description");
            description = string.Format(description, invoiceGuid.Value);

            var notification = new Notification(header, description, 5);
            _notifications.Show(notification, force: true);
        }
        
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_MoneyBackAfterBoxingFurniture(int money)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            var header = LocalizationService.Instance.ResolveLocalizationKey("notification.money-back-after-boxing-furniture.header");
            var description = LocalizationService.Instance.ResolveLocalizationKey("notification.money-back-after-boxing-furniture.description");
            // The refunded amount goes through Money.Format before it is placed into the template.
            description = string.Format(description, Money.Instance.Format(money));

            var notification = new Notification(header, description);
            _notifications.Show(notification, force: true);
        }
        
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_QuestCompleted(QuestId questId)
        {
            if (!StoreInjector.Instance) return;
            // Only the notification service is checked here, because this path reads no content
            // provider or content localization.
            if (!_notifications)
                StoreInjector.Instance.Inject(gameObject);

            var header = LocalizationService.Instance.ResolveLocalizationKey("notification.quest-completed.header");
            var description = LocalizationService.Instance.ResolveLocalizationKey("notification.quest-completed.description");

            // Two reward strings fill the description template. Money gets a literal "+ " prefix
            // before its formatted value. XP is formatted into its own localized template first
            // and then placed as the second argument.
            var moneyReward = "+ " + Money.Instance.Format(Quests.Instance.GetMoneyReward(questId));
            var xpReward = LocalizationService.Instance.ResolveLocalizationKey("notification.quest-completed.earn-xp");
            xpReward = string.Format(xpReward, Quests.Instance.GetXpReward(questId));

            description = string.Format(description, moneyReward, xpReward);

            var notification = new Notification(header, description, 5);
            _notifications.Show(notification, force: true);
        }
        
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_LicenseUnlocked(NetworkString<_64> licenseId)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            // If injection still left the content provider empty, the RPC returns without showing
            // anything.
            if (!_contentProvider) return;

            var header = LocalizationService.Instance.ResolveLocalizationKey("notification.license.header");
            // The license id string is looked up in the content provider, and the localized
            // license name fills the description placeholder.
            var description = string.Format(
                LocalizationService.Instance.ResolveLocalizationKey("notification.license.description"),
                _contentLocalization.ResolveLicenseName(_contentProvider.GetLicense(licenseId.Value)));

            var notification = new Notification(header, description);
            _notifications.Show(notification, force: true);
        }
        
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_ClickAndCollectOrderFinished(NetworkString<_8> clickAndCollectHash, int missingArticles, int tooManyArticles, int sum)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            // The same content-provider guard as above. When it fails, no notification appears and
            // no income is tracked for the order.
            if (!_contentProvider) return;

            string description;
            // An order counts as successful only when both the missing count and the surplus count
            // are zero. Any non-zero count chooses the failure text, which shows the counts
            // instead of the sum.
            if (missingArticles == 0 && tooManyArticles == 0)
                description = BuildSuccessDescriptionForClickAndCollectOrder(clickAndCollectHash.Value, sum);
            else
                description = BuildFailureDescriptionForClickAndCollectOrder(clickAndCollectHash.Value, missingArticles, tooManyArticles);

            var notification = new Notification(LocalizationService.Instance.ResolveLocalizationKey("click-and-collect-notification.order-finished.header"), description, 5);
            _notifications.Show(notification, force: true);

            // Income is tracked with sum whichever branch was chosen, so a failed order still adds
            // its sum to the click-and-collect income statistics.
            StatsUpdater.Instance.TrackClickAndCollectIncome(sum);
        }

        private string BuildSuccessDescriptionForClickAndCollectOrder(string clickAndCollectHash, int sum)
        {
            // The template gets three values: the hash, the formatted sum, and the text "+"
            // followed by 0.5 formatted with "P0". P0 is a percent with no decimals, so in an
            // English culture this gives "+50 %" or "+50%". The string is then passed through
            // Positive().
            return string.Format(LocalizationService.Instance.ResolveLocalizationKey("click-and-collect-notification.order-finished.description.success"),
                clickAndCollectHash, Money.Instance.Format(sum), $"+{0.5f:P0}".Positive());
        }

        private string BuildFailureDescriptionForClickAndCollectOrder(string clickAndCollectHash, int missingArticles, int tooManyArticles)
        {
            var descriptionTemplate = LocalizationService.Instance.ResolveLocalizationKey("click-and-collect-notification.order-finished.description.failure");
            // A zero count stays as a plain "0", and only a non-zero count goes through
            // Negative(). For example, missingArticles 2 and tooManyArticles 0 give Negative("2")
            // and "0".
            var missingArticlesString = missingArticles == 0 ? "0" : missingArticles.ToString().Negative();
            var tooManyArticlesString = tooManyArticles == 0 ? "0" : tooManyArticles.ToString().Negative();

            return string.Format(descriptionTemplate, clickAndCollectHash, missingArticlesString, tooManyArticlesString);
        }
        
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_FireWorker(WorkerItem workerItem)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            // Guard against a provider that is still missing. Worker names are resolved through
            // content localization from the worker returned by workerItem.GetWorker().
            if (!_contentProvider) return;

            var header = LocalizationService.Instance.ResolveLocalizationKey("notification.fire-worker.header");
            var description = string.Format(
                LocalizationService.Instance.ResolveLocalizationKey("notification.fire-worker.description"),
                _contentLocalization.ResolveWorkerName(workerItem.GetWorker()));

            var notification = new Notification(header, description);
            _notifications.Show(notification);
        }
        
        /// <summary>
        /// The role argument is received but not used when the text is built. The description
        /// contains only the worker's localized name.
        /// </summary>
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_HireWorker(WorkerItem workerItem, Role role)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            if (!_contentProvider) return;

            var header = LocalizationService.Instance.ResolveLocalizationKey("notification.hire-worker.header");
            var description = string.Format(
                LocalizationService.Instance.ResolveLocalizationKey("notification.hire-worker.description"),
                _contentLocalization.ResolveWorkerName(workerItem.GetWorker()));

            var notification = new Notification(header, description);
            _notifications.Show(notification);
        }
        
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_PayWorkers(int cents)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            // The payroll notification still depends on the content provider being present, even
            // though the message uses only Money.
            if (!_contentProvider) return;

            var header = LocalizationService.Instance.ResolveLocalizationKey("notification.pay-workers.header");
            var description = string.Format(
                LocalizationService.Instance.ResolveLocalizationKey("notification.pay-workers.description"),
                Money.Instance.Format(-cents).Negative());

            var notification = new Notification(header, description, 5);
            _notifications.Show(notification, force: true);
        }

        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_InvoiceOverdue(NetworkString<_4> invoiceGuid, int lateFee, int notificationDuration)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            // The overdue sound plays before any text is resolved. The invoice id is made bold,
            // and the late fee goes through Negative() before both fill the template.
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Invoice/Overdue", true);

            var header = LocalizationService.Instance.ResolveLocalizationKey("notification.invoice-overdue.header");
            var description = string.Format(
                LocalizationService.Instance.ResolveLocalizationKey("notification.invoice-overdue.description"),
                BoldText.ApplyTo(invoiceGuid.Value), Money.Instance.Format(lateFee).Negative());
            
            var notification = new Notification(header, description, notificationDuration);
            _notifications.Show(notification, force: true);
        }
        
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_LoanWasTaken(LoanItem loanItem)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            // Quits silently unless the loan item exists as a Unity object, has its Object set,
            // and carries a loan id that is not blank. Without all three there is no loan to look
            // up.
            if (!loanItem || !loanItem.Object || string.IsNullOrWhiteSpace(loanItem.LoanData.LoanId.Value)) return;
            
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Loan/Taken", true);
            
            // The sound and the loan emoji are triggered before the next guard. If that guard
            // returns, the player hears and sees these cues but gets no notification.
            _emojiAnimationQueue.AddEmojiToQueue(Emoji.Loan);

            var header = LocalizationService.Instance.ResolveLocalizationKey("notification.loan-provided.header");
            var description = LocalizationService.Instance.ResolveLocalizationKey("notification.loan-provided.description");
            
            // The provider name is resolved through the ContentLocalization singleton instead of
            // the injected field, so the singleton must exist as well as the provider.
            if (!ContentLocalization.Instance || !_contentProvider) return;

            var loan = _contentProvider.GetLoanById(loanItem.LoanData.LoanId.Value);
            // The provider name is changed to upper case before it is made bold. The loan amount
            // in cents is formatted and passed through Positive().
            var loanProviderName = ContentLocalization.Instance.ResolveLoanProviderName(loan).ToUpper();

            var loanRequestDescription = string.Format(description, BoldText.ApplyTo(loanProviderName), Money.Instance.Format(loanItem.LoanData.AmountInCents).Positive());

            var notification = new Notification(header, loanRequestDescription, 5);
            _notifications.Show(notification, force: true);
        }
        
        [Rpc(RpcSources.StateAuthority, RpcTargets.InputAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
        public void RPC_ShowNotification_AdImpactCustomer(Vector3 adPosition, Vector3 forward, int amount)
        {
            if (!StoreInjector.Instance) return;
            if (!_notifications || !_contentProvider || !_contentLocalization)
                StoreInjector.Instance.Inject(gameObject);

            MoneyPopupSpawner.Instance.Spawn(adPosition, forward, amount, false, 1, false);
            StatsUpdater.Instance.TrackAdvertisementIncome(amount);
        }
    }
}
