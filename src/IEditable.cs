using System.Collections.Generic;

/// <summary>
/// Editable interface
/// </summary>
public interface IEditable
{
    /// <summary>
    /// Gets the elements.
    /// </summary>
    /// <value>The elements.</value>
    List<EditObject> Elements
    {
        // The tools in this file set return their live backing list, not a copy.
        get;
    }
}
