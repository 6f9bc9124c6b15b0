/*
 * Drives the store scene with scripted input and checks the welcome tutorial's text and seen flag,
 * then reloads the save to confirm it stays closed.
 */
using _scripts._by_scene._store._tutorial;
using Tests.Store;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The welcome tutorial: it opens once the employee is chosen, Tab advances it and closes it, and it is not shown again.</summary>
    public class TutorialTest : StoreTest
    {
        [Fact]
        public void TheWelcomeTutorialOpensAdvancesWithTabAndIsRememberedAsSeen()
        {
            EnterStore(selectCharacter: false);
            Type("click Confirm", "wait 3");
            // Only the start of the description is expected so far, with no step yet, and the flag
            // is already set while the tutorial is open.
            Assert.True(Shown().Contains("Welcome Description: Welcome"), Shown());
            Assert.DoesNotContain("Welcome Step 1:", Shown());
            Assert.True(TutorialTracker.HasBeenSeen(TutorialId.Welcome));

            // This first Tab is expected to reveal the full description, not close the tutorial.
            Type("press Tab");
            Assert.Contains("Welcome Description: Welcome to your shop!", Shown());
            Type("wait 2.5");
            Assert.Contains("Welcome Step 1: Order articles", Shown());
            Type("wait 10", "press Tab", "wait 1");
            Assert.DoesNotContain("Welcome Description:", Shown());

            Type("press Menu", "click Menu Button - Main Menu", "wait 3");
            // Reloading through the start screen and slot 1 checks that the seen state outlives
            // leaving the store.
            Restart("Start Screen");
            Type("press Jump", "wait 1", "click Single Player", "wait 1", "click Save Slot 1", "wait 5", "click Confirm", "wait 5");
            Assert.DoesNotContain("Welcome Description:", Shown());
        }
    }
}
