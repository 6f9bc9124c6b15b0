using _scripts._by_scene._store._audio;
using Tests.Store;
using UnityEngine;
using Xunit;

namespace Tests.Store3
{
    /// <summary>The ambient sound loops while the player is inside its volume and fades out when they leave it.</summary>
    public class AmbientSoundTest : StoreTest
    {
        [Fact]
        public void TheAmbientLoopPlaysInsideItsVolumeAndStopsOutside()
        {
            EnterStore();
            AudioSource ambient = Object.FindObjectOfType<AmbientAudioLoopInStore>().GetComponent<AudioSource>();
            // Out to the staff chair and back into the shop's middle.
            Type("look Staff Chair Marker", "press InteractWithComputerPrimary", "wait 2", "press StandUp", "wait 1",
                "press Menu", "click Menu Button - Teleport", "wait 2");
            Assert.True(ambient.isPlaying);
            Assert.Equal(0.5f, ambient.volume, 3);

            Type("look Staff Chair Marker", "press InteractWithComputerPrimary", "wait 3");
            Assert.False(ambient.isPlaying);
        }
    }
}
