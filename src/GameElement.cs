/*
 * Shows one game's room name, host, map, game name and player counts in sprite text fields, and
 * reads them back by parsing those same texts. Assigning Game writes every field at once.
 * UpdateElement then compares a newer game with the stored one, rewrites only the texts that
 * differ, and keeps the newer game. Game has to be assigned before UpdateElement is called,
 * because UpdateElement dereferences it.
 */
using UnityEngine;

public class GameElement : MonoBehaviour {

    #region Injected stuff

    /// <summary>
    /// The last game shown. UpdateElement compares against it before replacing it.
    /// </summary>
    private IGame game;

    public Renderer background;
    public SpriteText title;
    public SpriteText host;
    public SpriteText map;
    public SpriteText gameName;
    public SpriteText playersMax;
    public SpriteText playersCount;

    #endregion

    #region Properties

    public string RoomName
    {
        get 
        {
            return title.Text;
        }
        private set 
        {
            title.Text = value;
        }
    }
    public string HostName 
    {
        get 
        {
            return host.Text;
        }
        private set 
        {
            host.Text = value;
        }
    }
    public string GameName
    {
        get 
        {
            return gameName.Text;
        }
        private set 
        {
            gameName.Text = value;
        }
    }
    public string MapName 
    {
        get 
        {
            return map.Text;
        }
        private set 
        {
            map.Text = value;
        }
    }
    public int PlayersMax 
    {
        get 
        {
            // The max label holds a slash followed by the number, so the first character is
            // dropped before parsing. For example, "/8" gives 8.
            return int.Parse(playersMax.Text.Substring(1));
        }
        private set 
        {
            // Written as "/" plus the value, so the getter's Substring(1) recovers it. For
            // example, 8 becomes "/8".
            playersMax.Text = "/" + value;
        }
    }
    public int PlayersCount 
    {
        get 
        {
            return int.Parse(playersCount.Text);
        }
        private set 
        {
            playersCount.Text = value.ToString();
        }
    }
    public IGame Game 
    {
        get 
        {
            return game;
        }
        set 
        {
            game = value;
            RoomName = value.Name;
            MapName = value.MapName;
            HostName = value.HostName;
            GameName = value.GameName;
            PlayersMax = value.PlayersLimit;
            PlayersCount = value.PlayersCount;
        }
    }

    #endregion
    
    /// <summary>
    /// Metoda, ktera porovna promenne jednotlivych prvku a aktualizuje je.
    /// </summary>
    /// <param name="game"></param>
    public void UpdateElement(IGame game)
    {
        // Each field is compared with the stored game so that text which has not changed is not
        // reassigned.
        if (!Game.Name.Equals(game.Name))
        {
            RoomName = game.Name;
        }
        if (!Game.MapName.Equals(game.MapName))
        {
            MapName = game.MapName;
        }
        if (!Game.HostName.Equals(game.HostName))
        {
            HostName = game.HostName;
        }
        if (!Game.GameName.Equals(game.GameName))
        {
            GameName = game.GameName;
        }
        if (!Game.PlayersLimit.Equals(game.PlayersLimit))
        {
            PlayersMax = game.PlayersLimit;
        }
        if (!Game.PlayersCount.Equals(game.PlayersCount))
        {
            PlayersCount = game.PlayersCount;
        }

        // Stored last so that every check above compares against the previous game.
        this.game = game;
    }
}
