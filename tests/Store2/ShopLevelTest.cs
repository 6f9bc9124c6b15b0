/*
 * Checks that unlocking an extension earns 100 XP, which raises the shop from level 1 to 2, and
 * that the "Level up!" hint shows and is gone again five seconds later.
 */
using Xunit;

namespace Tests.Store2
{
    public class ShopLevelTest : OfficeTest
    {
        [Fact]
        public void EarnedXpRaisesTheLevelAndTheLevelUpHintShowsIt()
        {
            // 200000 cents is 2000.00 $, set so the unlock can be paid for.
            EnterSavedStore(saved => saved.SetMoneyInCents(200000));
            SitAtDesk();
            Assert.Contains("Shop Level Text: 1", Shown());
            Assert.DoesNotContain("Level Up Text", Shown());

            Type("click Construction App", "press SelectNext", "click Unlock Extension");
            Assert.Contains("XP Pop Up(Clone): +100 XP", Shown());
            Type("wait 1");
            Assert.Contains("Shop Level Text: 2", Shown());
            Assert.Contains("Level Up Text: Level up!", Shown());
            Type("wait 5");
            Assert.DoesNotContain("Level Up Text", Shown());
        }
    }
}
