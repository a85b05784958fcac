/*
 * Captures the current game session as an XML string and rebuilds tool state from such a snapshot.
 * CreateGameState reads the last map id from PlayerPrefs and the player map and app version from
 * GameController, then builds one ToolStateData per entry in GameController.Instance.Tools;
 * AddToolData can instead append one player's tools afterwards. Each ToolStateData holds five tool
 * layers (lines, waypoints, figures, icons, texts) plus the History list and color, and
 * ApplyToolData replays them onto a ToolManager. Serialize and Deserialize convert the whole
 * object graph with XmlSerializer and return null on any failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class GameStateData
{
    public string mapID;
    public List<ToolStateData> toolsData;
    public List<PlayerMapData> playerMap;
    public List<AppVersionData> appVersion;
    
	/// <summary>
	/// XmlSerializer needs a public parameterless constructor to create the object in Deserialize;
	/// every field stays null until filled.
	/// </summary>
	public GameStateData(){}
	
	public void CreateGameState(){
		CreateGameState(true);
	}
	
    public void CreateGameState(bool includeToolData)
	{
        // PlayerPrefs.GetString returns an empty string when the key has never been set.
        mapID = PlayerPrefs.GetString(PrefNames.lastMapID.ToString());

		playerMap = GameController.Instance.GetPlayerMap();
        appVersion = GameController.Instance.GetAppVersion();
        
		// A fresh list on every call, so calling again replaces earlier tool snapshots rather than
		// adding to them; with includeToolData false it stays empty for AddToolData to fill.
		toolsData = new List<ToolStateData>();

        Menu.debug += "MAKING STATE:";

	
        // save all tools
        if (includeToolData)
        {
            // One snapshot per dictionary entry, with the entry's key stored as the snapshot's
            // playerID.
            foreach (KeyValuePair<int, ToolManager> item in GameController.Instance.Tools)
            {
                ToolStateData toolData = new ToolStateData();
                toolData.CreateToolData(item.Value, item.Key);
                toolsData.Add(toolData);
            }
        }
        
        
        
    }
    
    /// <summary>
    /// Must be called after CreateGameState has been called when creating new state from scratch
    /// </summary>
    /// <param name="playerID"></param>
    public void AddToolData(int playerID)
    {
        ToolManager toolManager; 
        // Throws when toolsData is still null or when GameController has no tool for playerID;
        // nothing is added in either case.
        if (GameController.Instance.Tools.TryGetValue(playerID, out toolManager) && toolsData != null)
        {
            ToolStateData toolData = new ToolStateData();
            toolData.CreateToolData(toolManager, playerID);
            toolsData.Add(toolData);
        }
        else
        {
            throw new Exception("Call CreateGameState before adding any tools");
        }
    }
    

    public string Serialize()
    {
        try
        {
            // Writes every public field, nested tool data included, as XML; any exception is
            // swallowed and null returned, so callers must check for null.
            XmlSerializer serializer = new XmlSerializer(typeof(GameStateData));
            TextWriter textWrite = new StringWriter();
            serializer.Serialize(textWrite, this);
            string text = textWrite.ToString();
            textWrite.Close();

            return text;
        }
        catch(Exception){ return null; }	
    }

    public static GameStateData Deserialize(string gameState)
    {
        // Null input, malformed XML or content that does not match the type all end in the catch
        // and yield null.
        try
        {
	       	XmlSerializer serializer = new XmlSerializer(typeof(GameStateData));
        	TextReader textReader = new StringReader(gameState);
        	// DTD processing is refused and no XmlResolver is set, so the reader neither processes
        	// a DTD nor resolves external resources named in the input.
        	XmlReaderSettings settings = new XmlReaderSettings();
        	settings.ProhibitDtd = true;
        	settings.XmlResolver = null;
        	XmlReader xmlReader = XmlReader.Create(textReader, settings);
	       	GameStateData tempData = (GameStateData)serializer.Deserialize(xmlReader);
        	xmlReader.Close();
    	   	textReader.Close();
    	   	
    	   	return tempData;
        }
        catch(Exception){ return null; }
    }
}

[Serializable]
public class PlayerMapData
{
    public int playerId;
    public int uniqueId;
	
	/// <summary>
	/// Kept for XmlSerializer, which creates instances through it.
	/// </summary>
	public PlayerMapData(){
	}
}

[Serializable]
public class AppVersionData
{
    public int appVersion;
    public int uniqueId;
	
	public AppVersionData(){
	}
}

[Serializable]
public class ToolStateData
{
    /// <summary>
    /// One block per tool layer; each pairs the layer's elements with that layer's Edit history and
    /// indices (see ToolData).
    /// </summary>
    public LineData lines;
    public WaypointData waypoints;
    public FigureData figures;
    public IconData icons;
	public TextData texts;
	public HistorySerializable history;
	/// <summary>
	/// Written back to ToolSettings.ToolColor in ApplyToolData before any element is placed.
	/// </summary>
	public Color color;	
	
	public int playerID;
	
	public ToolStateData(){
	}
	
	/// <summary>
	/// Needs a ToolManager whose Draw, Waypoint, Figure, Icon and Text tools and History component
	/// are all present; each Create call replaces its field, so a second call overwrites rather
	/// than appends.
	/// </summary>
	public void CreateToolData(ToolManager tool, int playerID){
        CreateLineToolState(tool.Draw);
        CreateWaypointToolState(tool.Waypoint);
        CreateFigureToolState(tool.Figure);
        CreateIconToolState(tool.Icon);
		CreateTextToolState(tool.Text);
		CreateHistoryData(tool);
		
		color = tool.ToolSettings.ToolColor;
		this.playerID = playerID;
	}
	
    /// <summary>
    /// The joiner's side of CreateToolData: clears the tool's layer, places every element again (moved and deleted as here)
    /// and restores the tools', edits' and history's indices.
    /// </summary>
    public void ApplyToolData(ToolManager tool)
    {
        History toolHistory = tool.GetComponent<History>();
        // Must run before anything is placed: everything below indexes elements from zero and
        // treats the last element as the one just placed, which holds only on an emptied layer.
        toolHistory.UndoAndClear();
        tool.ToolSettings.ToolColor = color;

        foreach (LineSerializable line in lines.lines)
        {
            tool.Draw.PrepareNewLine(line);
            foreach (Vector2 point in line.points)
            {
                tool.Draw.RegisterTouch(point);
            }
            tool.Draw.PrepareLineFinish();
            // the anchor stands at the first point: moved with the line by the line's offset
            EditObject anchor = tool.Draw.Elements[tool.Draw.Elements.Count - 1];
            // The line's own Position is zeroed and the saved offset is added to the anchor
            // instead, so it is applied once: an anchor at (1,1) with line.position (5,2) ends at
            // (6,3).
            tool.Draw.Lines[tool.Draw.Lines.Count - 1].Position = Vector3.zero;
            anchor.ChangeCorePosition(anchor.Position + new Vector3(line.position.x, line.position.y, 0));
        }
        // Waypoint lines are created by index, so the i-th stored line becomes Waypoint.Lines[i];
        // each point gets the line's offset added directly instead of through an anchor.
        for (int i = 0; i < waypoints.lines.Count; i++)
        {
            LineSerializable line = waypoints.lines[i];
            tool.Waypoint.RemoteCreateLine(i);
            foreach (Vector2 point in line.points)
            {
                tool.Waypoint.RemoteCreatePoint(i, new Vector3(point.x, point.y, 0) + line.position);
            }
            if (line.isFinished)
            {
                tool.Waypoint.RemoteFinishLine(i);
            }
            if (line.isDeleted)
            {
                // Set on the line object directly rather than through ChangeDeletedState.
                tool.Waypoint.Lines[i].IsDeleted = true;
            }
        }
        // Figures, icons and texts are placed one at a time so ApplyDeleted can flag the element
        // just appended.
        foreach (FigureLineSerializable figure in figures.figures)
        {
            tool.Figure.RemotePlaceFigure(figure.shape, figure.position, figure.size);
            ApplyDeleted(tool.Figure, figure.isDeleted);
        }
        foreach (IconSerializable icon in icons.icons)
        {
            tool.Icon.PlaceIcon(icon.iconId, icon.position);
            ApplyDeleted(tool.Icon, icon.isDeleted);
        }
        foreach (TextSerializable text in texts.texts)
        {
            tool.Text.PlaceText(text.text, text.position);
            ApplyDeleted(tool.Text, text.isDeleted);
        }
        // Separate pass over drawn lines that relies on Draw.Elements holding one element per
        // restored line in the same order; unlike ApplyDeleted it also sets false explicitly.
        for (int i = 0; i < lines.lines.Count; i++)
        {
            tool.Draw.Elements[i].ChangeDeletedState(lines.lines[i].isDeleted);
        }

        // Indices are restored after all placement, so the saved Edit actions and history
        // positions replace whatever state placing the elements left behind.
        ApplyIndices(tool.Draw, lines);
        ApplyIndices(tool.Waypoint, waypoints);
        ApplyIndices(tool.Figure, figures);
        ApplyIndices(tool.Icon, icons);
        ApplyIndices(tool.Text, texts);
        // Copied into a new list so the tool's History does not share the list held by this
        // snapshot.
        toolHistory.Actions = new List<int>(history.actions);
        toolHistory.HistoryIndex = history.index;
    }

    /// <summary>
    /// Flags the most recently appended element of the tool, so it is only correct right after a
    /// placement call.
    /// </summary>
    private void ApplyDeleted(ToolBase tool, bool isDeleted)
    {
        if (isDeleted)
        {
            tool.Elements[tool.Elements.Count - 1].ChangeDeletedState(true);
        }
    }

    /// <summary>
    /// Moves become EditAction with their before and after values, any other action keeps only its
    /// element id; toolIndex goes to the tool, actionIndex to its Edit.
    /// </summary>
    private void ApplyIndices(ToolBase tool, ToolData data)
    {
        tool.SetHistoryIndex(data.toolIndex);
        List<Edit.Action> actions = new List<Edit.Action>();
        foreach (ActionSerializable action in data.actions)
        {
            actions.Add(action.isMove ? new Edit.EditAction(action.elementId, action.before, action.after) : new Edit.Action(action.elementId));
        }
        tool.Edit.Actions = actions;
        tool.Edit.HistoryIndex = data.actionIndex;
    }

    /// <summary>
    /// Stores the History action list and index; ApplyToolData later copies the list back and
    /// resets the index.
    /// </summary>
    private void CreateHistoryData(ToolManager tool)
    {
        this.history = new HistorySerializable();
        History history = tool.gameObject.GetComponent<History>();
        this.history.actions = history.Actions;
        this.history.index = history.HistoryIndex;
    }

    /// <summary>
    /// Converts each Edit.Action in order, so list positions and historyIndex still line up when
    /// ApplyIndices rebuilds them.
    /// </summary>
    private void CreateEditData(ToolBase tool, out List<ActionSerializable> actions, out int historyIndex)
    {
        Edit edit = tool.Edit;
        actions = new List<ActionSerializable>();
        foreach(Edit.Action a in edit.Actions)
            actions.Add(new ActionSerializable(a));
        historyIndex = edit.HistoryIndex;
    }
    
    /// <summary>
    /// Every layer builder below follows one pattern: a fresh data object, one serializable entry
    /// per element in the tool's order, then the Edit history and the tool's HistoryIndex.
    /// </summary>
    private void CreateLineToolState(LineToolGL tool)
    {
	    lines = new LineData();
	    lines.lines = new List<LineSerializable>();
        foreach (VectorLine line in tool.Lines)
        {
            lines.lines.Add(new LineSerializable(line));
        }
        
        CreateEditData(tool, out lines.actions, out lines.actionIndex);
        lines.toolIndex = tool.HistoryIndex;
    }
    
    private void CreateWaypointToolState(WaypointTool tool)
    {
        waypoints = new WaypointData();
        waypoints.lines = new List<LineSerializable>();
        foreach (VectorLine line in tool.Lines)
        {
            waypoints.lines.Add(new LineSerializable(line));
        }
        CreateEditData(tool, out waypoints.actions, out waypoints.actionIndex);
        waypoints.toolIndex = tool.HistoryIndex;
    }
    
    private void CreateFigureToolState(FigureTool tool)
    {
        figures = new FigureData();
        figures.figures = new List<FigureLineSerializable>();
        foreach (FigureLine line in tool.Lines)
        {
        	figures.figures.Add(new FigureLineSerializable(line));
        }
        CreateEditData(tool, out figures.actions, out figures.actionIndex);
        figures.toolIndex = tool.HistoryIndex;
    }
    
    private void CreateIconToolState(IconTool tool)
    {
        icons = new IconData();
        icons.icons = new List<IconSerializable>();
        // Icons and texts are read from Elements rather than from a Lines list.
        foreach (EditObject icon in tool.Elements)
        {
        	icons.icons.Add(new IconSerializable(icon));
        }
        CreateEditData(tool, out icons.actions, out icons.actionIndex);
        icons.toolIndex = tool.HistoryIndex;
    }
    
    
	private void CreateTextToolState(TextTool tool)
    {
        texts = new TextData();
        texts.texts = new List<TextSerializable>();
        foreach (EditObject text in tool.Elements)
        {
        	texts.texts.Add(new TextSerializable(text));
        }
        CreateEditData(tool, out texts.actions, out texts.actionIndex);
        texts.toolIndex = tool.HistoryIndex;
    }
}



/// <summary>
/// actions are the tool's Edit entries in order, toolIndex is the tool's HistoryIndex and
/// actionIndex its Edit.HistoryIndex.
/// </summary>
[Serializable]
public class ToolData
{
    public List<ActionSerializable> actions;
    public int toolIndex;
    public int actionIndex;

}

[Serializable]
public class LineData : ToolData
{
    public List<LineSerializable> lines;
    
    public LineData()
    {}
}

[Serializable]
public class WaypointData : ToolData
{
    public List<LineSerializable> lines;

    public WaypointData()
    { }
}
