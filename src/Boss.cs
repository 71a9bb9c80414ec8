/*
 * Runs a three-phase boss fight. The owning client fires radial volleys from the start, then adds
 * player-targeted shots below 75% health and squid summons below 50%. Each phase is a coroutine
 * that restarts itself, so the phases run side by side rather than replacing each other. Update
 * watches health, which other scripts reduce directly, to start the later phases and to trigger
 * network-wide destruction at zero. Only the PhotonView owner runs the attack coroutines, so
 * networked spawns happen once for the room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss : MonoBehaviour
{
    /// <summary>
    /// Starting hit points. Start copies this into MaxHp, so the phase thresholds follow whatever
    /// value the inspector sets.
    /// </summary>
    public int health = 2000;
    private int MaxHp;


    public GameObject MainProjectille;
    public GameObject SecondaryProjectille;
    public GameObject squid;

    private PhotonView view;
    
    private GameObject hub;

    /// <summary>
    /// These flags stop Update from starting the same phase coroutine again on later frames once
    /// its threshold has been crossed.
    /// </summary>
    private bool Phase2is = false;
    private bool Phase3is = false;

    // Start is called before the first frame update
    void Start(){
        MaxHp = health;
        view = GetComponent<PhotonView>();
        hub = GameObject.Find("HubManager");
        if(view.isMine){
            StartCoroutine("Phase1");
        }
    }

    // Update is called once per frame
    void Update(){
        // With the default 2000 health, this fires once health is 1500 or lower. Phase2 then runs
        // alongside Phase1.
        if(view.isMine && !Phase2is && health <= MaxHp * 0.75){
            Debug.Log("Phase2");
            Phase2is = true;
            StartCoroutine("Phase2");
        }

        // The threshold is half of MaxHp, 1000 by default. A single large hit can cross both
        // thresholds in one frame and start both phases.
        if(view.isMine && !Phase3is && health <= MaxHp * 0.5){
            Debug.Log("Phase3");
            Phase3is = true;
            StartCoroutine("Phase3");
        }
        
        // This check is not limited to the owner, so any client whose local health value reaches
        // zero sends the Destroy RPC.
        if(health <=0){
            view.RPC("Destroy", PhotonTargets.All);
        }
    }

    IEnumerator Phase1(){
        yield return new WaitForSeconds(1f);
        // The position is read once, so both volleys of a cycle come from where the boss stood
        // when the cycle began.
        Vector3 pos = transform.position;
        // The first volley is eight shots spaced 45 degrees apart. The second volley uses offset
        // angles to fill the gaps.
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, 0 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, 90 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, 45 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, 135 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, 180 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, -90 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, -45 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, -135 ), 0 );

        yield return new WaitForSeconds(2f);

        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, 20 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, 110 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, 65 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, 155 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, 200 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, -70 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, -20 ), 0 );
        PhotonNetwork.Instantiate(MainProjectille.name, pos, Quaternion.Euler( 0, 0, -115 ), 0 );

        // One cycle takes about six seconds (1 + 2 + 3). It then starts a fresh coroutine, so the
        // pattern repeats for the boss's lifetime.
        yield return new WaitForSeconds(3f);
        StartCoroutine("Phase1");
    }
    IEnumerator Phase2(){
        // Every five seconds, a secondary projectile is spawned on the current position of each
        // object tagged Player.
        GameObject[] Joueur = GameObject.FindGameObjectsWithTag("Player");
        foreach (var joueur in Joueur){
            Transform joueurpos = joueur.transform;
            PhotonNetwork.Instantiate(SecondaryProjectille.name, joueurpos.position , Quaternion.identity, 0 );
        }
        

        yield return new WaitForSeconds(5f);
        StartCoroutine("Phase2");
    }

    IEnumerator Phase3(){
        Vector3 pos = transform.position;
        // Every five seconds, a squid is spawned at the boss's current position.
        PhotonNetwork.Instantiate(squid.name,pos, Quaternion.identity, 0 );
        yield return new WaitForSeconds(5f);
        StartCoroutine("Phase3");
    }


    /// <summary>
    /// Every client removes this component. Only the owner calls PhotonNetwork.Destroy, which
    /// removes the networked object for the whole room.
    /// </summary>
    [PunRPC]
    void Destroy(){
        if(view.isMine){
            PhotonNetwork.Destroy(view);
        }
        Destroy(this);
    }
}
