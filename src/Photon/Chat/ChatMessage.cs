/*
 * Holds one chat line's text and the Time.time when it was created.
 */
using UnityEngine;

namespace Photon.Chat
{
	public class ChatMessage 
	{	
		public string messageText;
		public float reciveTime;
		
		public ChatMessage(string MessageText)
		{
			messageText=MessageText;
			reciveTime=Time.time;
		}

	}
}
