/*
 * Makes a networked door that opens when a player holding a key collides with it. The door is
 * destroyed on all clients, and each player object is sent the synchroKey RPC.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    // Start is called before the first frame update
    Animator anim;

    private PhotonView view;

    public Sprite Transparent;

    void Start(){ 
        view = GetComponent<PhotonView>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update(){
    }



    void OnCollisionEnter2D(Collision2D other){
        PlayerScript playscript = other.collider.GetComponent<PlayerScript>();
        GameObject[] Joueur = GameObject.FindGameObjectsWithTag("Player");
        // Colliders without a PlayerScript, or players whose key flag is false, leave the door
        // untouched.
        if (playscript != null && playscript.key == true){
            view.RPC("Destroy", PhotonTargets.All);

            foreach (var joueur in Joueur){
                joueur.GetComponent<PlayerScript>().view.RPC("synchroKey" , PhotonTargets.All);
            }
        }
    }

    [PunRPC]
    void Destroy(){
        if(view.isMine){
            PhotonNetwork.Destroy(view);
        }
        Destroy(this);
    }
}
