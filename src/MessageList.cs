/*
 * Chat message list that word-wraps each message into lines of at most maxLineWidth characters and
 * creates a SpriteText for every line at index 0 of slideList. It keeps each full message in
 * chatLines. NewMessage is raised for every added message, while MessageCreated is raised only for
 * text submitted through the input box while the client is in a room.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageList : ScalingList 
{
	public delegate void NewMessageHandler(string text);
	
	public event NewMessageHandler NewMessage;
	public event NewMessageHandler MessageCreated;
	
	public List<string> chatLines = new List<string>();
	
	public SpriteText listElement;
	public InputBox inputBox;

	public int maxLineWidth = 30;
	
	private Submenu submenu;

	public float elementOffsetX = -19;
	
	public enum AdditionPosition
	{
		Below = -1,
		Above = 1
	}
	
	int testMessageNumber=0;
	
	/// <summary>
	/// The null check on submenu makes the setup run once, so later Init calls do not subscribe to
	/// TextChanged again.
	/// </summary>
	protected override void AwakeAction ()
	{
		if(submenu == null)
		{
			submenu = transform.parent.GetComponent<Submenu>();
		
			if(inputBox != null)
			{
				additionBounds = inputBox.Bound;
				additionTransform = inputBox.transform;
			}
			else
			{
				additionBounds  = new Bounds(transform.position,Vector3.zero);
			}
			
			if(inputBox != null)
			{
				inputBox.TextChanged += HandleInputBoxTextChanged;
			}
		}
	}
	
	public void Init()
	{
		AwakeAction();
	}

	
	private void HandleInputBoxTextChanged (string text)
	{
		// Submissions are ignored outside a room, and the input box is then left unchanged.
		if (NetworkController.instance.photonClient.State != Photon.LoadBalancing.ClientState.InRoom) 
		{
			return;
		}

		if(!string.IsNullOrEmpty(text))
		{
			inputBox.ResetText();

			AddMessage(NetworkController.instance.MyPlayer.playerDisplayName + ": " + text);


			// Raised with exactly the string added locally, display-name prefix included.
			OnMessageCreated(NetworkController.instance.MyPlayer.playerDisplayName + ": " + text);
			
		} 
		else 
		{
			// In the editor, an empty submission still adds and raises a message carrying an
			// incrementing counter.
			if(Util.IsInEditor())
			{
				AddMessage(NetworkController.instance.MyPlayer.playerDisplayName + ": testowy text asd"+testMessageNumber);
				OnMessageCreated(NetworkController.instance.MyPlayer.playerDisplayName + ": testowy text asd" + testMessageNumber);
				++testMessageNumber;
			}
		}
	}
	
	/// <summary>
	/// An empty message yields no wrapped lines and so no elements, but it is still recorded and
	/// NewMessage is still raised.
	/// </summary>
	public void AddMessage(string text)
	{
		string[] textsToDisplay = FormatText(text);
		
		if(textsToDisplay.Length>0)
		{
			for(int i=0;i<textsToDisplay.Length;i++)
			{
				CreateElement(textsToDisplay[i]);
			}
		}
		
		chatLines.Add(text);
		OnNewMessage(text);
	}
	
	public void Clear()
	{
		chatLines.Clear();
		
		slideList.Clear();
		
		TryResizeList();
		
		submenu.AutofitBubble = true;
	}
	
	public void CreateElement(string text)
	{
		Vector3 newPos = transform.position;
		newPos.x+=elementOffsetX;
		
		
		SpriteText newElement = Instantiate(listElement, newPos, Quaternion.identity) as SpriteText;
		newElement.gameObject.active = this.gameObject.active;
		newElement.Text = text;
		
		// Each new line goes to index 0, so the lines of one wrapped message end up in reverse
		// order in slideList.
		slideList.Insert(newElement.gameObject, 0);
		
		TryResizeList();
	}
	
	/// <summary>
	/// Lines are split first on '\n' and then on spaces, and words are joined while the word length
	/// plus the current line length stays below maxLineWidth. A word longer than the limit emits
	/// 30-character chunks, and its remainder is retried via i--. With width 30, a 70-character
	/// word gives chunks of 30 and 30, and its last 10 characters start the next line.
	/// </summary>
	private string[] FormatText(string message)
	{
		string[] lines = message.Split('\n');
		
		List<string> textsToDisplay = new List<string>();

		string newText = string.Empty;
		
		foreach(string line in lines)
		{
			string[] words = line.Split(' ');
			
			for(int i=0;i<words.Length;i++)
			{
				if(words[i].Length <= maxLineWidth)
				{
					if(words[i].Length + newText.Length< maxLineWidth)
					{
						if(newText.Length > 0)
						{
							newText+=" " ;
						}
						newText+= words[i];
					}
					else
					{
						if(!string.IsNullOrEmpty(newText))
						{
							textsToDisplay.Add(newText);
						}
						
						newText = words[i];
					}
				}
				else
				{
					if(!string.IsNullOrEmpty(newText))
					{
						textsToDisplay.Add(newText);
					}
					
					newText = words[i].Substring(0,maxLineWidth);
					
					textsToDisplay.Add(newText);
					
					newText = string.Empty;
					
					words[i] = words[i].Remove(0,maxLineWidth);
					
					i--;
				}
			}
			
			// Each '\n'-separated line is flushed on its own, so words never join across line
			// breaks.
			if(!string.IsNullOrEmpty(newText))
			{
				textsToDisplay.Add(newText);
				
				newText = string.Empty;
			}
		}
		
		return textsToDisplay.ToArray();
	}
		
	public void OnNewMessage(string text)
	{
		if( NewMessage != null)
		{
			NewMessage(text);
		}
	}
	
	public void OnMessageCreated(string text)
	{
		if(MessageCreated != null)
		{
			MessageCreated(text);
		}
	}
}
