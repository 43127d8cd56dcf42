namespace ZaldaRo.Core
{
    /// <summary>
    /// Error is 0, so a message created without a type is an error.
    /// </summary>
    public enum ValidationErrorType
    {
        Error,
        Warning,
        Info
    }
}
