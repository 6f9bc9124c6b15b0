namespace _scripts._by_scene._store._common
{
    /// <summary>
    /// ColorText's colours as extension methods on the text, e.g. Money.Instance.Format(c).Negative().
    /// </summary>
    public static class ColorTextExtensions
    {
        public static string Positive(this string text)
        {
            return ColorText.Positive(text);
        }

        public static string Negative(this string text)
        {
            return ColorText.Negative(text);
        }
    }
}
