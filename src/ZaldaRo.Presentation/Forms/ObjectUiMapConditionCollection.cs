using System.Collections.Generic;

namespace ZaldaRo.Presentation.Forms
{
    /// <summary>
    /// The conditions of an ObjectUiMap, checked in order.
    /// </summary>
    public class ObjectUiMapConditionCollection : List<ObjectUiMapCondition>
    {
    }
}
