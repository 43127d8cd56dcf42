/*
 * Binds a NumericUpDown to one object property. User changes to Value raise ObjectChanged through
 * the base class. Load and Save convert between the property's numeric type and the control's
 * decimal Value.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// Class that maps a NumericUpDown control to an ObjectUiMap
    /// </summary>
    public class ObjectUiNumericUpDownMap : ObjectUiMap
    {
        /// <summary>
        /// Gets the control as a NumericUpDown type
        /// </summary>
        /// <value>The control.</value>
        private NumericUpDown Control
        {
            get
            {
                return (NumericUpDown)control;
            }
        }

        public ObjectUiNumericUpDownMap(string propName, NumericUpDown control)
            :
            base(propName, control)
        {
            // This also fires for values that Load sets; ObjectUiMapper ignores those while it is
            // loading.
            control.ValueChanged +=new EventHandler(control_ValueChanged);
        }

        void control_ValueChanged(object sender, EventArgs e)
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
                return Control.Value;
            }
        }

        public override void Save(object target)
        {
            PropertyInfo pi = this.GetPropertyInfo(target);

            object val = this.Control.Value;
            // Value is a decimal, so it is converted for double and int properties; nullable and
            // decimal properties are handled inside SetData. For an int property, 2.5 becomes 2,
            // because Convert.ToInt32 rounds halves to even.
            if (pi.PropertyType == typeof(double))
                val = Convert.ToDouble(val);
            else if (pi.PropertyType == typeof(int))
                val = Convert.ToInt32(val);

            this.SetData(target, val);
        }

        public override void Load(object source)
        {
            object value = GetData(source);

            // A null property leaves the control showing its previous value.
            if (value == null)
                return;

            // With zero decimal places, the value goes through Convert.ToInt32 first, so 3.7 shows
            // as 4. A result outside Minimum or Maximum throws ArgumentOutOfRangeException.
            if (Control.DecimalPlaces == 0)
                Control.Value = (decimal)Convert.ToInt32(value);
            else
                Control.Value = Convert.ToDecimal(value);
        }
    }
}
