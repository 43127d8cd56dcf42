/*
 * Build outcomes: success or failure, each with or without warnings.
 */
namespace ZaldaRo.Core
{
    public enum BuildResult
    {
        Success,
        SuccessWithWarnings,
        FailWithWarnings,
        Fail
    }
}
