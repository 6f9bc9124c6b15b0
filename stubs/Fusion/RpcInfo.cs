// Stand-in for Photon Fusion (outside library): who sent an RPC. Fusion's weaver rewrites each [Rpc]
// method to send it; here the body runs directly on the call, and Weave (run when a runner starts) puts
// a prefix before each [Rpc] method that takes an RpcInfo (as the weaver does, with Harmony): the call
// gets the local player of the runner of the behaviour it was called on, the runner that sent it. An
// RPC without that (its behaviour not spawned) comes from the process's own player (the local player
// of the first session's host runner).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HarmonyLib;

namespace Fusion
{
    public struct RpcInfo
    {
        private static readonly HashSet<Assembly> Woven = new HashSet<Assembly>();
        private PlayerRef _source;

        public RpcInfo(PlayerRef source)
        {
            _source = source;
        }

        public PlayerRef Source => _source.IsRealPlayer ? _source : NetworkRunner.DefaultRpcSource;

        internal static void Weave()
        {
            var harmony = new Harmony("Fusion.RpcInfo");
            var prefix = new HarmonyMethod(typeof(RpcInfo).GetMethod(nameof(FromSender), BindingFlags.Static | BindingFlags.NonPublic));
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && Woven.Add(a)))
            foreach (var type in AccessTools.GetTypesFromAssembly(assembly).Where(t => t.IsSubclassOf(typeof(NetworkBehaviour))))
            foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .Where(m => m.GetCustomAttribute<RpcAttribute>() != null && m.GetParameters().Any(p => p.ParameterType == typeof(RpcInfo))))
                harmony.Patch(method, prefix);
        }

        private static void FromSender(NetworkBehaviour __instance, object[] __args)
        {
            for (var i = 0; i < __args.Length; i++)
                if (__args[i] is RpcInfo info && !info._source.IsRealPlayer && __instance.Runner != null && __instance.Runner.IsRunning)
                    __args[i] = new RpcInfo(__instance.Runner.LocalPlayer);
        }
    }
}
