/*
 * Signal payload that carries the current list of converted session descriptions.
 */
using System.Collections.Generic;

namespace _modules._simple_fusion._scripts._matchmaking._signal
{
	public class SessionListUpdatedSignal
	{
		public List<SessionInfo> SessionInfos;
	}
}
