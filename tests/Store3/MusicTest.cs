using _scripts._by_scene._store._music;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The background music follows the time of day: the working day's clips while the shop is open, the morning's while it is closed.</summary>
    public class MusicTest : StoreTest
    {
        [Fact]
        public void TheMusicChangesWithTheOpeningAndClosingOfTheShop()
        {
            EnterStore();
            AudioSource music = Object.FindObjectOfType<BackgroundMusic>().GetComponent<AudioSource>();
            // The morning's clips play from the start, before the shop first opens.
            Type("wait 4");
            Assert.Equal(0.8f * 0.6f, music.volume, 3);

            Type("look Entry Sign Marker", "press InteractWithComputerPrimary", "wait 4");
            Assert.Equal(0.7f * 0.6f, music.volume, 3);

            Type("press InteractWithComputerPrimary", "wait 4");
            Assert.Equal(0.8f * 0.6f, music.volume, 3);
        }
    }
}
