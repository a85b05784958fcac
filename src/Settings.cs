/*
 * Holds a user's name and tool color. ColorChanged is raised on every assignment to ToolColor,
 * even when the value is unchanged.
 */
using UnityEngine;

public class Settings
{
    public delegate void ColorChangedEventHandler(Color color);
    public event ColorChangedEventHandler ColorChanged;

    private Color toolColor;

    // Gets or sets the name of the user.
    public string Name
    {
        get;
        set;
    }

    // Gets or sets the tool color.
    public Color ToolColor
    {
        get { return toolColor; }
        set
        {
            toolColor = value;
            OnColorChanged(value);
        }
    }

    public void InitAsLocal()
    {
        Name = PlayerPrefs.GetString("username");
        // Loads the saved name and palette index. If the saved index gives white, the palette's
        // selected color is used instead, which raises ColorChanged a second time.
        ToolColor = ColorPallete.Instance.GetColor(PlayerPrefs.GetInt("color"));

        if (ToolColor == Color.white)
        {
            ToolColor = ColorPallete.Instance.selectedColor;
        }
    }

    private void HandleColorPalleteInstanceColorChanged(Color color)
    {
        this.ToolColor = color;
    }

    private void OnColorChanged(Color color)
    {
        if (ColorChanged != null)
        {
            ColorChanged(color);
        }
    }
}
