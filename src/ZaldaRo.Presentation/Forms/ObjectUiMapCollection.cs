using System;
using System.Collections.ObjectModel;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// The maps of an ObjectUiMapper. Reports a change in any map it holds.
    /// </summary>
    public class ObjectUiMapCollection : Collection<ObjectUiMap>
    {
        /// <summary>
        /// Fires when any map in the collection raises ObjectChanged; the sender is the map.
        /// </summary>
        internal event EventHandler MapChanged;

        protected override void InsertItem(int index, ObjectUiMap item)
        {
            base.InsertItem(index, item);
            item.ObjectChanged += new EventHandler(item_ObjectChanged);
        }

        void item_ObjectChanged(object sender, EventArgs e)
        {
            if (MapChanged != null) MapChanged(sender, e);
        }
    }
}
