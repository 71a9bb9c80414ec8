/*
 * Drives main-menu navigation. Each button handler starts a coroutine that spawns the closing
 * transition, waits 1.5 seconds, then loads the target scene. Start plays an opening transition
 * that is removed after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
public class Button_Menu : MonoBehaviour
{
    public GameObject transAnim;
    public GameObject transAnimEnd;

    
    public void Start(){
        StartCoroutine("Starttrans");
    }
    
    public void OnPressButtonQuit(){
        Application.Quit();
    }

    public void OnPressButtonOptions(){
        StartCoroutine("Scenetrans1");
    }

    public void OnPressButtonMultiplayer(){
        StartCoroutine("Scenetrans2");
    }

    public void OnPressButtonSolo(){
        StartCoroutine("Scenetrans4");
    }
 
    public void OnPressRetourMenu(){
        StartCoroutine("Scenetrans3");
    }

    IEnumerator Scenetrans1(){
        Instantiate(transAnimEnd);
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("Menu-Option");
    }
    IEnumerator Scenetrans2(){
        Instantiate(transAnimEnd);
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("Menu-Multiplayer");
    }
    IEnumerator Scenetrans3(){
       Instantiate(transAnimEnd);
       yield return new WaitForSeconds(1.5f);
       SceneManager.LoadScene("Menu");
    }
    IEnumerator Scenetrans4(){
       Instantiate(transAnimEnd);
       yield return new WaitForSeconds(1.5f);
       // Offline mode is switched on before CreateRoom, so the Solo room and the Hub load run
       // locally through the same Photon calls used online.
       PhotonNetwork.offlineMode = true;
       PhotonNetwork.CreateRoom("Solo");
       PhotonNetwork.LoadLevel("Hub");
    }

    /// <summary>
    /// The opening transition object is kept only long enough to play, then destroyed after one
    /// second.
    /// </summary>
    IEnumerator Starttrans(){
        GameObject transtart = Instantiate(transAnim);
        yield return new WaitForSeconds(1f);
        Destroy(transtart);
    }
    

}
