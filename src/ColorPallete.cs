using UnityEngine;

// The colour palette: a tile a colour. A tap on a tile asks for its colour (ColorChangedRequest), selects it,
// keeps its index in the prefs and tells the listeners (ColorChanged); the selected tile shows frame 1.
public class ColorPallete : MonoBehaviour
{
	public delegate void ColorChangedHandler(Color color);

	public event ColorChangedHandler ColorChanged;
	public event ColorChangedHandler ColorChangedRequest;

	public Color[] colors;
	public ObserverCollider[] tiles;
	public Color selectedColor;

	private static ColorPallete instance;

	public static ColorPallete Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(ColorPallete)) as ColorPallete;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		selectedColor = GetColor(PlayerPrefs.GetInt(PrefNamesInt.color.ToString()));
		for (int i = 0; i < tiles.Length; i++) {
			int index = i;
			tiles[i].TouchUp += delegate(ObserverTouch touch) {
				Select(index);
			};
			tiles[i].animation2D.InitAnimationMesh();
			tiles[i].animation2D.SetColor(colors[i]);
		}
		ShowSelected();
	}

	// The colour of the given index; white for an index the palette has not.
	public Color GetColor(int index)
	{
		return index >= 0 && index < colors.Length ? colors[index] : Color.white;
	}

	public int GetColorIndex(Color color)
	{
		return System.Array.IndexOf(colors, color);
	}

	private void Select(int index)
	{
		Color color = colors[index];
		if (ColorChangedRequest != null) {
			ColorChangedRequest(color);
		}
		selectedColor = color;
		PlayerPrefs.SetInt(PrefNamesInt.color.ToString(), index);
		ShowSelected();
		if (ColorChanged != null) {
			ColorChanged(color);
		}
	}

	private void ShowSelected()
	{
		for (int i = 0; i < tiles.Length; i++) {
			tiles[i].animation2D.SetFrame(colors[i] == selectedColor ? 1 : 0);
		}
	}
}
