using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Specialized;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// Base class that maps a property of an object to a UI control
    /// </summary>
    public abstract class ObjectUiMap
    {
        #region Events
        /// <summary>
        /// Raised by subclasses when the user changes the bound control.
        /// </summary>
        public event EventHandler ObjectChanged;

        /// <summary>
        /// Fires the ObjectChanged event
        /// </summary>
        protected void FireObjectChanged()
        {
            if (ObjectChanged != null)
                ObjectChanged(this, new EventArgs());
        }

        #endregion

        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectUiMap"/> class.
        /// </summary>
        /// <param name="propName">Name of the property.</param>
        /// <param name="control">The control.</param>
        /// <param name="condition">The condition.</param>
        public ObjectUiMap(string propName, Control control, ObjectUiMapCondition condition)
            : this(propName, control)
        {
            conditions.Add(condition);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectUiMap"/> class.
        /// </summary>
        /// <param name="propName">Name of the property.</param>
        /// <param name="control">The control.</param>
        /// <param name="conditions">The conditions.</param>
        public ObjectUiMap(string propName, Control control, ObjectUiMapConditionCollection conditions)
            : this(propName, control)
        {
            this.conditions.AddRange(conditions);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectUiMap"/> class.
        /// </summary>
        /// <param name="propName">Name of the property.</param>
        /// <param name="control">The control.</param>
        public ObjectUiMap(string propName, Control control)
        {
            this.propName = propName;
            this.control = control;
            conditions.AddRange(conditions);
        }

        #endregion
        #region Private members

        private string propName = "";
        protected Control control = null;
        /// <summary>
        /// Field initialisers run before any constructor body, so the collection exists before the
        /// chained constructors add conditions to it.
        /// </summary>
        private ObjectUiMapConditionCollection conditions = new ObjectUiMapConditionCollection();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current value.
        /// </summary>
        /// <value>The current value.</value>
        public abstract object CurrentValue
        {
            get;
        }

        /// <summary>
        /// Returns the 'nice name' of the property. This is the property name with each
        /// uppercase letter preceeded by a space. E.g. the propert 'PropertyName' becomes 'Property Name'.
        /// First letter in a property name is always capitalised.
        /// </summary>
        /// <value>The name of the nice.</value>
        public string NiceName
        {
            get
            {
                StringCollection words = new StringCollection();
                // Walks the name one character at a time and starts a new word at each uppercase
                // letter. "PropertyName" gives "Property Name", "firstName" gives "first Name" and
                // "ID" gives "I D".
                for (string rest = propName; rest.Length > 0; rest = rest.Remove(0, 1))
                {
                    // The Count check gives the first character a word to join even when it is
                    // lowercase.
                    if (Char.IsUpper(rest[0]) || words.Count == 0)
                        words.Add("");

                    words[words.Count - 1] += rest.Substring(0, 1);
                }

                string[] wordArray = new string[words.Count];
                words.CopyTo(wordArray, 0);

                return String.Join(" ", wordArray);
            }
        }
       	#endregion


        #region Methods
        /// <summary>
        /// Must be implemented. Loads the property value of the source into the control.
        /// </summary>
        /// <param name="source">The source.</param>
        public abstract void Load(object source);

        /// <summary>
        /// Saves the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        public virtual void Save(object target)
        {
            SetData(target, this.CurrentValue);
        }

        /// <summary>
        /// Validates the value. Checks to make sure all conditions added are met. 
        /// If false focus the control correctly. Use the parent controls to try and set correct tab focus
        /// etc. editing.
        /// </summary>
        /// <returns></returns>
        public virtual bool Validate()
        {
            // Stops at the first failing condition, so later conditions are not checked.
            foreach (ObjectUiMapCondition condition in conditions)
            {
                if (!condition.Check(this))
                {
                    control.Focus();

                    Control c;
                    // Selects every enclosing TabPage up to the Form, including nested tab
                    // controls, so the focused control is visible. The control must be hosted on a
                    // Form, or the walk runs past the top and reaches null.
                    for (c = control.Parent; !(c is Form); c = c.Parent)
                    {
                        if (c is TabPage)
                        {
                            TabControl tc = (TabControl)c.Parent;

                            tc.SelectedTab = (TabPage)c;
                        }
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="source">The object to get the data from.</param>
        /// <returns></returns>
        protected object GetData(object source)
        {
            PropertyInfo pi = GetPropertyInfo(source);

            return pi.GetValue(source, null);
        }

        /// <summary>
        /// Sets the data on the object for the property with correct type casting.
        /// </summary>
        /// <param name="target">The target object.</param>
        /// <param name="value">The value.</param>
        protected void SetData(object target, object value)
        {
            // The int, double and decimal types, and their nullable forms, are converted with
            // Convert. A null value converts to 0 for them. All other types receive the value
            // unchanged, so it must already match the property type.
            PropertyInfo pi = GetPropertyInfo(target);

            //Perform type casting as required
            if (pi.PropertyType == typeof(int) ||
                pi.PropertyType == typeof(int?))
            {
                // Convert rounds to even, so a decimal 2.5 saves as 2 and 3.5 saves as 4.
                pi.SetValue(target, Convert.ToInt32(value), null);
            }
            else if (pi.PropertyType == typeof(double) ||
                pi.PropertyType == typeof(double?))
            {
                pi.SetValue(target, Convert.ToDouble(value), null);
            }
            else if (pi.PropertyType == typeof(Decimal) ||
                pi.PropertyType == typeof(Decimal?))
            {
                pi.SetValue(target, Convert.ToDecimal(value), null);
            }
            else
            {
                pi.SetValue(target, value, null);
            }

        }

        /// <summary>
        /// Gets the property info for this object instance
        /// </summary>
        /// <param name="instance">The object whose property is looked up.</param>
        /// <returns></returns>
        protected PropertyInfo GetPropertyInfo(object instance)
        {
            // Only public properties of the runtime type are searched, by exact case-sensitive
            // name. MissingMemberException is thrown when none matches.
            Type type = instance.GetType();

            PropertyInfo[] piArray = type.GetProperties();
            foreach (PropertyInfo pi in piArray)
            {
                if (pi.Name == this.propName)
                {
                    return pi;
                }
            }

            throw new MissingMemberException(instance.GetType().Name, propName);
        }
    	#endregion

        /// <summary>
        /// By default checks the control is not empty. Inheriting classes can
        /// override this if the check is not valid for their control.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsSet()
        {
            // Empty text counts as unset, and whitespace counts as set.
            return control.Text != "";
        }
	}
}
