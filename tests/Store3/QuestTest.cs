/*
 * Tests the first tutorial quest. The quest is picked at entry, and its pointer shows after a few
 * seconds. Ordering three boxes completes it, paying 200 cents and 5 XP and removing the pointer.
 * Some seconds later the next quest is picked.
 */
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._quest;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._quest._pointers._pointer;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The tutorial quests: the first is picked, its progress follows the player, completing it pays money and XP.</summary>
    public class QuestTest : StoreTest
    {
        [Fact]
        public void OrderingThreeBoxesCompletesTheFirstQuestAndPicksTheNext()
        {
            EnterStore();
            Assert.Equal(QuestId.OrderArticle, Quests.Instance.QuestId);
            Assert.Contains("headerText: Order articles", Shown());
            Assert.Contains("/3", Shown());
            // The pointer only appears after a few seconds, so the test waits first.
            Type("wait 6");
            Assert.Single(Object.FindObjectsOfType<Pointer>());

            Type("look Desk Marker", "press InteractWithComputerPrimary", "wait 2", "click Shop App",
                "click Apple", "click Increase Amount", "click Increase Amount", "click Buy");
            // The baselines are read after Buy, so the change below is the reward alone.
            int cents = Money.Instance.Cents;
            int xp = Statistics.Instance.GetCompleteStatisticsSnapshot().Xp;
            Type("wait 4");
            Assert.Equal(cents + 200, Money.Instance.Cents);
            Assert.Equal(xp + 5, Statistics.Instance.GetCompleteStatisticsSnapshot().Xp);
            Assert.Empty(Object.FindObjectsOfType<Pointer>());
            // The next quest is picked only after a further delay.
            Type("wait 8");
            Assert.Equal(QuestId.PlaceArticle, Quests.Instance.QuestId);
        }
    }
}
