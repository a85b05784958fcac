/*
 * Feeds test games into the Photon server service. ADD reports a batch of games with sequential
 * names as found, and REMOVE reports a timeout for a game rebuilt from the typed name, which
 * equals any earlier game of that name because PhotonGame compares names only.
 */
using UnityEngine;

public class GameListTest : MonoBehaviour 
{
    private int gameNumber = 0;

    private string inputTxt = "10";
    private string removeIndes = "0";
	
	void Start () 
    {
	}

    private void OnGUI()
    {
        GUILayout.BeginHorizontal();

        GUILayout.Label("ADD GAME ");
        inputTxt = GUILayout.TextField(inputTxt, GUILayout.Width(150));
        if (GUILayout.Button("ADD"))
        {
            int count;
            // Text that does not parse leaves count at 0, so nothing is added.
            int.TryParse(inputTxt, out count);
            CreateGames(count);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        GUILayout.Label("REMOVE AT ");
        removeIndes = GUILayout.TextField(removeIndes, GUILayout.Width(150));
        if (GUILayout.Button("REMOVE"))
        {
            IGame game = new PhotonGame( removeIndes );
            PhotonServerService.Instance.OnServerTimeout(game);
        }
        GUILayout.EndHorizontal();

    }

    private void CreateGames(int count)
    {
        // The post-decrement runs the body exactly count times: for 3 it tests 3, 2 and 1, then
        // stops at 0, and a negative count adds none.
        while (count-->0)
        {
            CreateGame();
        }
    }

    private void CreateGame()
    {
        // Names continue across batches, so adding 2 and then 2 more gives 0, 1, 2, 3.
        IGame game = new PhotonGame(gameNumber.ToString());
        gameNumber++;
        PhotonServerService.Instance.OnServerFound(game);
    }
}
