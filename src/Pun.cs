/*
 * Lobby logic for Photon. Awake fills in default names and connects, the connection callbacks
 * report progress in txtPhoton and join the lobby, the room list text is rebuilt on each update,
 * and the confirm button joins or creates a room; joining a room loads the Hub scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Pun : MonoBehaviour
{
    public Text ListRoom;
    public InputField roomname;
    public InputField playername;
    public Text txtPhoton;
    
    void Awake()
    {
        // Example: a random value of 437.8 is cast to 437, giving "Player437".
        playername.text = "Player" + (int) Random.Range(1f,1000f); 
        roomname.text = "Myroom";
        PhotonNetwork.ConnectUsingSettings("v0.1");
    }

    // Update is called once per frame
    void Update()
    {
        
    }  

    void OnReceivedRoomListUpdate()
    {
        ListRoom.text = "";
        
        foreach (RoomInfo game in PhotonNetwork.GetRoomList())
        {
            // Each room becomes one line such as "Myroom [2\4]", a backslash between the current
            // and the maximum player counts.
            ListRoom.text += game.Name + "\t" + " [" + game.PlayerCount + "\\" + game.MaxPlayers + "]" + "\n";
            ListRoom.color = Color.black;

        }
    }

    void OnConnectedToMaster()
    {
        txtPhoton.text = "Status : Connecte au Maitre";
        // Joining the lobby is what makes room list updates arrive.
        PhotonNetwork.JoinLobby();
    }

    void OnConnectedToPhoton()
    {
        txtPhoton.text = "Status : En cours de connection";
    }

    void OnJoinedLobby()
    {
        txtPhoton.color = Color.green;
        txtPhoton.text = "Status : Connecte";
    }

    void OnPhotonJoinRoomFailed()
    {
        txtPhoton.color = Color.red;
        txtPhoton.text = "Status : Echec";
    }


    void OnJoinedRoom()
    {
        txtPhoton.text = "Status : Dans la room : " + PhotonNetwork.room.Name;
        PhotonNetwork.LoadLevel("Hub");
    }

    public void OnPressButtonValider()
    {        
        PhotonNetwork.playerName = playername.text;

        RoomOptions roomoption = new RoomOptions();
        // The room is created with at most 4 players and is listed in the lobby. When the room
        // already exists, it is joined with its own settings.
        roomoption.MaxPlayers = 4;
        roomoption.IsVisible = true;

        PhotonNetwork.JoinOrCreateRoom(roomname.text, roomoption, TypedLobby.Default);
    }

    public void OnPressButtonRetourAuLobby()
    {
        PhotonNetwork.Disconnect();

        SceneManager.LoadScene("Menu");
    }
}
