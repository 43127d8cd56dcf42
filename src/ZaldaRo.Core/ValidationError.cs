namespace ZaldaRo.Core
{
    /// <summary>
    /// One message found while validating or building a project.
    /// </summary>
    public class ValidationError
    {
        public ValidationError(string message)
            : this(message, ValidationErrorType.Error)
        {
        }

        public ValidationError(string message, ValidationErrorType type)
        {
            Message = message;
            Type = type;
        }

        public string Message { get; }

        public ValidationErrorType Type { get; }
    }
}
