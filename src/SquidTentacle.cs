/*
 * A short-lived damage zone. Its trigger collider is enabled after one second, it deals 20 damage
 * to any player that enters it, and one second later its owner broadcasts Destroy to all clients.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquidTentacle : MonoBehaviour
{
    private PhotonView view;
    // Start is called before the first frame update
    void Start()
    {
        view = GetComponent<PhotonView>();
        StartCoroutine("DestroyCorotine");
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    

    private IEnumerator DestroyCorotine()
    {
        
        yield return new WaitForSeconds(1);
        // The damage window starts only once the collider is switched on, one second after spawn.
        GetComponent<Collider2D>().enabled = true;
        yield return new WaitForSeconds(1);
        if (view.isMine)
        {
            view.RPC("Destroy",PhotonTargets.All);
        }
    }

    /// <summary>
    /// There is no removal on hit, so several players, or the same player re-entering, can each be
    /// hit during the one-second window.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            PlayerScript player_touch = other.GetComponent<PlayerScript>();
            player_touch.Actual_health -= 20;
            player_touch.Life_bar(player_touch.Max_health, player_touch.Actual_health);
        }
    }

    [PunRPC]
    void Destroy()
    {
        if (view.isMine)
        {
            PhotonNetwork.Destroy(view);
        }
        // Every client removes this component, and only the owner destroys the networked object.
        Destroy(this);
    }
}
