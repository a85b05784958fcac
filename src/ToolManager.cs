using System;
using System.Collections.Generic;
using UnityEngine;

public class ToolManager : MonoBehaviour 
{
    public event Action LayerCleared;

    /// <summary>
    /// Semi-transparent white, alpha 0.5.
    /// </summary>
    public static Color anchorColor = new Color(1,1,1,0.5f);

    /// <summary>
    /// Gets the draw tool.
    /// </summary>
    public LineToolGL Draw
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the icon tool.
    /// </summary>
    public IconTool Icon
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the text tool.
    /// </summary>
    public TextTool Text
    {
       get;
       private set;
    }

    public WaypointTool Waypoint 
    {
        get; 
        private set;
    }

    public FigureTool Figure 
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the dictionary of all tools present on the scene.
    /// </summary>
    /// <value>
    /// The tools.
    /// </value>
    public Dictionary<ToolType, ToolBase> Tools
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets or sets the session ID.
    /// </summary>
    public int SessionID
    {
        get;
        set;
    }

    /// <summary>
    /// Indicates whether tools are used locally or in a session.
    /// <remarks>
    /// True if used locally; false if used with network session
    /// </remarks>
    /// </summary>
    private bool isLocal;
    public bool IsLocal
    {
        get { return isLocal; }
        set
        {
            // Acts only on a real change. The default is false, so setting false first does
            // nothing.
            if (isLocal != value)
            {
                isLocal = value;
                // Runs first so baseTools is filled before elements are iterated. Every tool in
                // baseTools must return a non-null Elements here.
                InitTools();
                foreach (var tool in baseTools)
                {
                    foreach (var item in tool.Elements)
                    {
                        item.IsEditable = value;
                    }
                }

                // Local mode subscribes to the palette and session mode unsubscribes.
                SetColorPalleteHandlerState(value);
            }
        }
    }

    private bool toolsInitialized;

    private List<ToolBase> baseTools = new List<ToolBase>();

    private Settings toolSettings;

    #region Properties
    
    public Settings ToolSettings
    {
        get { return toolSettings; }
        set
        {
            // Unsubscribing from the old settings first means only the current settings drive tool
            // colour. The new colour is applied at once, and InitTools reapplies it to tools found
            // later.
            if (toolSettings != null)
            {
                toolSettings.ColorChanged -= HandleToolSettingsColorChanged;
            }

            if (value != null)
            {
                value.ColorChanged += HandleToolSettingsColorChanged;
                SetToolsColor(value.ToolColor);
            }

            toolSettings = value;
        }
    }

    public bool IsToolEnabled { get; set; }

    #endregion

    /// <summary>
    /// Built once in the static constructor. History keys its tools by this map, so a tool type not
    /// listed here gets no ToolType.
    /// </summary>
    public static readonly Dictionary<Type, ToolType> typeMap;

    static ToolManager()
    {
        Dictionary<Type, ToolType> map = new Dictionary<Type, ToolType>();
        map.Add(typeof(LineToolGL), ToolType.Drawing);
        map.Add(typeof(FigureTool), ToolType.Figure);
        map.Add(typeof(IconTool), ToolType.Icon);
        map.Add(typeof(TextTool), ToolType.Text);
        map.Add(typeof(WaypointTool), ToolType.Waypoint);
        typeMap = map;
    }

    #region Unity callbacks

    private void Start()
    {
        InitTools();
    }

    private void SetColorPalleteHandlerState(bool state)
    {
        if (state)
        {
            // Subscribes only when local. From the IsLocal setter, state and isLocal are always
            // equal.
            if (isLocal)
            {
                // For local, we set the tools color based on selected color.
                ColorPallete.Instance.ColorChanged += HandleColorPalleteInstanceColorChanged;
                ColorPallete.Instance.ColorChangedRequest += HandleColorPalleteInstanceColorChangedRequest;
            }
        }
        else
        {
            ColorPallete.Instance.ColorChanged -= HandleColorPalleteInstanceColorChanged;
            ColorPallete.Instance.ColorChangedRequest -= HandleColorPalleteInstanceColorChangedRequest;
        }
    }

    private void OnDestroy()
    {
        // This seems to be sometimes called AFTER the scene is changed, so that Tools property doesn't exist at all because
        // the whole object doesn't exist anymore... this is why we check for null here.
        if (toolSettings != null)
        {
            toolSettings.ColorChanged -= HandleToolSettingsColorChanged;
        }

        // The palette singleton may already be destroyed when this runs.
        if (ColorPallete.Instance != null)
        {
            ColorPallete.Instance.ColorChanged -= HandleColorPalleteInstanceColorChanged;
            ColorPallete.Instance.ColorChangedRequest -= HandleColorPalleteInstanceColorChangedRequest;
        }
    }
    #endregion

    // Retrieves all tools and subscribes to necessary events
    public void InitTools()
    {
        // Guarded so Start and the IsLocal setter can both call it without adding the components
        // to baseTools twice.
        if (!toolsInitialized)
        {
            Tools = new Dictionary<ToolType, ToolBase>();
            baseTools.AddRange(GetComponents<ToolBase>());
            foreach (ToolBase item in baseTools)
            {
                if (ToolSettings != null)
                {
                    item.Color = ToolSettings.ToolColor;
                }

                // If several components share a type, the last one found fills the property and
                // the Tools slot.
                if (item is IconTool)
                {
                   Icon = item as IconTool;
                   Tools[ToolType.Icon] = Icon;
                }

                if (item is LineToolGL)
                {
                    Draw = item as LineToolGL;
                    Tools[ToolType.Drawing] = Draw;
                }

                if (item is TextTool)
                {
                    Text = item as TextTool;
                    Tools[ToolType.Text] = Text;
                }

                if (item is WaypointTool)
                {
                    Waypoint = item as WaypointTool;
                    Tools[ToolType.Waypoint] = Waypoint;
                }

                if (item is FigureTool)
                {
                    Figure = item as FigureTool;
                    Tools[ToolType.Figure] = Figure;
                }
            }

            toolsInitialized = true;
        }
    }

    /// <summary>
    /// Applies the line tool GL handlers.
    /// </summary>
    private void ApplyLineToolGLHandlers()
    {
        Draw.StrokeBegin += delegate
        {
            // This is required for smooth drawing experience - on Android, without this, camera would move when the user
            // starts drawing on another finger
            ChangeCameraLock(true);
        };

        Draw.StrokeEnd += delegate
        {
            // Unlock control back so that the user can zoom in with two fingers
            ChangeCameraLock(false);
        }; 
    }

    /// <summary>
    /// Applies the waypoint tool handler.
    /// </summary>
    private void ApplyWaypointToolHandler()
    {
        Waypoint.WaypointBeginPlacing += delegate
        {
            // We need to lock automove, as the user moves finger here
            ChangeCameraLock(true);
        };

        Waypoint.WaypointPlaced += delegate(int lineId, Vector3 position)
        {
            // Unlock automove
            ChangeCameraLock(false);
        };
    }

    /// <summary>
    /// Applies the figure tool handler.
    /// </summary>
    private void ApplyFigureToolHandler()
    {
        Figure.FigureBeginPlacing += delegate()
        {
            // We need to lock automove, as the user moves finger here
            ChangeCameraLock(true);
        };

        Figure.FigurePlaced += delegate(FigureTool.Shape shape, Vector3 position, Vector2 size)
        {
            // Unlock automove
            ChangeCameraLock(false);
        };
    }

    /// <summary>
    /// Changes the camera lock.
    /// </summary>
    /// <param name="isLocked">if set to <c>true</c> [is locked].</param>
    private void ChangeCameraLock(bool isLocked)
    {
        // While locked, the camera does not move under a finger that is drawing or placing.
        CameraControl.Instance.LockMovement = isLocked;
    }

    /// <summary>
    /// Sets all tools color to given value.
    /// </summary>
    /// <param name="color">Color to use.</param>
    private void SetToolsColor(Color color)
    {
        foreach (ToolBase item in baseTools)
        {
            item.Color = color;
        }
    }

    /// <summary>
    /// Hides all the tools.
    /// </summary>
    public void Hide()
    {
        foreach (ToolBase item in baseTools)
        {
            item.Hide();
        }
    }

    /// <summary>
    /// Shows all the tools.
    /// </summary>
    public void Show()
    {
        foreach (ToolBase item in baseTools)
        {
            item.Show();
        }
    }

    /// <summary>
    /// Removes all objects from the scene. 
    /// </summary>
    public void ClearAllObjects()
    {        
        // LayerCleared is raised only when there was history to clear.
        if (GetComponent<History>().UndoAndClear())
        {
            OnLayerCleared();
        }
    }

    /// <summary>
    /// Disables all tools.
    /// </summary>
    public void DisableAll()
    {
        foreach (ToolBase item in baseTools)
        {
            item.Enabled = false;
        }

        IsToolEnabled = false;
    }

    public void Register(ToolBase tool)
    {
        // A tool is never listed twice, so colour, show, hide and disable reach each tool once.
        if (!baseTools.Contains(tool))
        {
            baseTools.Add(tool);
        }
    }

    #region Events
    
    #region Color pallete handlers

    /// <summary>
    /// Handles the ColorChanged event of the tool settings.
    /// </summary>
    /// <param name="color">The color.</param>
    private void HandleToolSettingsColorChanged(Color color)
    {
        SetToolsColor(color);
    }

    /// <summary>
    /// Handles the ColorChanged event of the color pallete.
    /// </summary>
    /// <param name="color">The color.</param>
    private void HandleColorPalleteInstanceColorChanged(Color color)
    {
        // Inside a chat room, palette changes do not recolour the tools directly.
        if (NetworkController.instance.GetNetworkState() != ChatPhotonClient.ChatStateOption.InChatRoom)
        {
            SetToolsColor(color);
        }
    }

    /// <summary>
    /// Handles the ColorChangedRequest event of the color pallete.
    /// </summary>
    /// <param name="color">The color.</param>
    private void HandleColorPalleteInstanceColorChangedRequest(Color color)
    {
        Debug.Log("RECEIVED REQUEST CHANGE");
        // Outside a room the colour is applied locally. Inside a room it is passed to
        // GameController as a palette index instead.
        if (NetworkController.instance.GetNetworkState() != ChatPhotonClient.ChatStateOption.InChatRoom)
        {
            SetToolsColor(color);
        }
        else
        {
            GameController.Instance.SetPlayerColor(ColorPallete.Instance.GetColorIndex(color));
        }
    }

    #endregion

    private void OnLayerCleared()
    {
        if (LayerCleared != null)
        {
            LayerCleared();
        }
    }
    #endregion
}
