using System;
using System.Windows.Forms;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// Binds one object to controls through a set of ObjectUiMap instances. Load fills the
    /// controls from the object, Save writes them back; the object itself is only changed by Save.
    /// </summary>
    public class ObjectUiMapper
    {
        #region Events
        /// <summary>
        /// Fires when the user changes a mapped control, or when ObjectEdited is called.
        /// </summary>
        public event EventHandler ObjectChanged;
        /// <summary>
        /// Fires after the controls have been filled from a newly loaded object.
        /// </summary>
        public event EventHandler ObjectLoaded;
        /// <summary>
        /// Fires after the control values have been written back to the object.
        /// </summary>
        public event EventHandler ObjectSaved;
        #endregion

        #region Private members

        private string _name;
        private ObjectUiMapCollection _maps = new ObjectUiMapCollection();
        private object _object = null;
        private bool _isDirty = false;
        private bool _loading = false;

        #endregion

        public ObjectUiMapper(string name)
        {
            _name = name;
            _maps.MapChanged += new EventHandler(_maps_MapChanged);
        }

        void _maps_MapChanged(object sender, EventArgs e)
        {
            // Maps also report the values that Load itself puts into the controls; those are not
            // edits.
            if (!_loading)
                ObjectEdited();
        }

        #region Properties

        /// <summary>
        /// Gets the name the mapper was created with.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the maps between the object's properties and the controls.
        /// </summary>
        public ObjectUiMapCollection Maps
        {
            get { return _maps; }
        }

        /// <summary>
        /// Gets the loaded object.
        /// </summary>
        public object Object
        {
            get { return _object; }
        }

        /// <summary>
        /// Gets a value indicating whether the controls hold edits not yet saved to the object.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks the object as edited and fires ObjectChanged.
        /// </summary>
        public void ObjectEdited()
        {
            _isDirty = true;
            if (ObjectChanged != null) ObjectChanged(this, new EventArgs());
        }

        /// <summary>
        /// Fills the controls from the source object. Changes the controls report while loading
        /// are not edits.
        /// </summary>
        /// <param name="source">The source.</param>
        public void Load(object source)
        {
            _object = source;
            _loading = true;
            try
            {
                foreach (ObjectUiMap map in _maps)
                    map.Load(source);

                // Controls that the ObjectLoaded handlers refresh are part of the load too.
                if (ObjectLoaded != null) ObjectLoaded(this, new EventArgs());
            }
            finally
            {
                _loading = false;
            }
            _isDirty = false;
        }

        /// <summary>
        /// Writes the control values back to the loaded object and returns it.
        /// </summary>
        public object Save()
        {
            foreach (ObjectUiMap map in _maps)
                map.Save(_object);
            _isDirty = false;

            if (ObjectSaved != null) ObjectSaved(this, new EventArgs());
            return _object;
        }

        /// <summary>
        /// Checks the conditions of every map, stopping at the first map that fails.
        /// </summary>
        public bool Validate()
        {
            foreach (ObjectUiMap map in _maps)
            {
                if (!map.Validate())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Discards the edits by filling the controls from the object again.
        /// </summary>
        public void CancelChanges()
        {
            Load(_object);
        }

        #endregion
    }
}
