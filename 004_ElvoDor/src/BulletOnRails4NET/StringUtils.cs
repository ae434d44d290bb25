namespace BulletOnRails4NET
{
    public static class StringUtils
    {
        /// <summary>True for null, empty or white space only.</summary>
        public static bool IsBlank(string text)
        {
            return text == null || text.Trim().Length == 0;
        }
    }
}
