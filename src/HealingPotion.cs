using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealingPotion : MonoBehaviour
{
    // Start is called before the first frame update

    bool follow  = false ;
    PlayerScript player;

    private PhotonView view;
    void Start()
    {
        view = GetComponent<PhotonView>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (follow){
            transform.position
            = Vector2.MoveTowards(
                transform.position, // the position you want to move
                player.GetComponent<Transform>().position, // the position to move to
                20 * Time.deltaTime);// the speed to move at (units per second)
        }
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player"){
            

            follow = true;
            GetComponent<BoxCollider2D>().enabled = false ;
            player = other.GetComponent<PlayerScript>();
            transform.position
            = Vector2.MoveTowards(
                transform.position, // the position you want to move
                player.GetComponent<Transform>().position, // the position to move to
                2 * Time.deltaTime);// the speed to move at (units per second)
            if(player.GetComponent<PhotonView>().isMine){
                if( player.Actual_health >= player.Max_health - 20){
                    player.Actual_health = player.Max_health;
                }else{
                    player.Actual_health += 20;
                }
                player.Life_bar(player.Max_health , player.Actual_health);
            }
            StartCoroutine("Mort");
        }
    }

    IEnumerator Mort(){
        yield return new WaitForSeconds(0.4f);
        view.RPC("DestroyHeal", PhotonTargets.All);
    }

    [PunRPC]
    void DestroyHeal(){
        if(view.isMine){
            PhotonNetwork.Destroy(view);
        }
        Destroy(this);
    }


}
