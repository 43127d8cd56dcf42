/*
 * Binds one RadioButton to a property, with the button standing for one specific value. Several
 * maps on the same property, each with its own value, form a choice group, and only the checked
 * button writes on Save.
 */
using System;
using System.Windows.Forms;

namespace ZaldaRo.Presentation.Forms
{
    public class ObjectUiRadioButtonMap : ObjectUiMap
    {
        /// <summary>
        /// The value the property holds when this button is checked; it may be null to stand for an
        /// unset property.
        /// </summary>
        private object _checkedValue;

        /// <summary>
        /// Gets the control as a RadioButton type
        /// </summary>
        /// <value>The control.</value>
        private RadioButton Control
        {
            get
            {
                return (RadioButton)control;
            }
        }

        public ObjectUiRadioButtonMap(string propName, RadioButton control, object checkedValue)
            : base(propName, control)
        {
            _checkedValue = checkedValue;

            control.CheckedChanged +=new EventHandler(control_CheckedChanged);
        }

        void control_CheckedChanged(object sender, EventArgs e)
        {
            this.FireObjectChanged();
        }

        /// <summary>
        /// Gets the current value.
        /// </summary>
        /// <value>The current value.</value>
        public override object CurrentValue
        {
            get
            {
                // An unchecked button reports null.
                if (Control.Checked)
                    return _checkedValue;

                return null;
            }
        }

        public override void Save(object target)
        {
            // Unchecked buttons write nothing, so the checked button in the group decides the
            // value. If none is checked, the property keeps its old value.
            if (Control.Checked)
                SetData(target, _checkedValue);
        }

        public override void Load(object source)
        {
            object value = GetData(source);

            if (value == null)
            {
                // A null property checks this button only when its own value is null.
                Control.Checked = (_checkedValue == null);
                return;
            }
            else if (source == null)
            {
                Control.Checked = false;
                return;
            }
                
            // Equals compares boxed values by type as well as value, so an int 1 does not match a
            // long 1.
            Control.Checked = value.Equals(_checkedValue);
        }
    }
}
