/*
 * Copies five room strings into five text labels; each call to UpdateGameRoom overwrites all of
 * them exactly as given, with no formatting.
 */
using UnityEngine;

public class GameRoomGUIController : MonoBehaviour {

    public SpriteText name;
    public SpriteText host;
    public SpriteText players;
    public SpriteText expansions;
    public SpriteText description;

    void Start() {



    }

    public void UpdateGameRoom(string Name, string Host, string Players, string Expansions, string Description) {

        name.Text = Name;
        host.Text = Host;
        players.Text = Players;
        expansions.Text = Expansions;
        description.Text = Description;
    }



    void Update() {
    }
}
