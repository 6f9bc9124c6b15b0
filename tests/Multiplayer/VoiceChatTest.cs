/*
 * Hosts a game and checks voice chat for the local player. The ToggleVoiceChat key flips the
 * recorder's recording and the player's muted state, which must always be opposite. The speaker
 * stays 1.5 units above its player. An announcement key moves the speaker to the Announcements
 * mixer group, with no spatial blend and with echo mode on, and two frames later returns it to
 * Voice with a blend of 0.6.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._photon_fusion._proximity_voice_chat;
using Photon.Voice.Unity;
using Produktivkeller.SimpleInput;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    public class VoiceChatTest : MultiplayerTest
    {
        [Fact]
        public void TheMuteToggleSwitchesRecordingAndTheSpeakerFollowsItsPlayer()
        {
            HostGame();
            Type("click Confirm");
            Recorder recorder = Object.FindObjectOfType<Recorder>();
            Player player = Players.GetLocalPlayer();
            var voice = player.GetComponent<PlayerProximityVoiceChat>();
            // The starting state is read rather than assumed, so the test holds whether recording
            // begins on or off.
            bool wasRecording = recorder.RecordingEnabled;

            Type("press ToggleVoiceChat");
            Assert.Equal(!wasRecording, recorder.RecordingEnabled);
            Assert.Equal(wasRecording, (bool)voice.IsMuted);
            Type("press ToggleVoiceChat");
            Assert.Equal(wasRecording, recorder.RecordingEnabled);
            Assert.Equal(!wasRecording, (bool)voice.IsMuted);

            // Moved to (3, 0, 4), the speaker is expected at (3, 1.5, 4) at once, without running
            // a frame.
            player.transform.position = new Vector3(3f, 0f, 4f);
            Assert.Equal(new Vector3(3f, 1.5f, 4f), player.GetComponentInChildren<Speaker>().transform.position);
        }

        [Fact]
        public void AnAnnouncementUsesTheAnnouncementChannelWhileItLasts()
        {
            HostGame();
            Type("click Confirm");
            Player player = Players.GetLocalPlayer();
            AudioSource speaker = player.GetComponentInChildren<Speaker>().GetComponent<AudioSource>();
            Assert.Equal("Voice", speaker.outputAudioMixerGroup.name);

            // The input is pressed directly and two frames are run for the announcement to start;
            // two more frames end it.
            InputService.Press("124");
            EngineHost.RunFrames(2);
            Assert.Equal("Announcements", speaker.outputAudioMixerGroup.name);
            Assert.Equal(0f, speaker.spatialBlend);
            Assert.True(Object.FindObjectOfType<Recorder>().DebugEchoMode);

            EngineHost.RunFrames(2);
            Assert.False(player.GetComponent<PlayerProximityVoiceChat>().IsMakingAnnouncement);
            Assert.Equal("Voice", speaker.outputAudioMixerGroup.name);
            Assert.Equal(0.6f, speaker.spatialBlend);
        }
    }
}
