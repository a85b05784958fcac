using UnityEngine;

namespace Photon.Chat
{
	public class ChatMessage 
	{	
		public string messageText;
		public float reciveTime;
		
		public ChatMessage(string MessageTime)
		{
			messageText=MessageTime;
			reciveTime=Time.time;
		}

	}
}
