/*
 * Wraps text in rich-text bold tags; for example, ApplyTo("5") returns <b>5</b>.
 */
namespace _scripts._by_scene._store._common
{
    public abstract class BoldText
    {
        public static string ApplyTo(string text)
        {
            return Bold(text);
        }
        
        private static string Bold(string text)
        {
            return $"<b>{text}</b>";
        }
    }
}
