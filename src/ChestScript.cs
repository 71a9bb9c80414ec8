/*
 * Handles a networked chest that opens the first time a Player touches it. Opening disables the
 * trigger and plays the open animation. The master client alone spawns one key, one healing potion
 * and three coins around the chest. After one second, every client is asked to destroy the chest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestScript : MonoBehaviour
{
    private Transform transform;
    private float x;
    private float y;
    private bool opened;

    private PhotonView view;
    private Animator anim;
    // Start is called before the first frame update
    void Awake()
    {
        // The spawn centre is captured once in Awake, so loot uses the chest's starting position.
        transform = GetComponent<Transform>();
        x = transform.position.x;
        y = transform.position.y; 
        view = GetComponent<PhotonView>();
        anim = GetComponent<Animator>();  
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if(opened == false){
            if(other.tag == "Player"){
            
                // Disabling the collider together with the opened flag keeps further touches from
                // spawning loot again.
                GetComponent<BoxCollider2D>().enabled = false;

                anim.SetFloat("opened", 1);
                // Only the master client spawns the loot. PhotonNetwork.Instantiate replicates it,
                // so each item appears once in the room.
                if (PhotonNetwork.isMasterClient) StartCoroutine("SpawnObjectCorotine");

                StartCoroutine("DestroyCorotine");
                opened = true;
            }
        }
    }
    IEnumerator SpawnObjectCorotine(){
        yield return new WaitForSeconds(0.5f);
        int xrng;
        int yrng;
        
        // Integer Random.Range excludes the upper bound, so each offset lies between -5 and 4. For
        // example, a chest at x = 10 drops items from x = 5 to x = 14.
        xrng = Random.Range(-5,5);
        yrng = Random.Range(-5,5);
        PhotonNetwork.Instantiate("Key", new Vector3(x + xrng, y+ yrng, 0) , Quaternion.identity, 0);
        
        xrng = Random.Range(-5,5);
        yrng = Random.Range(-5,5);
        PhotonNetwork.Instantiate("HealingPotion", new Vector3(x + xrng, y+ yrng, 0) , Quaternion.identity, 0);
        
        for (int i = 0 ; i < 3 ; i++){
                xrng = Random.Range(-5,5);
                yrng = Random.Range(-5,5);
                PhotonNetwork.Instantiate("Coin", new Vector3(x + xrng , y + yrng, 0) , Quaternion.identity, 0);
                
        }
    }
    IEnumerator DestroyCorotine(){
        yield return new WaitForSeconds(1f);
        view.RPC("Destroy", PhotonTargets.All);
    }
    [PunRPC]
    void Destroy(){
        if(view.isMine){
            PhotonNetwork.Destroy(view);
        }
        Destroy(this);
    }
}
