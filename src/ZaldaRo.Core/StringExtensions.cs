namespace ZaldaRo.Core
{
    public static class StringExtensions
    {
        /// <summary>
        /// Example: "apartment" and "APARTMENT" both give "Apartment".
        /// </summary>
        public static string Capitalise(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            return s.Substring(0, 1).ToUpperInvariant() + s.Substring(1).ToLowerInvariant();
        }
    }
}
