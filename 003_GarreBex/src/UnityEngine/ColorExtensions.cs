namespace UnityEngine
{
    public static class ColorExtensions
    {
        /// <summary>
        /// The same colour with the given alpha.
        /// </summary>
        public static Color AddAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }

        /// <summary>
        /// The same colour, fully transparent.
        /// </summary>
        public static Color RemoveAlpha(this Color color)
        {
            return new Color(color.r, color.g, color.b, 0f);
        }
    }
}
