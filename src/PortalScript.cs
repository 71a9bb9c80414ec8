/*
 * Teleports the whole party when a player touches the portal. Only the client that owns the
 * portal's PhotonView reacts, and it sends a TP RPC to all clients for every Player-tagged object,
 * moving each one to (x, y, z).
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PortalScript : MonoBehaviour
{

    public float x;
    public float y;
    public float z;

    public bool IsportalLvl2;
        
    
    void Start()
    {

    }
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == "Player" && GetComponent<PhotonView>().isMine)
        {
            Vector3 whereToTp = new Vector3(x,y,z);
            GameObject[] player_array = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject player in player_array)
            {
                player.GetComponent<PlayerScript>().view.RPC("TP",PhotonTargets.All,whereToTp);
            }      
             
        }

    }
}
