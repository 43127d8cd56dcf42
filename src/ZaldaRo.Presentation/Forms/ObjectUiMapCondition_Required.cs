/*
 * Passes when the map reports that it holds a value; otherwise it warns the user, naming the field
 * by NiceName, and fails.
 */
using ZaldaRo.Presentation.Controls;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// The control must hold a value.
    /// </summary>
    public class ObjectUiMapCondition_Required : ObjectUiMapCondition
    {
        public override bool Check(ObjectUiMap map)
        {
            if (map.IsSet())
                return true;

            StdMessageBox.ShowWarning(string.Format("Please enter a {0}", map.NiceName));
            return false;
        }
    }
}
