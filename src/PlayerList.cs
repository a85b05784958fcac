/*
 * Shows one row per player's tool, keyed by player id in elements. Rows are added on ToolCreated
 * only while in a chat room, removed on ToolDestroyed, and re-keyed when a player id changes. A
 * timeout relabels a player as "Disconnected". Host marks are recomputed after every add, remove
 * and timeout. Tapping a row advances its animation and hides or shows the player's tool
 * accordingly.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayerList : ScalingList 
{
	public enum AdditionPosition
	{
		Below = -1,
		Above = 1
	}
	
	public PlayerListElement listElement;
	public Renderer headline;
	
	private Dictionary<int,PlayerListElement> elements = new Dictionary<int, PlayerListElement>();
	
	private float elementOffsetX = -6.3F;
	
	protected override void AwakeAction ()
	{
		base.AwakeAction ();
		
		GameController.Instance.ToolCreated += HandleGameControllerInstanceToolCreated;
		GameController.Instance.ToolDestroyed += HandleGameControllerInstanceToolDestroyed;
		GameController.Instance.PlayerIDUpdated += HandleGameControllerInstancePlayerIDUpdated;
		
		PhotonPlayersService.Instance.PlayerTimeout += HandlePhotonPlayersServiceInstancePlayerTimeout;
		
		GameController.Instance.GameFinished += HandleGameFinished;
		
		if(headline != null)
		{
			additionBounds = headline.bounds;
			
			additionTransform = headline.transform;
		}
		else
		{
			additionBounds  = new Bounds(transform.position,Vector3.zero);
		}

		// Set after the base AwakeAction runs.
		listSizeModifier = 12;
	}

	protected override void Start ()
	{
		base.Start ();
	}
	
	private void HandleGameControllerInstancePlayerIDUpdated (int oldID, int newID)
	{
		UpdateElementID(oldID,newID);
	}

	
	private void HandleGameControllerInstanceToolCreated (int playerID, ToolManager tool)
	{		
		if (NetworkController.instance.GetNetworkState() == ChatPhotonClient.ChatStateOption.InChatRoom)
		{
			NetworkPlayer player;
			// Ids missing from the room get a fresh NetworkPlayer, so the row can still be
			// created.
			if (!NetworkController.instance.Room.players.TryGetValue(playerID, out player))
			{
				player = new NetworkPlayer(playerID);
			}
			
			AddElement(player, tool);
		}
	}
	
	
	private void HandleGameControllerInstanceToolDestroyed (int playerID, ToolManager tool)
	{
		RemoveElement(playerID);
	}

	private void HandlePhotonPlayersServiceInstancePlayerTimeout (NetworkPlayer player)
	{
		
		PlayerListElement element;
		if (elements.TryGetValue(player.playerID, out element))
		{
			// The row stays in the list with its name replaced.
			element.PlayerName = "Disconnected";
		}
		
		MarkPlayerHost();
	}

	/// <summary>
	/// Re-evaluates every row, marking it host or guest and logging "name host" or "name guest".
	/// Without a room, every row is marked guest.
	/// </summary>
	private void MarkPlayerHost ()
	{
		foreach(KeyValuePair<int,PlayerListElement> item in elements)
		{
			string info = item.Value.PlayerName + " ";
			
			if( NetworkController.instance.Room != null &&  GameController.Instance.IsPlayerIDHost(item.Key))
			{
				info+="host";
				item.Value.MarkHost(true);
			}
			else
			{
				info+="guest";
				item.Value.MarkHost(false);
			}

			Debug.Log(info);
		}
	}
	
	public void UpdateElement(Player player)
	{
		PlayerListElement element;
		if (elements.TryGetValue(player.playerID, out element))
		{
			element.PlayerName = player.playerDisplayName;
			
			element.PlayerAppVersion = GameController.Instance.GetPlayerAppVersion(player.playerID);
		}
	}

	public void AddElement(NetworkPlayer player, ToolManager tool)
	{
		Vector3 newPos = transform.position;
		newPos.x+=elementOffsetX;
		
		// Moves the row 0.2 units toward -z from the list's position.
		newPos.z+=-0.2F;

		PlayerListElement newElement = Instantiate(listElement, newPos, Quaternion.identity) as PlayerListElement;
		
		newElement.Tool = tool;
		newElement.PlayerAppVersion = GameController.Instance.GetPlayerAppVersion(player.playerID);
		
		Util.MoveToLayer(newElement.transform, Config.NO_RENDER_LAYER);
		
		// A null or empty display name is shown as "Disconnected".
		if(string.IsNullOrEmpty(player.playerDisplayName))
		{
			newElement.PlayerName = "Disconnected";
		}
		else
		{
			newElement.PlayerName = player.playerDisplayName;
		}
		
		newElement.BGColor = tool.ToolSettings.ToolColor;
		
		slideList.Add(newElement.gameObject);
		
		// Indexing by player id means a later add for the same id replaces the dictionary entry.
		elements[player.playerID] = newElement;
		
		ObserverCollider collider = newElement.GetComponent<ObserverCollider>();
		
		collider.TouchUp += HandleTouchUp;
		
		collider.animation2D.InitAnimationMesh();
		// Starts each row on frame 0, which HandleTouchUp treats as the tool being shown.
		collider.animation2D.SetFrame(0);
		
		TryResizeList();
		
		MarkPlayerHost();
	}
	
	private void UpdateElementID(int oldID, int newID)
	{
		PlayerListElement element;
		if (elements.TryGetValue(oldID, out element))
		{
			// The row is stored under the new id before the old key is removed, then refreshed
			// with the new id's name and app version.
			elements[newID] = element;
			
			elements.Remove(oldID);
			
			element.PlayerName = NetworkController.instance.Room.players[newID].playerDisplayName;
			
			element.PlayerAppVersion = GameController.Instance.GetPlayerAppVersion(newID);
		}
	}
	
	public void UpdatePlayerAppVersion(int playerID)
	{
		PlayerListElement element;
		if (elements.TryGetValue(playerID, out element))
		{
			element.PlayerAppVersion = GameController.Instance.GetPlayerAppVersion(playerID);
		}
	}
	
	/// <summary>
	/// An unknown id changes nothing except the host recheck.
	/// </summary>
	public void RemoveElement(int playerID)
	{
		PlayerListElement element;
		if (elements.TryGetValue(playerID, out element))
		{
			slideList.Remove(element.gameObject);
		
			elements.Remove(playerID);
		}
		
		MarkPlayerHost();
	}
	
	private void HandleTouchUp(ObserverTouch touch)
	{
		touch.TouchCollider.animation2D.NextFrame();
		
		// A tap from frame 0 moves to frame 1 and hides the tool; a tap that lands on any other
		// frame shows it.
		if(touch.TouchCollider.animation2D.CurrentFrame == 1)
		{
			touch.TouchCollider.GetComponent<PlayerListElement>().Tool.Hide();
		}
		else
		{
			touch.TouchCollider.GetComponent<PlayerListElement>().Tool.Show();
		}
	}
	
	private void HandleGameFinished ()
	{
		// Shows all local tools when the game finishes, regardless of each row's frame.
		GameController.Instance.LocalTools.Show();
	}
}
