/*
 * Drives a zombie that walks toward a player, hurts players it touches and dies once its health
 * reaches zero. Every fixed step it re-picks its target, then either moves or, once, has its owner
 * broadcast MortRPC. MortRPC starts the death animation, and the Mort coroutine waits a second,
 * lets the master client drop loot and has the owner destroy the zombie over the network.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class ZombieScript : MonoBehaviour
{
    public int health;
    bool Drop;
    public float speed;
    PhotonView view;
    Transform target;
    Animator anim;
    float distance;
    bool dying;
    
    void Awake()
    {
        // Needs at least one Player-tagged object in the scene when the zombie wakes.
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        anim = GetComponent<Animator>();
        view = GetComponent<PhotonView>();
        distance = Vector2.Distance(transform.position,target.position);
    }
    void FixedUpdate()
    {
        foreach(GameObject playerObject in GameObject.FindGameObjectsWithTag("Player"))
        {
            Transform player = playerObject.GetComponent<Transform>();
            float distance2 = Vector2.Distance(transform.position, player.position);
            // While the current target is alive, a player replaces it only when closer than the
            // target is now. If the target is dead or gone, the player being looked at takes over
            // straight away.
            if (target != null && target.gameObject.GetComponent<PlayerScript>().is_alive)
            {
                distance = Vector2.Distance(transform.position, target.position);
                if(distance2 < distance)
                {
                    target = player;
                    distance = distance2;
                }
            }
            else
            {
                target = player;
                distance = distance2;
            }
            
        }


        if (health <= 0)
        {
            // Sent once, by the owner, to all clients so everyone plays the death animation and runs Mort.
            if (view.isMine && !dying)
            {
                dying = true;
                view.RPC("MortRPC", PhotonTargets.All);
            }
        }
        else
        {
            transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
    }
    IEnumerator Mort()
    {
        yield return new WaitForSeconds(1);
        {
            if (Drop == false)
            {
                // Integer range 0 to 9: a 0 (one in ten) drops a healing potion, and 1 to 9 drop a
                // coin. The master-client test keeps it to a single drop per zombie.
                int dropnb = Random.Range(0, 10);
                if (dropnb == 0 & PhotonNetwork.isMasterClient)
                {
                    PhotonNetwork.Instantiate("HealingPotion", GetComponent<Transform>().position, Quaternion.identity, 0);
                }
                if (dropnb > 0 & PhotonNetwork.isMasterClient)
                {
                    PhotonNetwork.Instantiate("Coin", GetComponent<Transform>().position, Quaternion.identity, 0);
                }
            }
            Drop = true;
            if (view.isMine)
            {
                PhotonNetwork.Destroy(gameObject);
            }


        }

    }
    [PunRPC]
    void MortRPC()
    {
        anim.SetFloat("mort", 1f);
        StartCoroutine(Mort());

    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && health > 0)
        {
            PlayerScript player = other.GetComponent<PlayerScript>();
            // Each contact takes 20 health, then the bar is redrawn with the new value.
            player.Actual_health = player.Actual_health - 20f;
            player.Life_bar(player.Max_health, player.Actual_health);
        }
    }



}
