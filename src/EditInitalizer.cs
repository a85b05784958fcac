using UnityEngine;

/// <summary>
/// Edit initalizer sets the <see cref="ToolBase"/> and the <see cref="Edit"/> fields for edit objects.
/// </summary>
public class EditInitalizer : MonoBehaviour
{
	/// <summary>
	/// On awake.
	/// </summary>
	void Awake()
	{
		InitEdit<IconTool>();
		InitEdit<TextTool>();
		InitEdit<LineToolGL>();
		InitEdit<WaypointTool>();
        InitEdit<FigureTool>();
	}

	/// <summary>
	/// Initializes an instance of <see cref="Edit"/> to be linked with <see cref="GameObjectEdit"/>.
	/// </summary>
	/// <typeparam name="T">The type of object we need.</typeparam>
	private void InitEdit<T>()
		where T : ToolBase
	{
		// Each call adds its own GameObjectEdit to this object, so there is one per tool type.
		// GetComponent returns null when tool T is not on the same object.
		GameObjectEdit edit = gameObject.AddComponent<GameObjectEdit>();
		edit.toolBase = GetComponent<T>();
		edit.toolType = typeof(T);
	}
}
