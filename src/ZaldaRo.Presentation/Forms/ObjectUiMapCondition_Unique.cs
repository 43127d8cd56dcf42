/*
 * Fails after warning the user when a map's current value, taken as a string, matches one of the
 * given values regardless of case.
 */
using System;
using ZaldaRo.Presentation.Controls;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// The value must differ, ignoring case, from each of the existing values.
    /// </summary>
    public class ObjectUiMapCondition_Unique : ObjectUiMapCondition
    {
        private string[] _existingValues;

        /// <summary>
        /// The array is stored as given, so the caller decides which values count, such as leaving
        /// out the item being edited.
        /// </summary>
        public ObjectUiMapCondition_Unique(string[] existingValues)
        {
            _existingValues = existingValues;
        }

        public override bool Check(ObjectUiMap map)
        {
            string value = Convert.ToString(map.CurrentValue);

            foreach (string existing in _existingValues)
            {
                // The comparison is ordinal and ignores case: "Release" matches "RELEASE". The
                // first match stops the loop with a single warning.
                if (string.Equals(existing, value, StringComparison.OrdinalIgnoreCase))
                {
                    StdMessageBox.ShowWarning(string.Format("The {0} '{1}' is already in use, please enter another", map.NiceName, value));
                    return false;
                }
            }

            return true;
        }
    }
}
