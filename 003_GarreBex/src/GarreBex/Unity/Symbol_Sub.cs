namespace GarreBex.Unity
{
    /// <summary>
    /// 下标字符转换
    /// </summary>
    public static class Symbol_Sub
    {
        private const string Normal = "0123456789+-=()";
        private const string Subscript = "₀₁₂₃₄₅₆₇₈₉₊₋₌₍₎";

        /// <summary>
        /// Turns digits, signs and brackets into their subscript characters, for example "CO2" into "CO₂".
        /// </summary>
        public static string Sub(string text)
        {
            var chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                int index = Normal.IndexOf(chars[i]);
                if (index >= 0) chars[i] = Subscript[index];
            }
            return new string(chars);
        }
    }
}
