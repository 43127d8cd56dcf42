/*
 * Binds a CheckBox's Checked state to a bool property of the mapped object. Load copies the
 * property into the box, CurrentValue reads the box back, and each tick or untick raises the
 * change notice.
 */
using System;
using System.Windows.Forms;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// Maps a CheckBox to a bool property.
    /// </summary>
    public class ObjectUiCheckBoxMap : ObjectUiMap
    {
        /// <summary>
        /// Gets the control as a CheckBox type
        /// </summary>
        private CheckBox Control
        {
            get
            {
                return (CheckBox)control;
            }
        }

        public ObjectUiCheckBoxMap(string propName, CheckBox control)
            : base(propName, control)
        {
            control.CheckedChanged += new EventHandler(control_CheckedChanged);
        }

        void control_CheckedChanged(object sender, EventArgs e)
        {
            this.FireObjectChanged();
        }

        public override object CurrentValue
        {
            get
            {
                return Control.Checked;
            }
        }

        public override void Load(object source)
        {
            // Unboxing throws when the property value is not a bool, null included. Setting a
            // different value raises CheckedChanged, so a load can also report a change.
            Control.Checked = (bool)GetData(source);
        }
    }
}
