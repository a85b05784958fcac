/// <summary>
/// Deletable object.
/// </summary>
public interface IDeletable
{
    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    string Name
    {
        // Only a getter is required; implementers need not allow setting the name.
        get;
    }

    /// <summary>
    /// Delete the instance.
    /// </summary>
    void Delete();
}
