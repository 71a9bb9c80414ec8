/*
 * An enemy that keeps a set distance from a player and fires at intervals. Each frame it moves
 * toward the target, holds still, or backs away depending on the distance. Only the owning client
 * spawns projectiles. At zero health the owner broadcasts MortRPC, which plays the death animation
 * on every client and, one second later, drops a Coin or a HealingPotion from the master client
 * before the owner destroys the enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquidIA : MonoBehaviour
{
    bool Drop = false;
    public float speed;
    public float stoppingDistance;
    public float retreatDistance;
    public int health;
    private PhotonView view;
    Transform target;
    Animator anim;
    float distance;
    float timeBtwShots;
    public float startTimeBtwShots;
    public GameObject projectille;
    bool dying;
    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        anim = GetComponent<Animator>();
        view = GetComponent<PhotonView>();
        // This starting distance is stored, but Update measures the distance again every frame.
        distance = Vector2.Distance(transform.position, target.position);
        timeBtwShots = startTimeBtwShots;
    }

    // Update is called once per frame
    void Update()
    {
        if (target == null) { target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>(); }
        // Example: with stoppingDistance 5 and retreatDistance 2, a distance of 7 approaches, 3
        // holds position and 1 backs away; exactly 5 or exactly 2 matches no branch, so the enemy
        // stays put.
        if (Vector2.Distance(transform.position, target.position) > stoppingDistance)
        {
            transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
        else if (Vector2.Distance(transform.position, target.position) < stoppingDistance && Vector2.Distance(transform.position, target.position) > retreatDistance)
        {
            transform.position = transform.position;
        }
        else if (Vector2.Distance(transform.position, target.position) < retreatDistance)
        {
            // A negative maximum step makes MoveTowards move away from the target.
            transform.position = Vector2.MoveTowards(transform.position, target.position, -speed * Time.deltaTime);
        }

        if(timeBtwShots <= 0)
        {
            // The timer runs on every client, but only the owner instantiates, so each shot exists
            // once on the network; the prefab is loaded by its name.
            if (view.isMine) { PhotonNetwork.Instantiate(projectille.name, transform.position, Quaternion.identity, 0); }
            timeBtwShots = startTimeBtwShots;
        }
        else
        {
            timeBtwShots -= Time.deltaTime;
        }
        // The dying flag makes sure the death RPC is sent only once, even though health stays at
        // or below zero.
        if (health <= 0 && view.isMine && !dying)
        {
        dying = true;
        view.RPC("MortRPC",PhotonTargets.All);
        }
    }

    IEnumerator Mort()
    {
        
        yield return new WaitForSeconds(1);


        if (Drop == false)
        {
            // Random.Range with integers excludes the upper bound, so the result is 0 or 1. Each
            // client rolls, but only the master client spawns the drop.
            int drop = Random.Range(0, 2);
            if (drop == 0 && PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.Instantiate("Coin", GetComponent<Transform>().position, Quaternion.identity, 0);

            }
            if (drop == 1 && PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.Instantiate("HealingPotion", GetComponent<Transform>().position, Quaternion.identity, 0);
            }
        }
        Drop = true;
        if (view.isMine)
        {
            // Only the owner may destroy the networked object; the other clients just finish the
            // coroutine.
            PhotonNetwork.Destroy(gameObject);
        }

    }

    [PunRPC]
    void MortRPC()
    {
        anim.SetFloat("mort", 1);
        StartCoroutine(Mort());
    }
}
