/*
 * Empty marker signal fired whenever the store clock's whole hour changes.
 */
namespace _scripts._by_scene._store._time
{
    public class HourChangedSignal
    {
    }
}
