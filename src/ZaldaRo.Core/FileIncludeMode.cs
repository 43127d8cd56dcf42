namespace ZaldaRo.Core
{
    /// <summary>
    /// File is 0 and Directory is 1, and reordering the members changes both.
    /// </summary>
    public enum FileIncludeMode
    {
        File,
        Directory
    }
}
