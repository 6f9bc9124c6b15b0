/*
 * Wraps text in rich-text color tags, using one fixed color each for positive, negative and
 * disabled text, so UI strings can be tinted inline.
 */
namespace _scripts._by_scene._store._common
{
    public abstract class ColorText
    {
        public static string Positive(string text)
        {
            return Color(text, "#00BB00");
        }

        public static string Negative(string text)
        {
            return Color(text, "red");
        }

        public static string Disabled(string text)
        {
            return Color(text, "#C0C0C0");
        }

        /// <summary>
        /// The flag defaults to false, so Color(text) with no flag gives the negative color.
        /// </summary>
        public static string Color(string text, bool positive = false)
        {
            return positive ? Positive(text) : Negative(text);
        }

        /// <summary>
        /// The integer is formatted with its default string form before coloring; for example,
        /// Color(-3, false) yields &lt;color=red&gt;-3&lt;/color&gt;.
        /// </summary>
        public static string Color(int value, bool positive)
        {
            return Color($"{value}", positive);
        }
        
        private static string Color(string text, string color)
        {
            return $"<color={color}>{text}</color>";
        }
    }
}
