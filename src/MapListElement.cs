/*
 * List entry for a map: shows its name, credit, an update mark and a thumbnail read from disk, and
 * deletes the map through CategoryLoader and its list. Thumbnails load one at a time across all
 * elements through the static isLoading flag, and only while the element is on a render layer and
 * the list is not moving.
 */
using Event = UnityEngine.Event;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapListElement : ListElement, IDeletable
{
	public MeshRenderer thumb;
	public SpriteText creditsMesh;
	private string valueCredits;
	
	public MapInfo info;
	
	public GameObject updateMark;
	
	MapList list;

	public string Credits
	{
		get
		{
			if (creditsMesh != null)
			{
				return creditsMesh.text;
			}
			else
			{
				return null;
			}
		}
		set
		{
			if (creditsMesh != null)
			{
				creditsMesh.text = value;
			}
		}
	}

	void OnDestroy()
	{
		StopAllCoroutines();
		
		// If this element was mid-load when destroyed, releases the shared flag so other elements
		// are not blocked forever.
		if(isLoading && loadingThumb)
		{
			isLoading = false;
		}
	}
	
	public void SetupElement(MapInfo elementInfo, MapList list)
	{
		this.list = list;
		info = elementInfo;
		Name = elementInfo.mapname;		
		Credits = "by " + elementInfo.credit;
		
		if(updateMark != null)
		{
			Vector3 newPos = updateMark.transform.localPosition;
			// Places the mark just after the name text: name width plus half the mark's width.
			newPos.x = nameMesh.renderer.bounds.size.x + updateMark.renderer.bounds.extents.x;
			updateMark.transform.localPosition = newPos;
			updateMark.active = info.isUpdated;
		}
		
		if(thumb != null)
		{
			StartCoroutine(WaitForThumbLoad(elementInfo));
		}
	}
	
	private static bool isLoading = false;
	private bool loadingThumb = false;
	private IEnumerator WaitForThumbLoad(MapInfo info)
	{
		if(info.thumbnail == null)
		{
			yield return null;
			yield break;
		}
	
		while(isLoading || (gameObject.layer == Config.NO_RENDER_LAYER || list.list.IsMoving))
		{
			// Polls about every five frames.
			yield return new WaitForSeconds(Time.deltaTime * 5);
		}
		
		isLoading = true;
		loadingThumb = true;
		
		WWW www = new WWW("file://" + Util.DataPath + info.thumbnail);
		yield return www;
		if(www.error == null && gameObject)
		{	
			SetTexture(www.textureNonReadable);
		}
		www.Dispose();
		
		isLoading = false;
		loadingThumb = false;
		
		yield return null;
	}
	
	private void SetTexture(Texture2D texture)
	{
		thumb.material.mainTexture = texture;
	}
	
	public void Delete()
	{
		CategoryLoader.Instance.RemoveMap(info);
		list.RemoveElement(this);
	}
	
	string IDeletable.Name
	{
		get
		{
			return Name;
		}
	}
}
