/*
 * Scene singleton set in Awake; MaxPlayers sizes each Room's slot list.
 */
using UnityEngine;

public class ServerSetup : MonoBehaviour
{
    public static ServerSetup instance;

    public int MaxPlayers;

    public int MaxSlots;

	void Awake () 
    {
        instance = this;
	}
	
	void Start () 
    {

	}
    void Update()
    {

    }
}
