using UnityEngine;

/// <summary>
/// Chooses how many players a new async game has: two buttons step the amount between the least and the most, a text shows it.
/// </summary>
public class PlayersChooserScriptGUI : MonoBehaviour
{
    public int PlayersAmount = 2;
    public int MinPlayers = 2;
    public int MaxPlayers = 6;
    public SpriteText AmountText;

    void Start()
    {
        ShowAmount();
    }

    public void ButtonMorePlayers()
    {
        PlayersAmount = Mathf.Min(MaxPlayers, PlayersAmount + 1);
        ShowAmount();
    }

    public void ButtonLessPlayers()
    {
        PlayersAmount = Mathf.Max(MinPlayers, PlayersAmount - 1);
        ShowAmount();
    }

    void ShowAmount()
    {
        if (AmountText != null)
        {
            AmountText.Text = PlayersAmount.ToString();
        }
    }
}
