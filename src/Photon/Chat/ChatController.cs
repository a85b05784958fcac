/*
 * Draws a draggable chat window with IMGUI and keeps the log of lines it shows. DisplayChat must
 * run inside an OnGUI pass, as GUI.Window requires. It draws nothing when disabled; otherwise
 * GUI.Window calls ChatHidden or ChatShowed, whose buttons switch chatState between hidden and
 * showed. Lines enter the list from the SEND button, AddNewLocalMessage or IncomeChatMessage, and
 * each one pushes the scroll offset down so the newest line comes into view.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.Chat;

namespace Photon.Chat
{
	public class ChatController
	{
		List<ChatMessage> messageList;
		public ChatState chatState;
		/// <summary>
		/// Starts at the top of the right 30% of the screen and is 60% of the screen high; on
		/// 1920x1080 that is x 1344, width 576, height 648.
		/// </summary>
		Rect chatWidnowSize=new Rect(Screen.width*0.7f,Screen.height*0,Screen.width*0.3f,Screen.height*0.6f);
		string inputMessage=string.Empty;
		Vector2 scrollView=Vector2.zero;//Прокрутка чата
		float chatWindowHeight=Screen.height*0.6f;
		Vector2 buttonSize=new Vector2(0,50);
		
		public ChatController()
		{
			messageList=new List<ChatMessage>();
		}


		//Рисуем текущий интерфейс чата
		public void DisplayChat(Vector2 buttonSize)
		{
			this.buttonSize=buttonSize;
			switch(chatState)
			{
				case ChatState.disabled:
				break;
				case ChatState.hidden:
				// The hidden window is the button height minus 20 tall (50 gives 30). Storing the
				// returned rect keeps any drag, so the window stays put when its state changes.
				chatWidnowSize=GUI.Window(1,new Rect(chatWidnowSize.x,chatWidnowSize.y,chatWidnowSize.width,buttonSize.y-20),ChatHidden,string.Empty); //Маленькая кнопка показать чат
				break;
				
				case ChatState.showed:
				chatWidnowSize=GUI.Window(1,new Rect(chatWidnowSize.x,chatWidnowSize.y,chatWidnowSize.width,chatWindowHeight),ChatShowed,string.Empty); //Чат показывается
				break;
			}
		}
		
		//Интерфейс+логика работы чата, когда чат показан
		void ChatShowed(int WindowID)//Окно чата
		{
			// Starts 35 pixels down to leave room for the CLOSE bar drawn along the top.
			GUILayout.BeginArea(new Rect(5,35,chatWidnowSize.width-10,chatWidnowSize.height-40));//Txt box with chat log
			scrollView=GUILayout.BeginScrollView(scrollView);//Сам лог чата
			for(int i=0;i<messageList.Count;i++)//List of chat messages
			{		
				GUILayout.Label(messageList[i].messageText);
			}
			GUILayout.EndScrollView();


			GUILayout.BeginHorizontal();//Send panel+button
			// The SEND width is capped at 15% of the window, leaving the rest of the row to the
			// text field.
			if(GUILayout.Button("SEND",GUILayout.MinHeight(buttonSize.y),GUILayout.MaxWidth(chatWidnowSize.width*0.15f)))// Если нажата кнопк отправить чат
			{
				AddNewGlobalMessage(GetDisplayTime()+" - "+NetworkController.instance.MyPlayer.playerDisplayName+": "+inputMessage);
				inputMessage=string.Empty;
			}
			// Input is limited to 50 characters.
			inputMessage=GUILayout.TextArea(inputMessage,50);//поле ввода сообщения==50 max lenth
			GUILayout.EndHorizontal();
			
			
			GUILayout.EndArea();
			
			GUILayout.BeginArea(new Rect(0, 0, chatWidnowSize.width, buttonSize.y-15));//Скрытие чата
			if(GUILayout.Button("CLOSE",GUILayout.MinHeight(buttonSize.y-15)))
			{	chatState=ChatState.hidden;}
			GUILayout.EndArea();
			// Comes last, so the buttons drawn above handle their clicks first.
			GUI.DragWindow();
		}
		
		string GetDisplayTime()//Отображаемое время
		{
			System.TimeSpan now=System.DateTime.Now.TimeOfDay;
			string hoursString=string.Empty;
			hoursString+=now.Hours.ToString()+":";
			// Only minutes and seconds are zero-padded, so 9h 5m 3s gives "9:05:03".
			if(now.Minutes<10)
			hoursString+="0";
			hoursString+=now.Minutes.ToString()+":";
			if(now.Seconds<10)
			hoursString+="0";
			hoursString+=now.Seconds.ToString();
			return(hoursString);
		}
		
		void ChatHidden(int WindowID)
		{	
			GUILayout.BeginArea(new Rect(0, 0, chatWidnowSize.width, buttonSize.y-15));//show chat button
			if(GUILayout.Button("SHOW",GUILayout.MinHeight(buttonSize.y-15)))
			{	chatState=ChatState.showed;}
			GUILayout.EndArea();
			
			GUI.DragWindow();
		}
		
		//Добавить новое сообщение для всех (ОТПРАВКА)
		public void AddNewGlobalMessage(string messageText)
		{
			messageList.Add(new ChatMessage(messageText));
			new Photon.BaseMessages.MessageChatMessage(messageText);//отправка сообщения
			// GUILayout clamps the scroll offset to the content height, so this large value lands
			// on the newest line.
			scrollView.y+=10000000;
		}//Добавить локальное сообщение
		public void AddNewLocalMessage(string messageText)
		{
			messageList.Add(new ChatMessage(messageText));
			scrollView.y+=10000000;
		}
		
		
		public void IncomeChatMessage(Photon.BaseMessages.MessageChatMessage message)//Обработчик входящего сообщения
		{
			messageList.Add(new ChatMessage(message.messageText));
			scrollView.y+=10000000;
		}
	}
}
