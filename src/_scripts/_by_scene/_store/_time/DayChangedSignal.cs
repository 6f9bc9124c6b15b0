/*
 * Empty marker sent through the SignalBus whenever the day number changes.
 */
namespace _scripts._by_scene._store._time
{
    public class DayChangedSignal
    {
    }
}
