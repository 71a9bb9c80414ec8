/*
 * A skin shop area. When the local player enters its trigger, an E prompt appears. Holding E while
 * inside opens the skin menu, and leaving the trigger closes both. Each skin button swaps the
 * Animator controller of the player stored on entry to one of the assigned controllers. The
 * controller is changed only on this client's Animator, because this code sends nothing over the
 * network. Pressing Escape at any time shows the return-to-menu panel, which can disconnect and
 * load the Menu scene, or be hidden with Cancel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SKinMerchant : MonoBehaviour
{

    public GameObject txtE;
    public GameObject MenuSkin;

    /// <summary>
    /// Set by the trigger callbacks. The skin buttons need it, together with player_animator, to
    /// have been set by OnTriggerEnter2D first.
    /// </summary>
    GameObject player;
    Animator player_animator;

    public RuntimeAnimatorController normal;
    public RuntimeAnimatorController ghost;
    public RuntimeAnimatorController helihat;
    public RuntimeAnimatorController oneeye;
    public RuntimeAnimatorController ship;
    public RuntimeAnimatorController squid;
    public RuntimeAnimatorController tophat;

    public GameObject RetourAuMenu;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            RetourAuMenu.SetActive(true);
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        // Only the local player's own character can open the menu, because remote copies fail the
        // isMine check.
        if (collider.tag == "Player" && collider.gameObject.GetComponent<PlayerScript>().view.isMine)
        {
            // GetKey holds true every frame the key is down, so the menu opens while E is held
            // inside the trigger.
            if (Input.GetKey(KeyCode.E))
            {
                player = collider.gameObject;
                txtE.SetActive(false);
                MenuSkin.SetActive(true);
            }
            
        }
        
    }

    void OnTriggerExit2D( Collider2D collider)
    {
        if (collider.tag == "Player" && collider.gameObject.GetComponent<PlayerScript>().view.isMine)
        {         
                player = collider.gameObject;
                txtE.SetActive(false);
                MenuSkin.SetActive(false);
                
        }
        
    }
    void OnTriggerEnter2D( Collider2D collider)
    {

        if (collider.tag == "Player" && collider.gameObject.GetComponent<PlayerScript>().view.isMine)
        {
            Debug.Log("xptdr");
            player = collider.gameObject;
            // The Animator is cached here, and the buttons change the controller on it directly.
            player_animator = player.GetComponent<Animator>();
            txtE.SetActive(true);
        }
        
    }


    // Button
    public void Button_quit()
    {
        // Closing the menu brings the E prompt back, since the player is still inside the trigger.
        txtE.SetActive(true);
        MenuSkin.SetActive(false);
    }
    /// <summary>
    /// Each Button_ method checks isMine again before assigning its controller to the cached
    /// Animator.
    /// </summary>
    public void Button_Ghost()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            player_animator.runtimeAnimatorController = ghost;
        }
    }
    public void Button_HeliHat()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            player_animator.runtimeAnimatorController = helihat;
        }
        
    }
    public void Button_OneEye()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            player_animator.runtimeAnimatorController = oneeye;
        }
    }
    public void Button_Ship()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            player_animator.runtimeAnimatorController = ship;
        }
    }
    public void Button_Squid()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            player_animator.runtimeAnimatorController = squid;
        }
        
    }
    public void Button_TopHat()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            player_animator.runtimeAnimatorController = tophat;
        }
        
    }

    public void Button_Normal()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            player_animator.runtimeAnimatorController = normal;
        }
    }

    public void Retour_Menu()
    {
        // Leaves the Photon room and server before going back to the menu scene.
        PhotonNetwork.Disconnect();
        SceneManager.LoadScene("Menu");
    }

    public void Cancel()
    {
        RetourAuMenu.SetActive(false);
    }
}
