/*
 * Distinguishes two kinds of file, App and Data, as an enum.
 */
namespace ZaldaRo.Core
{
    public enum FileType
    {
        App,
        Data
    }
}
