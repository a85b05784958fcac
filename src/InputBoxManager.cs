// Knows every input box that registers itself (InputBox.Awake).
public class InputBoxManager : ControlManager<InputBox>
{
	private static InputBoxManager instance;

	public static InputBoxManager Instance
	{
		get
		{
			if (instance == null) {
				instance = new InputBoxManager();
			}
			return instance;
		}
	}

	public void RegisterBox(InputBox box)
	{
		controls.RemoveAll(b => b == null);
		RegisterClient(box);
	}
}
