/*
 * Registers and builds the two multiplayer menu scenes, the host screen and the connect screen.
 * Each scene builder creates its objects and wires their components' fields by name, using the
 * shared helpers for the connection attempt panel, the room code digits, the connect type tabs and
 * the session row prefab. Both screens end with matching error and back paths: on error or back
 * the screen's scenes are unloaded and the previous menu is loaded, and on success the attempt
 * loads "Store". AddProximityVoiceChat is called while the player prefab is built, and
 * AddPlayerList fills a given dialog. Both of them finish with SpeakerLook, so the voice indicator
 * and the list rows share their sprites and colours.
 */
using System.Collections.Generic;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._connect_screen;
using _scripts._by_scene._connect_screen._connect_type;
using _scripts._by_scene._connect_screen._installer;
using _scripts._by_scene._connect_screen._lobby;
using _scripts._by_scene._host_screen;
using _scripts._by_scene._host_screen._installer;
using _scripts._by_scene._photon_fusion._proximity_voice_chat;
using _scripts._by_scene._store._player_list;
using _scripts._pages;
using Photon.Voice.Fusion;
using Photon.Voice.Unity;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The multiplayer menus under the "Photon Fusion" scene: the host screen (maximum player count,
    /// joining only with the room code, hosting) and the connect screen (room code, quick join, the
    /// list of open games); and the parts of the store and of the player that the players' jobs use:
    /// the player list and the proximity voice chat.
    /// </summary>
    internal static partial class Scenes
    {
        /// <summary>
        /// Sets how many Digit steppers ConnectScreen creates, one per code position, named "Digit
        /// 1" to "Digit 6".
        /// </summary>
        private const int RoomCodeLength = 6;

        static partial void RegisterMultiplayerMenus()
        {
            // These names are the same strings the connection attempts unload and load, so
            // renaming a scene here also means changing those lists.
            EngineHost.RegisterScene("Host Screen", HostScreen);
            EngineHost.RegisterScene("Connect Screen", ConnectScreen);
        }

        private static void HostScreen()
        {
            // The context names the "Photon Fusion" scene, which BuildPhotonFusion adds to its own
            // ContractNames, and uses the host screen's installer.
            Context("Photon Fusion", typeof(HostScreenInstaller));
            var hostScreen = Build.Add<HostScreen>("Host Screen", null);
            // The title is a child of the top bar object, which carries ConnectionAttemptTopBar,
            // and shows the localisation key "host-screen.title".
            Text("Host Screen Title", Build.Object("Top Bar", null, typeof(ConnectionAttemptTopBar)).transform, "host-screen.title");

            var before = Build.Add<BeforeConnectionAttempt>("Before Connection Attempt", null);
            Transform count = Build.Object("Maximum Player Count", before.transform).transform;
            Text("Maximum Player Count Label", count, "host-screen.maximum-player-count");
            // The stepper is added to the existing count object rather than to a new one. Its
            // value text starts at "4", and its animation and auto-step timings are the same as
            // those of each room code Digit.
            Build.Add<MaximumPlayerCount>(count.gameObject, ("decreaseButton", Build.Add<Button>("Fewer Players", count)),
                ("increaseButton", Build.Add<Button>("More Players", count)),
                ("textValue", Text("Maximum Player Count Value", count, "4")), ("valueFontSizeAnimationRange", new Vector2(36f, 44f)),
                ("startAutoValueDuration", 0.4f), ("autoValueStepTime", 0.15f), ("_beforeConnectionAttempt", before));

            var roomCodeOnly = Build.Add<LetPlayersOnlyJoinWithRoomCode>("Only With Room Code", before.transform);
            // The check icon holds an "x" text as its child, and the icon is handed to the toggle
            // component as checkIcon.
            var checkIcon = Build.Add<Image>("Only With Room Code Check", roomCodeOnly.transform);
            Text("Only With Room Code Check Mark", checkIcon.transform, "x");
            Build.Set(roomCodeOnly, ("checkIcon", checkIcon));
            // The whole row works as a button, so a click anywhere on it calls Toggle.
            roomCodeOnly.gameObject.AddComponent<Button>().onClick.AddListener(roomCodeOnly.Toggle);
            Text("Only With Room Code Label", roomCodeOnly.transform, "host-screen.only-with-room-code");
            Button("Host Game", before.transform, hostScreen.HostGame);

            // If hosting fails, only "Host Screen" is unloaded and "Save Slot Selection" is loaded
            // again. If it succeeds, ConnectionAttempt unloads "Host Screen" and loads "Store".
            ConnectionAttempt("Host Screen", new List<string> { "Host Screen" }, new List<string> { "Save Slot Selection" });
            // The back button takes the same unload and load lists as the error path, so backing
            // out and failing both lead to the same screen.
            BackButton(new List<string> { "Host Screen" }, new List<string> { "Save Slot Selection" });
        }

        private static void ConnectScreen()
        {
            Context("Photon Fusion", typeof(ConnectScreenInstaller));
            Text("Connect Screen Title", Build.Object("Top Bar", null, typeof(ConnectionAttemptTopBar)).transform, "connect-screen.title");
            // Unlike the host screen, an error here also unloads "Photon Fusion" and returns to
            // "Connect or Host Screen".
            ConnectionAttempt("Connect Screen", new List<string> { "Connect Screen", "Photon Fusion" }, new List<string> { "Connect or Host Screen" });

            // The panels of the three ways to join, each shown when its connect type is chosen.
            var roomCodePanel = Build.Add<ConnectTypePanel>("Room Code Panel", null);
            Hidden(roomCodePanel.gameObject);
            // The room code panel's lobby stays empty; only the game list panel, built further
            // down, is given one.
            EngineHost.LeaveEmpty(roomCodePanel, "lobby");
            // connectAsClient is true here because this attempt joins an existing room instead of
            // hosting one.
            var before = Build.Add<BeforeConnectionAttempt>("Before Connection Attempt", roomCodePanel.transform, ("connectAsClient", true));
            Hidden(before.gameObject);
            // showInstant points at the hidden pre-attempt object, so the digits and the Connect
            // button belong to this panel alone.
            Build.Set(roomCodePanel, ("showInstant", before));
            Transform roomNumber = Build.Object("Room Number", before.transform, typeof(SimpleUiElement), typeof(RoomNumber)).transform;
            // With RoomCodeLength 6, the loop runs for i = 1 to 6 and creates six digit children
            // under the RoomNumber object.
            for (int i = 1; i <= RoomCodeLength; i++) Digit($"Digit {i}", roomNumber);
            var connect = Build.Add<ConnectButton>("Connect", before.transform);
            connect.gameObject.AddComponent<Button>().onClick.AddListener(connect.Connect);
            Text("Connect Label", connect.transform, "connect-screen.connect");

            var quickJoinPanel = Build.Add<QuickJoinPanel>("Quick Join Panel", null);
            Hidden(quickJoinPanel.gameObject);
            EngineHost.LeaveEmpty(quickJoinPanel, "lobby");
            // The quick join panel gets neither a lobby nor an instant child; it has no extra
            // controls of its own.
            EngineHost.LeaveEmpty(quickJoinPanel, "showInstant");

            var lobby = Build.Add<Lobby>("Lobby", null);
            Hidden(lobby.gameObject);
            Transform table = Build.Object("Table", lobby.transform).transform;
            // The page prefab is built only once and is handed to Pages as the template for its
            // page markers.
            GameObject page = Build.Prefab("Page", () => Build.Object("Page", null, typeof(Image), typeof(Page)));
            // The session table starts with an empty cursorHints list. Its row prefab comes from
            // SessionRowPrefab.
            var sessions = Build.Add<SessionTable>("Sessions", table, ("noGameFoundHint", Text("No Game Found", table, "connect-screen.game-list.no-game-found")),
                ("rowPrefab", SessionRowPrefab()), ("pages", Build.Add<Pages>("Pages", table, ("pagePrefab", page))), ("cursorHints", new List<GameObject>()));
            // The page buttons can only be created after the table exists, because their click
            // handlers are its PreviousPage and NextPage methods.
            Build.Set(sessions, ("leftAndRightButton", new List<Button> { Button("Previous Page", table, sessions.PreviousPage), Button("Next Page", table, sessions.NextPage) }));
            Build.Set(lobby, ("text", Text("Lobby Feedback", lobby.transform, "")), ("table", table));
            // This is the only panel given a lobby, so only choosing "Game List" brings up the
            // session table.
            var lobbyPanel = Build.Add<ConnectTypePanel>("Game List Panel", null, ("lobby", lobby));
            Hidden(lobbyPanel.gameObject);
            EngineHost.LeaveEmpty(lobbyPanel, "showInstant");
            Build.Object("Controller Icon For Joining", null, typeof(ControllerIconForJoiningInLobby));

            Transform types = Build.Object("Connect Types", null, typeof(SimpleUiElement), typeof(ConnectTypes)).transform;
            // With the creation order Room Code, Quick Join, Game List read as indices 0, 1, 2,
            // each tab points at its neighbour, and the two ends get -1. For example, Quick Join
            // moves right to 2 and left to 0.
            ConnectType("Room Code", types, roomCodePanel, "connect-screen.room-code", 1, -1);
            ConnectType("Quick Join", types, quickJoinPanel, "connect-screen.quick-join", 2, 0);
            ConnectType("Game List", types, lobbyPanel, "connect-screen.game-list", -1, 1);

            BackButton(new List<string> { "Connect Screen", "Photon Fusion" }, new List<string> { "Connect or Host Screen" });
        }

        /// <summary>
        /// The attempt's panel (hidden until an attempt starts) with its feedback text, and the footer
        /// whose error controls lead back; success replaces the screen by the store.
        /// </summary>
        private static void ConnectionAttempt(string screenScene, List<string> scenesToUnloadOnError, List<string> scenesToLoadOnError)
        {
            // The attempt and its controls footer share one parent object, "Connection".
            Transform screen = Build.Object("Connection", null).transform;
            // Success always unloads the calling screen's scene and loads "Store"; only the error
            // lists differ between callers.
            var attempt = Build.Add<ConnectionAttempt>("Connection Attempt", screen, ("scenesToUnload", new List<string> { screenScene }),
                ("scenesToLoad", new List<string> { "Store" }), ("scenesToUnloadOnError", scenesToUnloadOnError),
                ("scenesToLoadOnError", scenesToLoadOnError));
            Build.Set(attempt, ("feedbackText", Text("Connection Feedback", attempt.transform, "")));
            // The attempt is hidden at build time and is shown only once an attempt starts.
            Hidden(attempt.gameObject);
            Transform footer = Build.Object("Controls Footer", screen).transform;
            GameObject errors = Build.Object("Errors", footer);
            GameObject hints = Build.Object("Hints", footer);
            // The footer switches between the "Errors" group and the "Hints" group. The Cancel
            // button sits in the errors group.
            Build.Add<ConnectionAttemptControlsFooter>(footer.gameObject, ("errorElements", new List<GameObject> { errors }),
                ("beforeConnectionAttemptElements", new List<GameObject> { hints }));
            // Cancel calls the attempt's Back method.
            Button("Cancel", errors.transform, attempt.Back);
        }

        /// <summary>One digit of the room code: its value and the buttons that step it.</summary>
        private static void Digit(string name, Transform roomNumber)
        {
            Transform digit = Build.Object(name, roomNumber).transform;
            // Each digit's text starts at "0" and uses the same stepper timings as the player
            // count.
            Build.Add<Digit>(digit.gameObject, ("decreaseButton", Build.Add<Button>("Decrease", digit)),
                ("increaseButton", Build.Add<Button>("Increase", digit)), ("textValue", Text(name + " Value", digit, "0")),
                ("valueFontSizeAnimationRange", new Vector2(36f, 44f)), ("startAutoValueDuration", 0.4f), ("autoValueStepTime", 0.15f));
        }

        private static void ConnectType(string name, Transform types, ConnectTypePanel panel, string key, int right, int left)
        {
            var type = Build.Add<ConnectTypeSelectable>(name, types, ("connectTypePanel", panel));
            // These indices set which tab is selected next when moving right or left from this
            // one.
            type.indexToSelectToRight = right;
            type.indexToSelectToLeft = left;
            Text(name + " Label", type.transform, key);
        }

        /// <summary>A row of the list of open games: number, room code, players, region; a click joins.</summary>
        private static GameObject SessionRowPrefab()
        {
            // The factory runs inside Build.Prefab. The row's text fields start empty and are
            // filled per session.
            return Build.Prefab("Session", () =>
            {
                var row = Build.Add<SessionTableRow>("Session", null);
                Build.Set(row, ("joinButton", Build.Add<Button>("Join", row.transform)),
                    ("controllerJoinHint", Build.Object("Controller Join Hint", row.transform)),
                    ("index", Text("Session Number", row.transform, "")), ("room", Text("Session Room", row.transform, "")),
                    ("playerCount", Text("Session Players", row.transform, "")), ("region", Text("Session Region", row.transform, "")));
                return row.gameObject;
            });
        }

        /// <summary>
        /// The player's proximity voice chat (for the player prefab): its voice object with a speaker that
        /// it carries, the speak indicator and the voice state that its RPCs change.
        /// </summary>
        private static void AddProximityVoiceChat(GameObject player)
        {
            // The RPC component is kept in a variable so it can be passed to
            // PlayerProximityVoiceChat below.
            var rpc = player.AddComponent<PlayerVoiceChatRPC>();
            player.AddComponent<VoiceNetworkObject>();
            // The speaker lives on its own child object, with the AudioSource it plays through.
            Build.Object("Speaker", player.transform, typeof(Speaker), typeof(AudioSource));
            player.AddComponent<SetSpeakerToPositionWhenSpawned>();
            // The two mixer groups are created here with only their names set: "Voice" for normal
            // speech and "Announcements" for announcements.
            var speaker = Build.Add<ConfigureSpeakerForProximityVoiceChat>(player, ("maximumOcclusion", 0.8f),
                ("volumeChangeSpeedOnSoundOcclusion", 5f), ("audioMixerGroupDefault", new AudioMixerGroup { name = "Voice" }),
                ("audioMixerGroupForAnnouncements", new AudioMixerGroup { name = "Announcements" }));
            var voice = Build.Add<PlayerProximityVoiceChat>(player, ("image", Build.Add<Image>("Speak Indicator Icon", player.transform)),
                ("playerVoiceChatRPC", rpc), ("configureSpeakerForProximityVoiceChat", speaker));
            // The speaker configuration and the voice chat refer to each other. The back reference
            // is set only now, because the voice component did not exist before this step.
            Build.Set(speaker, ("playerProximityVoiceChat", voice));
            SpeakerLook(voice);
        }

        /// <summary>The store's list of players (in the player list dialog): a row a player, with its voice volume and kick button.</summary>
        private static void AddPlayerList(PlayerListDialog dialog)
        {
            // Each row has a speaker image, a name, a volume text starting at "100%", a slider and
            // a kick button.
            GameObject entry = Build.Prefab("Player List Entry", () =>
            {
                var row = Build.Add<PlayerListEntry>("Player List Entry", null);
                var volume = Build.Add<Slider>("Volume", row.transform);
                Build.Object("Handle Slide Area", volume.transform);
                var kick = Build.Add<Button>("Kick", row.transform);
                Build.Set(row, ("speakerImage", Build.Add<Image>("Speaker", row.transform)), ("playerNameText", Text("Player Name", row.transform, "")),
                    ("volumeText", Text("Volume Value", row.transform, "100%")), ("volumeSlider", volume), ("kickButton", kick));
                // The listeners are added as persistent ones, so they are saved with the prefab's
                // events.
                UnityEventTools.AddPersistentListener(volume.onValueChanged, row.ChangeVolume);
                UnityEventTools.AddPersistentListener(kick.onClick, row.Kick);
                SpeakerLook(row);
                return row.gameObject;
            });
            // PlayerList receives the prefab's PlayerListEntry component rather than its
            // GameObject.
            Build.Add<PlayerList>("Player List", dialog.transform, ("playerListEntryPrefab", entry.GetComponent<PlayerListEntry>()), ("playerListDialog", dialog));
        }

        /// <summary>The sprites and colours of a speak indicator, one for each voice state.</summary>
        private static void SpeakerLook(Component indicator)
        {
            Sprite Sprite(string name)
            {
                // Every state sprite is a 32 by 32 rect with its pivot at the zero corner, named
                // after its state.
                Sprite sprite = UnityEngine.Sprite.Create(null, new Rect(0, 0, 32, 32), Vector2.zero);
                sprite.name = name;
                return sprite;
            }

            Build.Set(indicator, ("announcementSprite", Sprite("Announcement")), ("speakingSprite", Sprite("Speaking")), ("mutedSprite", Sprite("Muted")),
                ("highlightColor", new Color(0.2f, 0.8f, 0.2f)), ("defaultColor", Color.white), ("mutedColor", new Color(0.8f, 0.1f, 0.1f)));
            // Only the voice chat indicator gets a "Not Speaking" sprite; player list rows use
            // just the other three sprites.
            if (indicator is PlayerProximityVoiceChat) Build.Set(indicator, ("notSpeakingSprite", Sprite("Not Speaking")));
        }
    }
}
