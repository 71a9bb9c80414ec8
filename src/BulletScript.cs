/*
 * Moves a networked projectile along its local right axis each physics step and destroys it on all
 * clients after a time limit or on a hit. The enemyshoot flag chooses which side it harms:
 * players, or Zombie, Squid and BossLv1 targets. It damages them by subtracting directly from
 * their public health fields. Non-piercing player shots, and every enemy shot that hits a player,
 * spawn a networked particle and then send the Destroy RPC. The owner syncs the sprite's vertical
 * flip to other clients.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletScript : MonoBehaviour
{

    private PhotonView view;
    public bool projectile_piercing;

    public int accuracy;
    public float reload_time ;
    public int projectile_damage = 10;
    public float projectile_range = 400f;
    /// <summary>
    /// Speed is in units per second. Range also divides by it to get a lifetime, so a value of zero
    /// would break that division.
    /// </summary>
    public float projectille_speed = 1 ; 
    public bool enemyshoot;
    public int ammo = 10;
    public GameObject particle;

    private void Awake(){
        view = GetComponent<PhotonView>();
    }   

    void FixedUpdate (){
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the distance moved per
        // second equals projectille_speed.
        transform.position += transform.right * Time.deltaTime * projectille_speed ;
        // Each physics step starts another Range timer. Every timer ends in the same Destroy RPC.
        StartCoroutine("Range");
    }

    void OnTriggerEnter2D(Collider2D other){
        // When true, only Player colliders react. When false, only the three enemy tags do.
        if (enemyshoot == true){
            if(other.tag == "Player"){
                PlayerScript player  = other.gameObject.GetComponent< PlayerScript > ();
                player. Actual_health -= projectile_damage;
                player.Life_bar(player.Max_health , player.Actual_health);
                Vector3 pos = transform.position;
                Quaternion rot = transform.rotation;
                PhotonNetwork.Instantiate(particle.name, pos, rot, 0);
                view.RPC("Destroy" , PhotonTargets.All);
            }

        }else{
            if(other.tag == "Zombie"){
                ZombieScript enemy = other.gameObject.GetComponent< ZombieScript > ();
                enemy. health  -= projectile_damage;
                // A piercing shot still deals damage but stays alive, so it can hit further
                // enemies along its path.
                if (projectile_piercing == false){
                    Vector3 pos = transform.position;
                    Quaternion rot = transform.rotation;
                    PhotonNetwork.Instantiate(particle.name, pos, rot, 0);
                    view.RPC("Destroy" , PhotonTargets.All);
                }
            }
            if (other.tag == "Squid"){
                SquidIA enemy = other.gameObject.GetComponent< SquidIA > ();
                enemy. health  -= projectile_damage;
                if (projectile_piercing == false){
                    Vector3 pos = transform.position;
                    Quaternion rot = transform.rotation;
                    PhotonNetwork.Instantiate(particle.name, pos, rot, 0);
                    view.RPC("Destroy" , PhotonTargets.All);
                }
            }
            if (other.tag == "BossLv1"){
                Boss enemy = other.gameObject.GetComponent< Boss > ();
                enemy. health  -= projectile_damage;
                if (projectile_piercing == false){
                    Vector3 pos = transform.position;
                    Quaternion rot = transform.rotation;
                    PhotonNetwork.Instantiate(particle.name, pos, rot, 0);
                    view.RPC("Destroy" , PhotonTargets.All);
                }
            }
        }
    }

    /// <summary>
    /// The owner writes flipY and the other clients read it in the same order. Any added field must
    /// be sent and received in matching sequence.
    /// </summary>
    public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info){
        if(stream.isWriting){
            stream.SendNext(GetComponent<SpriteRenderer>().flipY);
        }else{
            GetComponent<SpriteRenderer>().flipY = (bool)stream.ReceiveNext();
        }
    }  
    IEnumerator Range(){
        // Lifetime is range divided by speed. For example, 400 / 1 gives 400 seconds, and 400 / 20
        // gives 20 seconds.
        yield return new WaitForSeconds(projectile_range/projectille_speed);
        view.RPC("Destroy" , PhotonTargets.All);
    }


    /// <summary>
    /// Every client removes this component, while only the owner removes the networked object
    /// itself.
    /// </summary>
    [PunRPC]
    void Destroy(){
        if(view.isMine){
            PhotonNetwork.Destroy(view);
        }
        Destroy(this);
    }

}
