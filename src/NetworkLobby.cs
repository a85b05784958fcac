using System.Collections.Generic;
using Photon.BaseMessages;
using UnityEngine;

//Данный синглетон (класс который всегда находится в пространстве имен)
//отвечает за то как отображается главное лобби многопользовательской игры

public class NetworkLobby : MonoBehaviour {

    public static NetworkLobby instance;

    public GameObject RoomsParent;              //Родитель для комнат в главном лобби
    public Transform RoomPrefab;                //Префаб каждой комнаты
    public List<GameRoomGUIController> GameList; //Список куда добавляются все созданные комнаты

    //Позиция в локальных координатах начального спавна комнат
    Vector3 localSpawnPosition = new Vector3(-36.41797f, 35.42684f, -24.36748f);

    public MonoBehaviour scriptWithMethodToInvoke;

    // Use this for initialization
    void Start() {
        instance = this;

        NetworkController.instance.EventLobyUpdated += new LobbyUpdateDelegate(RecreateRoomList);
    }

    /// <summary>
    /// Recreates list of all game rooms, called when lobby has been updated
    /// </summary>
    public void RecreateRoomList() {

        // The list is rebuilt only while the lobby menu is showing. Updates that arrive elsewhere
        // are dropped until the next lobby update.
        if (BaseMenuGUI.instance.menuState == MenuGUIState.GameLobby) {

            //Очистка старого лиса комнат, находящихся в лобби
            for (int i = 0; i < GameList.Count; i++) {
                // Every old row is destroyed and the list is emptied before rebuilding, so rooms
                // never appear twice.
                Destroy(GameList[i].gameObject);
            }

            GameList.Clear();

            int row = 0;

            //Список загруженных комнат
            foreach (KeyValuePair<string, RoomParameters> kvp in NetworkController.instance.Lobby.roomlist) {

                //Устанавливаем параметры текста
                Transform clone = Instantiate(RoomPrefab) as Transform;
                clone.parent = RoomsParent.transform;
                clone.localPosition = localSpawnPosition;
                // The row offset is applied in world space after local placement, so row 2 sits 18
                // world units below row 0 whatever the parent's scale.
                clone.position -= new Vector3(0, row * 9, 0);
                clone.name = kvp.Key;

                //Вызываем метод обновления у каждой созданной комнаты
                GameRoomGUIController room = clone.GetComponent<GameRoomGUIController>();
                // The players column reads "playerAmount/maxPlayers", for example "2/6". Host and
                // expansions are left empty.
                room.UpdateGameRoom(kvp.Key, string.Empty, kvp.Value.GetStringParameter(RoomsParameters.playerAmount) + "/" + kvp.Value.GetStringParameter(RoomsParameters.maxPlayers), string.Empty, kvp.Value.GetStringParameter(RoomsParameters.description));
                GameList.Add(room);

                //настройка кнопки новой комнаты
                UIButton btn = clone.GetComponent<UIButton>();
                // Every row button calls the script assigned in the inspector on this lobby.
                btn.scriptWithMethodToInvoke = scriptWithMethodToInvoke;

                row++;
            }
        }
    }


    void Update() {

    }
}
