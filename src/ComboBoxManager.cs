// Knows every combo box in the scene, to find one by its setting.
public class ComboBoxManager : ControlManager<ComboBox>
{
	private static ComboBoxManager instance;

	public static ComboBoxManager Instance
	{
		get
		{
			if (instance == null) {
				instance = new ComboBoxManager();
			}
			return instance;
		}
	}

	public ComboBox GetBoxByName(PrefNamesInt name)
	{
		foreach (ComboBox box in controls) {
			if (box != null && box.prefName == name) {
				return box;
			}
		}
		return null;
	}
}
