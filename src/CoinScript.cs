using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinScript : MonoBehaviour
{
    // Start is called before the first frame update

    private PhotonView view;
    bool follow = false ;
    PlayerScript Player;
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
                Player.GetComponent<Transform>().position, // the position to move to
                20 * Time.deltaTime);// the speed to move at (units per second)
        }
    }
    void CreateGold(int x , int y){
    }

    IEnumerator Mort(){
        yield return new WaitForSeconds(0.4f);
        view.RPC("DestroyCoin", PhotonTargets.All);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            GetComponent<CircleCollider2D>().enabled = false;
            follow = true ;
            Player = other.GetComponent<PlayerScript>();
            transform.position
            = Vector2.MoveTowards(
                transform.position, // the position you want to move
                Player.GetComponent<Transform>().position, // the position to move to
                2 * Time.deltaTime);// the speed to move at (units per second)

            if(Player.GetComponent<PhotonView>().isMine){
                Player.gold_amount += 20;
            }
            Player.UpdateGold();
            StartCoroutine("Mort");
        }
    }

    [PunRPC]
    void DestroyCoin(){
        if(view.isMine){
            PhotonNetwork.Destroy(view);
        }
        Destroy(this);
    }

}
