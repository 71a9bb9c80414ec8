/*
 * After five seconds, the master client reloads the Hub scene for the room. Other clients take no
 * action here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public class Empty5Sec : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Destruction());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator Destruction(){
        yield return new WaitForSeconds(5f);
        RestartGame();

    }

    public void RestartGame(){
    if (PhotonNetwork.isMasterClient == true)
        {           
            StartCoroutine(ReloadSceneCor());
          }

    }   
        IEnumerator ReloadSceneCor(){
            // The reload is deferred by one frame. The message queue is then paused, so network
            // messages are not handled while the level loads.
            yield return null;
            PhotonNetwork.isMessageQueueRunning = false;
            PhotonNetwork.LoadLevel("Hub");
        }

    }
