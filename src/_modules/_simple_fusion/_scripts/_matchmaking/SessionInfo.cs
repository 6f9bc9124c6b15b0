/*
 * Session description for the lobby, built either from a network session record or as random mock
 * data. The converting constructor reads the environment from an optional custom property. CanJoin
 * applies the open and valid checks only to real sessions, because a mock has no underlying record
 * to query.
 */
using _modules._simple_fusion._scripts._core;

namespace _modules._simple_fusion._scripts._matchmaking
{
	public class SessionInfo
	{
		public string RoomName;

		public int MaxPlayers;

		public int PlayerCount;

		public Environment Environment;

		public string Region;

		private readonly Fusion.SessionInfo _fusionSessionInfo;

		public SessionInfo()
		{
		}

		public SessionInfo(Fusion.SessionInfo fusionSessionInfo)
		{
			Region = fusionSessionInfo.Region;
			PlayerCount = fusionSessionInfo.PlayerCount;
			MaxPlayers = fusionSessionInfo.MaxPlayers;
			RoomName = fusionSessionInfo.Name;
			_fusionSessionInfo = fusionSessionInfo;
			Environment = DetermineEnvironment(fusionSessionInfo);
		}

		private Environment DetermineEnvironment(Fusion.SessionInfo sessionInfo)
		{
			// A missing key gives Environment.None. Otherwise the stored value is cast through
			// int, so a stored 2 becomes the enum member whose value is 2.
			return !sessionInfo.Properties.ContainsKey("environment")
				? Environment.None
				: (Environment)(int)sessionInfo.Properties["environment"].PropertyValue;
		}

		public bool CanJoin()
		{
			if (_isRandomMock) return PlayerCount < MaxPlayers;

			return _fusionSessionInfo.IsOpen && _fusionSessionInfo.IsValid && PlayerCount < MaxPlayers;
		}

		private bool _isRandomMock;

		public static SessionInfo RandomMock()
		{
			// The int Range excludes its maximum, so maxPlayers is 2 to 4. The player count is 1
			// to maxPlayers, so a mock can be full.
			int maxPlayers = UnityEngine.Random.Range(2, 5);

			SessionInfo sessionInfo = new()
			{
				Environment = Environment.Development,
				RoomName = UnityEngine.Random.Range(1000, 10000).ToString(),
				MaxPlayers = maxPlayers,
				PlayerCount = UnityEngine.Random.Range(1, maxPlayers + 1),
				_isRandomMock = true
			};

			return sessionInfo;
		}
	}
}
