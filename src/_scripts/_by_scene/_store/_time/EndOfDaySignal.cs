/*
 * Empty marker signal fired once the store clock reaches day end.
 */
namespace _scripts._by_scene._store._time
{
    public class EndOfDaySignal
    {
    }
}
