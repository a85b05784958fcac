using System;

// A map as the lists and the map loader know it: its id, name and author, whether the store has a newer version,
// and its thumbnail (a path under Util.DataPath). The help maps have ids starting with HLP-.
[Serializable]
public class MapInfo
{
	public const string HELP_ID = "HLP-01";

	public string mapid;
	public string mapname;
	public string credit;
	public bool isUpdated;
	public string thumbnail;

	public bool IsHelp
	{
		get { return mapid != null && mapid.StartsWith("HLP-"); }
	}
}
