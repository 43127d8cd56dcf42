using System;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// Maps a VersionEditor to a WildCardVersion property as a whole object.
    /// </summary>
    public class ObjectUiObjectMap : ObjectUiMap
    {
        /// <summary>
        /// Gets the control as a VersionEditor type
        /// </summary>
        private VersionEditor Control
        {
            get
            {
                return (VersionEditor)control;
            }
        }

        public ObjectUiObjectMap(string propName, VersionEditor control)
            : base(propName, control)
        {
            control.VersionChanged += new EventHandler(control_VersionChanged);
        }

        void control_VersionChanged(object sender, EventArgs e)
        {
            this.FireObjectChanged();
        }

        public override object CurrentValue
        {
            get
            {
                return Control.Version;
            }
        }

        public override void Load(object source)
        {
            Control.Version = (ZaldaRo.Core.WildCardVersion)GetData(source);
        }
    }
}
