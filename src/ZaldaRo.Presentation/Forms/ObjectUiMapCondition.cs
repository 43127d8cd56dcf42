namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// A condition the value of an ObjectUiMap must meet before the object can be saved.
    /// </summary>
    public abstract class ObjectUiMapCondition
    {
        /// <summary>
        /// Returns true when the map's current value meets the condition.
        /// </summary>
        public abstract bool Check(ObjectUiMap map);
    }
}
