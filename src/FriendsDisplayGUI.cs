/*
 * Builds a vertical list of friend names from clones of a text prefab and tracks which one the
 * user picked. AutoInitialize requests the local player's data and sets a flag so that the next
 * EventGetPlayerData reply rebuilds the list; Initialize can also be called directly. Each clone's
 * button routes back to FriendButtonPressed, which stores the choice in ChoosedFriend.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.BaseMessages;

public class FriendsDisplayGUI : MonoBehaviour {

    public Transform Selector = null;
    public Transform TextPrefab;
    public List<SpriteText> FriendsList;
    public string ChoosedFriend = string.Empty;
    /// <summary>
    /// Set by AutoInitialize and cleared by the first reply that follows; replies arriving while it
    /// is false are ignored.
    /// </summary>
    bool WaitingForPacket = false;

    protected void Start() {

        PhotonMessageClasses.instance.EventGetPlayerData += new DelegateGetPlayerData(instance_EventGetPlayerData);
    }

    void instance_EventGetPlayerData(MessageGetPlayerData Message) {

        if (WaitingForPacket) {
            WaitingForPacket = false;
            Initialize(Message.playerInfo.FriendsNames);
        }

    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="friends"></param>
    public void Initialize(string[] friends) {

        Clear();

        FriendsList = new List<SpriteText>();

        foreach (string friend in friends) {

            Transform clone = Instantiate(TextPrefab) as Transform;          
            clone.parent = transform;         
            // Each clone sits 5 units below the previous one, so the third friend, added while the
            // list holds two, gets y = -10.
            clone.localPosition = new Vector3(0, -5 * FriendsList.Count, 0);
           
            SpriteText cloneText = clone.GetComponent<SpriteText>();
            cloneText.Text = friend;
            clone.name = friend;
            FriendsList.Add(cloneText);

            // Setting up button for entire text
            Transform buttonTransofrm = clone.GetChild(0);
            UIBtnChangePanel btn = buttonTransofrm.GetComponent<UIBtnChangePanel>();
            btn.scriptWithMethodToInvoke = this;
            btn.methodToInvoke = "FriendButtonPressed";
        }
    }

    public void AutoInitialize() {

        WaitingForPacket = true;
        // The message object is not kept; the answer arrives through instance_EventGetPlayerData.
        new MessageGetPlayerData(NetworkController.instance.MyPlayer.playerDisplayName);
    }

    public void Clear() {

        foreach (SpriteText friendText in FriendsList) {
            Destroy(friendText.gameObject);
        }

        FriendsList.Clear();
    }

    public void FriendButtonPressed() {
        
        foreach (SpriteText text in FriendsList) {
            // The focused transform is the clone's child button, and its parent was named after
            // the friend. With duplicate names, the selector ends on the last match.
            if (UIManager.FocusTransform.parent.name == text.Text) {
                ChoosedFriend = UIManager.FocusTransform.parent.name;
                Selector.transform.position = text.transform.position + new Vector3(0, 0, 1);
            }
        }
    }

    void Update() {

    }
}
