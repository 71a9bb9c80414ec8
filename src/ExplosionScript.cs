/*
 * Removes a networked particle effect two seconds after it starts, sending an RPC so that every
 * client destroys its copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionScript : MonoBehaviour
{
    PhotonView view;

    void Start(){
        view = GetComponent<PhotonView>();
        StartCoroutine(Destruction());
    }
    void Update(){
    }

    IEnumerator Destruction(){
        yield return new WaitForSeconds(2f);
        view.RPC("DestroyParticle", PhotonTargets.All);
    }

    [PunRPC]
    void DestroyParticle(){
        if(view.isMine){
            PhotonNetwork.Destroy(view);
        }
        Destroy(this);
    }
}
