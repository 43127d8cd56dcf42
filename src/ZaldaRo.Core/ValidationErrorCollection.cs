using System.Collections.Generic;

namespace ZaldaRo.Core
{
    /// <summary>
    /// Messages in the order they were added. Count covers every entry, information included;
    /// Errors and Warnings each give only the entries of their type.
    /// </summary>
    public class ValidationErrorCollection
    {
        private readonly List<ValidationError> _items = new List<ValidationError>();

        public void Add(ValidationError error)
        {
            _items.Add(error);
        }

        public int Count => _items.Count;

        public List<ValidationError> Errors => _items.FindAll(e => e.Type == ValidationErrorType.Error);

        public List<ValidationError> Warnings => _items.FindAll(e => e.Type == ValidationErrorType.Warning);

        /// <summary>
        /// Keeps the first of the entries that have the same type and message.
        /// </summary>
        public void RemoveDuplicates()
        {
            var seen = new HashSet<string>();
            _items.RemoveAll(e => !seen.Add(e.Type + ":" + e.Message));
        }
    }
}
