// Stand-in for Photon Fusion (outside library): the runner, with an in-process list of sessions instead
// of the Photon cloud. Single and Host create a session (the starter is its first player, with the id
// MaxPlayers - 1); Client joins a session that a host in this process started. All runners of a
// session share one copy of each network object; the host runner ticks them in its FixedUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fusion.Photon.Realtime;
using Fusion.Sockets;
using UnityEngine;

namespace Fusion
{
    public delegate void OnBeforeSpawned(NetworkRunner runner, NetworkObject obj);

    public class NetworkRunner : MonoBehaviour
    {
        internal static readonly List<SessionInfo> Sessions = new List<SessionInfo>();
        private static readonly List<NetworkRunner> LobbyRunners = new List<NetworkRunner>();

        private readonly List<INetworkRunnerCallbacks> _callbacks = new List<INetworkRunnerCallbacks>();
        private SimulationBehaviour[] _ownBehaviours = new SimulationBehaviour[0];
        private string _lobbyRegion;

        public bool ProvideInput { get; set; }
        public GameMode GameMode { get; private set; }
        public SessionInfo SessionInfo { get; private set; }
        public PlayerRef LocalPlayer { get; private set; }
        public int Tick { get; private set; }
        public bool IsRunning => SessionInfo != null;
        public bool IsServer => IsRunning && GameMode != GameMode.Client;
        public bool IsClient => IsRunning && GameMode == GameMode.Client;
        /// <summary>
        /// Unity's fixed step is used here. Fusion's DeltaTime is the length of one simulation
        /// tick, set by its tick rate, not by Unity's fixed step.
        /// </summary>
        public float DeltaTime => Time.fixedDeltaTime;
        public IEnumerable<PlayerRef> ActivePlayers => SessionInfo?.Players.ToList() ?? new List<PlayerRef>();

        /// <summary>Host hook for tests: forgets every in-process session and lobby.</summary>
        public static void ResetSessions()
        {
            // As a host's shutdown does, the sessions' objects are despawned first (their Despawned runs).
            foreach (var session in Sessions.ToList())
                foreach (var obj in session.Objects.ToList()) session.Host?.Despawn(obj);
            Sessions.Clear();
            LobbyRunners.Clear();
        }

        internal static PlayerRef DefaultRpcSource => Sessions.FirstOrDefault()?.Host?.LocalPlayer ?? PlayerRef.None;

        public void AddCallbacks(params INetworkRunnerCallbacks[] callbacks) =>
            _callbacks.AddRange(callbacks.Where(c => !_callbacks.Contains(c)));

        public void RemoveCallbacks(params INetworkRunnerCallbacks[] callbacks) => _callbacks.RemoveAll(callbacks.Contains);

        /// <summary>
        /// No connection is made, so the returned task is already complete. Fusion's StartGame
        /// completes only after it has connected to the Photon cloud.
        /// </summary>
        public Task<StartGameResult> StartGame(StartGameArgs args)
        {
            if (IsRunning) return Task.FromResult(new StartGameResult(ShutdownReason.Error));
            RpcInfo.Weave();
            UseOwnComponents();
            LeaveLobby();
            GameMode = args.GameMode;
            var region = args.CustomPhotonAppSettings?.FixedRegion ?? PhotonAppSettings.Global.AppSettings.FixedRegion;
            return Task.FromResult(new StartGameResult(GameMode == GameMode.Client ? Join(args, region) : Create(args, region)));
        }

        private ShutdownReason Create(StartGameArgs args, string region)
        {
            var isHost = GameMode == GameMode.Host;
            var session = new SessionInfo(args.SessionName ?? Guid.NewGuid().ToString("N"), region, Math.Max(1, args.PlayerCount ?? 1),
                isHost && (args.IsOpen ?? true), isHost && (args.IsVisible ?? true), args.SessionProperties) { Host = this };
            Sessions.Add(session);
            Enter(session, PlayerRef.FromIndex(session.MaxPlayers - 1));
            RegisterSceneObjects();
            Fire(c => c.OnPlayerJoined(this, LocalPlayer));
            NotifyLobbies();
            return ShutdownReason.Ok;
        }

        private ShutdownReason Join(StartGameArgs args, string region)
        {
            var named = !string.IsNullOrWhiteSpace(args.SessionName);
            var candidates = Sessions.Where(s => s.Host.GameMode == GameMode.Host && s.InRegion(region)).ToList();
            var session = named
                ? candidates.FirstOrDefault(s => s.Name == args.SessionName)
                : candidates.FirstOrDefault(s => s.IsOpen && s.IsVisible && s.PlayerCount < s.MaxPlayers);
            var reason = session == null ? ShutdownReason.GameNotFound
                : !session.IsOpen ? ShutdownReason.GameClosed
                : session.PlayerCount >= session.MaxPlayers ? ShutdownReason.GameIsFull
                : ShutdownReason.Ok;
            if (reason != ShutdownReason.Ok)
            {
                Fire(c => c.OnShutdown(this, reason));
                Destroy(this);
                return reason;
            }

            var id = Enumerable.Range(0, session.MaxPlayers).First(i => !session.Players.Contains(PlayerRef.FromIndex(i)));
            var others = session.Runners.ToList();
            Enter(session, PlayerRef.FromIndex(id));
            foreach (var runner in others) runner.Fire(c => c.OnPlayerJoined(runner, LocalPlayer));
            Fire(c => c.OnConnectedToServer(this));
            foreach (var player in session.Players.ToList()) Fire(c => c.OnPlayerJoined(this, player));
            NotifyLobbies();
            return ShutdownReason.Ok;
        }

        private void Enter(SessionInfo session, PlayerRef player)
        {
            SessionInfo = session;
            LocalPlayer = player;
            Tick = 0;
            session.Runners.Add(this);
            session.Players.Add(player);
        }

        /// <summary>Reports the open, visible sessions of the region now and whenever the list changes.</summary>
        public Task<StartGameResult> JoinSessionLobby(SessionLobby sessionLobby, string lobbyId = null,
            object authentication = null, FusionAppSettings customAppSettings = null, bool? useDefaultCloudPorts = false,
            CancellationToken cancellationToken = default, bool useCachedRegions = false)
        {
            UseOwnComponents();
            _lobbyRegion = customAppSettings?.FixedRegion ?? PhotonAppSettings.Global.AppSettings.FixedRegion;
            if (!LobbyRunners.Contains(this)) LobbyRunners.Add(this);
            ReportSessions();
            return Task.FromResult(new StartGameResult(ShutdownReason.Ok));
        }

        internal static void NotifyLobbies()
        {
            foreach (var runner in LobbyRunners.ToList()) runner.ReportSessions();
        }

        private void ReportSessions()
        {
            var list = Sessions.Where(s => s.IsOpen && s.IsVisible && s.InRegion(_lobbyRegion)).ToList();
            Fire(c => c.OnSessionListUpdated(this, list));
        }

        private void LeaveLobby() => LobbyRunners.Remove(this);

        /// <summary>Leaves the session (a host's shutdown ends it and disconnects its clients); the runner
        /// component is then destroyed, as a runner is used for one session.</summary>
        public void Shutdown(ShutdownReason shutdownReason = ShutdownReason.Ok) => Leave(shutdownReason, false);

        /// <summary>The host disconnects a client of its session.</summary>
        public void Disconnect(PlayerRef player)
        {
            var runner = SessionInfo?.RunnerOf(player);
            if (runner != null && runner != this) runner.Leave(ShutdownReason.DisconnectedByPluginLogic, true);
        }

        private void Leave(ShutdownReason reason, bool disconnected)
        {
            var wasInLobby = LobbyRunners.Remove(this);
            var session = SessionInfo;
            if (session == null && !wasInLobby) return;
            if (session != null && session.Host == this)
            {
                foreach (var client in session.Runners.Where(r => r != this).ToList()) client.Leave(ShutdownReason.GameClosed, true);
                foreach (var obj in session.Objects.ToList()) Despawn(obj);
                Sessions.Remove(session);
            }
            else if (session != null)
            {
                session.Runners.Remove(this);
                session.Players.Remove(LocalPlayer);
                session.Inputs.Remove(LocalPlayer);
                foreach (var obj in session.Objects.Where(o => o.Runner == this)) obj.Runner = session.Host;
                foreach (var runner in session.Runners.ToList()) runner.Fire(c => c.OnPlayerLeft(runner, LocalPlayer));
            }

            SessionInfo = null;
            LocalPlayer = PlayerRef.None;
            if (disconnected) Fire(c => c.OnDisconnectedFromServer(this, NetDisconnectReason.Requested));
            Fire(c => c.OnShutdown(this, reason));
            NotifyLobbies();
            // Only this component is destroyed, and at once. Fusion's Shutdown returns a Task and
            // by default destroys the runner's whole GameObject.
            Destroy(this);
        }

        public NetworkObject Spawn(GameObject prefab, Vector3? position = null, Quaternion? rotation = null,
            PlayerRef? inputAuthority = null, OnBeforeSpawned onBeforeSpawned = null)
        {
            // Any runner in the session may spawn here, a client's too. In Fusion's host mode only
            // the host spawns.
            var session = SessionInfo ?? throw new InvalidOperationException("Spawn needs a running session.");
            if (prefab == null) throw new ArgumentNullException(nameof(prefab), "No prefab to spawn (an unset prefab reference?).");
            var copy = Instantiate(prefab, position ?? prefab.transform.position, rotation ?? prefab.transform.rotation);
            if (!copy.activeSelf) copy.SetActive(true); // a prefab may be kept as an inactive object
            var obj = copy.GetComponent<NetworkObject>();
            // A prefab without a NetworkObject gets one added here. Fusion spawns only registered
            // network prefabs, which carry one.
            if (obj == null) obj = copy.AddComponent<NetworkObject>();
            var objects = copy.GetComponentsInChildren<NetworkObject>(true); // the root and any nested ones
            foreach (var each in objects)
            {
                each.InputAuthority = inputAuthority ?? PlayerRef.None;
                Attach(each, session.RunnerOf(each.InputAuthority) ?? this, false);
            }

            onBeforeSpawned?.Invoke(this, obj);
            foreach (var each in objects) AddSpawned(session, each);
            return obj;
        }

        public NetworkObject Spawn(NetworkObject prefab, Vector3? position = null, Quaternion? rotation = null,
            PlayerRef? inputAuthority = null, OnBeforeSpawned onBeforeSpawned = null) =>
            Spawn(prefab.gameObject, position, rotation, inputAuthority, onBeforeSpawned);

        /// <summary>The same, for the callers that name the callback `beforeSpawned`.</summary>
        public NetworkObject Spawn(GameObject prefab, OnBeforeSpawned beforeSpawned) =>
            Spawn(prefab, null, null, null, beforeSpawned);

        public NetworkObject Spawn(NetworkPrefabRef prefab, Vector3? position = null, Quaternion? rotation = null,
            PlayerRef? inputAuthority = null, OnBeforeSpawned onBeforeSpawned = null) =>
            Spawn(prefab.Prefab, position, rotation, inputAuthority, onBeforeSpawned);

        public T Spawn<T>(T prefab, Vector3? position = null, Quaternion? rotation = null,
            PlayerRef? inputAuthority = null, OnBeforeSpawned onBeforeSpawned = null) where T : SimulationBehaviour =>
            Spawn(prefab.gameObject, position, rotation, inputAuthority, onBeforeSpawned).GetComponent<T>();

        public void Despawn(NetworkObject obj)
        {
            var session = SessionInfo;
            // There is no authority check, so a client's runner despawns too. Fusion lets only the
            // object's state authority despawn it.
            if (obj == null || obj.Despawned || session == null || !session.Objects.Contains(obj)) return;
            foreach (var behaviour in obj.Behaviours) Call(() => behaviour.Despawned(this, false));
            obj.Despawned = true;
            session.Objects.Remove(obj);
            foreach (var pair in session.PlayerObjects.Where(p => p.Value == obj).ToList()) session.PlayerObjects.Remove(pair.Key);
            Destroy(obj.gameObject);
        }

        internal void DespawnDestroyed(NetworkObject obj)
        {
            var session = SessionInfo;
            foreach (var behaviour in obj.Behaviours) Call(() => behaviour.Despawned(this, false));
            obj.Despawned = true;
            if (session == null) return;
            session.Objects.Remove(obj);
            foreach (var pair in session.PlayerObjects.Where(p => p.Value == obj).ToList()) session.PlayerObjects.Remove(pair.Key);
        }

        public void SetPlayerObject(PlayerRef player, NetworkObject obj)
        {
            if (SessionInfo == null) return;
            if (obj == null) SessionInfo.PlayerObjects.Remove(player);
            else SessionInfo.PlayerObjects[player] = obj;
        }

        public bool TryGetPlayerObject(PlayerRef player, out NetworkObject obj)
        {
            obj = null;
            return SessionInfo != null && SessionInfo.PlayerObjects.TryGetValue(player, out obj) && obj != null;
        }

        public NetworkObject GetPlayerObject(PlayerRef player) => TryGetPlayerObject(player, out var obj) ? obj : null;

        private void Attach(NetworkObject obj, NetworkRunner runner, bool isSceneObject)
        {
            obj.Runner = runner;
            obj.IsSceneObject = isSceneObject;
            obj.Despawned = false;
            obj.Behaviours = obj.GetComponentsInChildren<NetworkBehaviour>(true)
                .Where(b => b.GetComponentInParent<NetworkObject>(true) == obj).ToArray();
            foreach (var behaviour in obj.Behaviours)
            {
                behaviour.Object = obj;
                behaviour.Runner = runner;
                behaviour.CreateCollectionStorage(isSceneObject);
            }
        }

        private void AddSpawned(SessionInfo session, NetworkObject obj)
        {
            session.Objects.Add(obj);
            foreach (var behaviour in obj.Behaviours) Call(behaviour.Spawned);
            foreach (var behaviour in obj.Behaviours) behaviour.TakeSnapshot();
        }

        /// <summary>Network objects placed in a loaded scene join the session (as Fusion's scene objects do).</summary>
        private void RegisterSceneObjects()
        {
            var session = SessionInfo;
            // Scene objects are found by a scan of active NetworkObjects at session start and on
            // each host tick. Fusion instead registers them through its scene manager when a scene
            // loads.
            foreach (var obj in FindObjectsOfType<NetworkObject>())
            {
                if (obj.Despawned || (obj.Runner != null && obj.Runner.IsRunning)) continue;
                Attach(obj, this, true);
                AddSpawned(session, obj);
            }
        }

        /// <summary>The component's own callbacks and simulation behaviours on the runner's GameObject.</summary>
        private void UseOwnComponents()
        {
            AddCallbacks(GetComponents<MonoBehaviour>().OfType<INetworkRunnerCallbacks>().ToArray());
            _ownBehaviours = GetComponents<SimulationBehaviour>().Where(b => !(b is NetworkBehaviour)).ToArray();
            foreach (var behaviour in _ownBehaviours) behaviour.Runner = this;
        }

        /// <summary>A runner destroyed without Shutdown (e.g. by an engine reset) leaves the session list quietly.</summary>
        private void OnDestroy()
        {
            LobbyRunners.Remove(this);
            if (SessionInfo != null && SessionInfo.Host == this) Sessions.Remove(SessionInfo);
            SessionInfo?.Runners.Remove(this);
        }

        /// <summary>Only a runner in a session simulates (one that is only in the lobby does not).</summary>
        private void Update()
        {
            if (!IsRunning) return;
            foreach (var behaviour in _ownBehaviours.OfType<IBeforeUpdate>()) Call(behaviour.BeforeUpdate);
        }

        /// <summary>One tick of the session: inputs, FixedUpdateNetwork, Render, then change callbacks.</summary>
        private void FixedUpdate()
        {
            var session = SessionInfo;
            // Only the host's runner ticks, once per Unity FixedUpdate. Clients get none of
            // Fusion's prediction or resimulation.
            if (session == null || session.Host != this) return;
            RegisterSceneObjects();
            session.Objects.RemoveAll(o => o == null);
            var runners = session.Runners.ToList();
            foreach (var runner in runners)
            {
                runner.Tick++;
                if (!runner.ProvideInput) continue;
                var box = new NetworkInput.InputBox();
                runner.Fire(c => c.OnInput(runner, new NetworkInput(box)));
                session.Inputs[runner.LocalPlayer] = box.Value;
            }

            var behaviours = session.Objects.SelectMany(o => o.Behaviours).Where(b => b != null).ToList();
            var simulated = runners.SelectMany(r => r._ownBehaviours).Concat(behaviours).ToList();
            foreach (var behaviour in simulated.Where(Active)) Call(behaviour.FixedUpdateNetwork);
            // Render runs once per tick, straight after FixedUpdateNetwork. Fusion calls Render
            // once per Unity frame instead.
            foreach (var behaviour in simulated.Where(Active)) Call(behaviour.Render);
            foreach (var behaviour in behaviours.Where(b => b != null && b.Object != null && !b.Object.Despawned)) Call(behaviour.DetectChanges);
        }

        private static bool Active(SimulationBehaviour behaviour) =>
            behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        private void Fire(Action<INetworkRunnerCallbacks> call)
        {
            foreach (var callback in _callbacks.ToList())
            {
                if (!(callback is UnityEngine.Object component && component == null)) Call(() => call(callback));
            }
        }

        private static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
