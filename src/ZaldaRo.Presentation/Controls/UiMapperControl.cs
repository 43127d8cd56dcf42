using System;
using System.Windows.Forms;

namespace ZaldaRo.Presentation.Controls
{
    /// <summary>
    /// Base for user controls that bind an object to child controls through ObjectUiMapper, and
    /// forward its events. InitialiseMapper must run before LoadObject, SaveObject, ValidateObject,
    /// IsObjectDirty, CurrentObject or RevertObject, because these use the mapper without a null
    /// check.
    /// </summary>
    public class UiMapperControl : UserControl
    {
        #region Events
        /// <summary>
        /// Fires when the value of the currently loaded object is changed by the user
        /// </summary>
        public event EventHandler ObjectChanged;
        /// <summary>
        /// Fires when a new object value is loaded
        /// </summary>
        public event EventHandler ObjectLoaded;
        /// <summary>
        /// Fires when the current value of the currently loaded object is saved back to the source object
        /// </summary>
        public event EventHandler ObjectSaved;
        #endregion

        #region Protected Properties

        private object _source = null;
        ZaldaRo.Presentation.Forms.ObjectUiMapper _mapper = null;

        protected void InitialiseMapper()
        {
            // GetMapperName and InitialiseMaps are virtual, so subclass overrides apply. The
            // handlers are attached only after the maps are built.
            _mapper = new ZaldaRo.Presentation.Forms.ObjectUiMapper(GetMapperName());
            InitialiseMaps(_mapper.Maps);

            _mapper.ObjectChanged += new EventHandler(_mapper_ObjectChanged);
            _mapper.ObjectLoaded += new EventHandler(_mapper_ObjectLoaded);
            _mapper.ObjectSaved += new EventHandler(_mapper_ObjectSaved);
        }

        void _mapper_ObjectLoaded(object sender, EventArgs e)
        {
            // The subclass hook runs before outside subscribers, so they see any state the hook
            // updates.
            this.OnObjectLoaded();
            if (this.ObjectLoaded != null) this.ObjectLoaded(this,new EventArgs());
        }

        protected virtual void OnObjectLoaded()
        {

        }

        void _mapper_ObjectChanged(object sender, EventArgs e)
        {
            this.OnObjectChanged();
            if (this.ObjectChanged != null) this.ObjectChanged(this, new EventArgs());
        }

        protected virtual void OnObjectChanged()
        {
            
        }

        void _mapper_ObjectSaved(object sender, EventArgs e)
        {
            this.OnObjectSaved();
            if (this.ObjectSaved != null) this.ObjectSaved(this, new EventArgs());
        }

        protected virtual void OnObjectSaved()
        {
            
        }

        protected virtual string GetMapperName()
        {
            return "UiMapper";
        }

        /// <summary>
        /// Override to add ObjectUiMap instances. The base adds none.
        /// </summary>
        protected virtual void InitialiseMaps(ZaldaRo.Presentation.Forms.ObjectUiMapCollection maps)
        {
        }

        /// <summary>
        /// Inherited classes will be called after controls are checked and specific intialisation as required.
        /// </summary>
        /// <returns>True if valid, false if otherwise</returns>
        protected virtual bool OnValidateValues()
        {
            return true;
        }

        #endregion

        #region Protected dependant members

        /// <summary>
        /// Allows dependants to get access to the underlying object ui mapper.
        /// </summary>
        /// <value>The UI mapper.</value>
        protected ZaldaRo.Presentation.Forms.ObjectUiMapper UiMapper
        {
            get
            {
                return _mapper;
            }
        }

        /// <summary>
        /// Allows dependants to force the edit status or the underlying object to be dirty
        /// if they choose
        /// </summary>
        protected void ObjectEdited()
        {
            // Does nothing before InitialiseMapper has run.
            if (_mapper != null)
                _mapper.ObjectEdited();
        }
        
        #endregion

        #region Public members

        /// <summary>
        /// Loads the source object into the control
        /// </summary>
        /// <param name="source">The source.</param>
        public void LoadObject(object source)
        {
            _source = source;
            _mapper.Load(_source);
        }

        /// <summary>
        /// Saves the object back to the source. Returns the saved object as a return object type.
        /// </summary>
        /// <returns></returns>
        public object SaveObject()
        {
            // No validation happens here. Call ValidateObject first when the conditions must hold.
            return _mapper.Save();
        }

        /// <summary>
        /// Validates the current value. Specifically checks any ObjectUiMap instances loaded into the ObjectUiMapper
        /// for validity.
        /// </summary>
        /// <returns></returns>
        public bool ValidateObject()
        {
            // The && short-circuits, so OnValidateValues runs only when every map condition passes
            // and can rely on the mapped fields being valid.
            return _mapper.Validate() && OnValidateValues();
        }

        /// <summary>
        /// Gets a value indicating whether the current object instance is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public bool IsObjectDirty
        {
            get
            {
                return _mapper.IsDirty;
            }
        }

        /// <summary>
        /// Gets the current object value of the underlying ObjectUiMapper
        /// </summary>
        /// <value>The current object.</value>
        public object CurrentObject
        {
            get
            {
                return _mapper.Object;
            }
        }

        /// <summary>
        /// Reverts the current value back to the original value, removing all edits
        /// </summary>
        public virtual void RevertObject()
        {
            _mapper.CancelChanges();
        }

        #endregion
    }
}
