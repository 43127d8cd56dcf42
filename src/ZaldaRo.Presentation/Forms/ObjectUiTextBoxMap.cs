/*
 * Binds a TextBox's text to a property of the mapped object. Load shows the property as a string,
 * CurrentValue returns the box's text, and each text change raises the change notice. The three
 * constructors pass no condition, one condition or a collection of conditions to the base.
 */
using System;
using System.Windows.Forms;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// Maps a TextBox to a string property.
    /// </summary>
    public class ObjectUiTextBoxMap : ObjectUiMap
    {
        /// <summary>
        /// Gets the control as a TextBox type
        /// </summary>
        private TextBox Control
        {
            get
            {
                return (TextBox)control;
            }
        }

        public ObjectUiTextBoxMap(string propName, TextBox control)
            : base(propName, control)
        {
            // Each constructor hooks TextChanged itself because they chain to the base rather than
            // to each other.
            control.TextChanged += new EventHandler(control_TextChanged);
        }

        public ObjectUiTextBoxMap(string propName, TextBox control, ObjectUiMapCondition condition)
            : base(propName, control, condition)
        {
            control.TextChanged += new EventHandler(control_TextChanged);
        }

        public ObjectUiTextBoxMap(string propName, TextBox control, ObjectUiMapConditionCollection conditions)
            : base(propName, control, conditions)
        {
            control.TextChanged += new EventHandler(control_TextChanged);
        }

        void control_TextChanged(object sender, EventArgs e)
        {
            this.FireObjectChanged();
        }

        public override object CurrentValue
        {
            get
            {
                // Text gives an empty string rather than null for an empty box.
                return Control.Text;
            }
        }

        /// <summary>
        /// A null property value shows as an empty box.
        /// </summary>
        public override void Load(object source)
        {
            // Setting Text raises TextChanged when the text differs, so loading can itself report
            // a change.
            Control.Text = Convert.ToString(GetData(source));
        }
    }
}
