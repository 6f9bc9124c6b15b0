/*
 * Three environment values, with None as the zero default.
 */
namespace _modules._simple_fusion._scripts._core
{
    public enum Environment
    {
        None,
        Production,
        Development
    }
}
