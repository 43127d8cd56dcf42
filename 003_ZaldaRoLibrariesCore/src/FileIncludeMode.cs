namespace ZaldaRo.Libraries.Core
{
    /// <summary>
    /// File is 0 and Dir is 1, and reordering the members changes both.
    /// </summary>
    public enum FileIncludeMode
    {
        File,
        Dir
    }
}
