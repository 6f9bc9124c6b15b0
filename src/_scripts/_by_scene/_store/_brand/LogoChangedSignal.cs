/*
 * Parameterless signal fired when the shop logo should be refreshed.
 */
namespace _scripts._by_scene._store._brand
{
    public class LogoChangedSignal
    {
    }
}
