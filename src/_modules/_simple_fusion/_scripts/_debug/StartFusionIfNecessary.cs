/*
 * Holds inspector settings: a default room name, a game mode and lists of scenes to unload and
 * load. It has no behaviour of its own.
 */
using System.Collections.Generic;
using _modules._simple_fusion._scripts._core;
using Dreamteck.Splines;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._debug
{
	public class StartFusionIfNecessary : MonoBehaviour
	{
		[SerializeField] private string defaultRoomName;

		[SerializeField] private GameMode gameMode;

		[SerializeField] private List<string> scenesToUnload;
		[SerializeField] private List<string> scenesToLoad;
	}
}
