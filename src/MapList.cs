/*
 * CategoryList variant whose entries are MapInfo records fetched with GetMaps, with no load
 * callback, instead of categories. Maps exposes the fetched records, which InstallPackButton
 * installs. Each entry is a MapListElement set up from its MapInfo, and removing an entry also
 * drops its MapInfo from Maps.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapList : CategoryList
{
	private List<MapInfo> maps;

	public List<MapInfo> Maps { get { return maps; } }

	protected override void FillList (string name)
	{
		this.name = name;
		if (!string.IsNullOrEmpty (name)) {
			
			maps = CategoryLoader.Instance.GetMaps (name, isLocal);
			
			foreach (MapInfo info in maps) {
				list.Add (CreateElement (info));
			}
		}
	}
	
	protected GameObject CreateElement(MapInfo elementInfo)
	{
		var element = Instantiate (this.element) as MapListElement;
		
		var col = element.GetComponent<ObserverCollider> ();
		
		col.TouchUp += HandleColTouchUp;
		
		ApplySwipeHandlers (col);
		
		var colPos = col.ColliderPos;
		colPos.x = -textBorderX;
		col.ColliderPos = colPos;
		
		element.SetupElement (elementInfo, this);
		
		element.transform.parent = slider;
		element.transform.localPosition = new Vector3 (textBorderX, 0, -1);
		element.transform.localScale = Vector3.one;
		
		objects.Add (element);
		
		return element.gameObject;
	}

	public override void RemoveElement(ListElement element)
	{
		// The element must be a MapListElement; its info is removed first, because the base
		// removal may refresh the list.
		maps.Remove(((MapListElement)element).info);
		base.RemoveElement (element);
	}
}
