/*
 * Drives the local player's character in a networked Photon game. It handles movement with a dash
 * that costs mana, sprite facing, the mana, health and gold displays, death with a timed respawn,
 * and a scene reload once every player is dead. FixedUpdate does its work only on the client that
 * owns the PhotonView. Besides moving the player, it steps through four pairs of
 * startsalle/endsalle flags: each area spawns WombieQuiCour enemies when the player enters it, and
 * once no object tagged Zombie is left it spawns nothing, a Chest, or a Portal. Other scripts call
 * Life_bar after changing Actual_health, and the [PunRPC] methods let other clients teleport the
 * player, reload scenes and sync hub, key, timer and portal state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class PlayerScript : MonoBehaviour
{
    
    /// <summary>
    /// Movement scale per fixed step; it is multiplied by Time.fixedDeltaTime, the raw axis input
    /// and the dash factor (1 normally, 10 while a dash fires).
    /// </summary>
    public float speed = 0.01f;
    /// <summary>
    /// Starts true, and Flip toggles it; the sprite's flipX is always the opposite of this flag.
    /// </summary>
    private bool lookleft = true;
    public PhotonView view;
    /// <summary>
    /// Dash sets this to 2 and FixedUpdate takes 0.05 off it each step, so the next dash is
    /// possible only after 40 fixed steps.
    /// </summary>
    public float dashCooldown;
    public bool canIDash= true;
    private GameObject life;
    public GameObject mana;
    public float Max_health = 100f;
    public float Actual_health = 100f;
    /// <summary>
    /// Scale applied to both axes when exactly two arrow keys are held: 0.85 on each axis gives a
    /// diagonal length of about 1.2 instead of 1.41.
    /// </summary>
    private float diago = 0.85f;
    /// <summary>
    /// Mana from 0 to 1, copied to the Mana image's fillAmount each step; a dash costs 0.2 of it.
    /// </summary>
    public float fillmana;
    public AudioSource dead_sound;
    /// <summary>
    /// Other players' instances read this in Life_bar to count how many players are dead.
    /// </summary>
    public bool is_alive = true;

    public int gold_amount;
    private GameObject goldtxt;
    private GameObject paneldeadtxt;
    private GameObject respawntxt;



    // key
    public GameObject uiclé;


    // echo dash
    public float echocooldown;
    /// <summary>
    /// Number of arrow keys held during the current fixed step; it is reset to 0 after movement is
    /// applied.
    /// </summary>
    private float boutonpressed;
    public GameObject echo;

    // key
    public bool key = false;
  

// pour les room qui spaw
    bool startsalle2 = false;
    /// <summary>
    /// Public, unlike the other area flags, so other code can read or set it.
    /// </summary>
    public bool endsalle2 = false;

    // salle3
    bool startsalle3 = false;
    bool endsalle3 = false;

    // salle4
    bool startsalle4 = false;
    bool endsalle4 = false;

    // salle5 boss face
    bool startsalle5 = false;
    bool endsalle5 = false;


    /// <summary>
    /// Looks up the UI objects by name. GameObject.Find only sees active objects, so each named UI
    /// object must be active when this player spawns.
    /// </summary>
    void Awake()
    {
        
        respawntxt = GameObject.Find("respawntxt");
        view = GetComponent<PhotonView>();
        gold_amount = 0;
        fillmana = 1f;
        life = GameObject.Find("bar");
        goldtxt = GameObject.Find("Argent");
        uiclé = GameObject.Find("UIClé");
        paneldeadtxt = GameObject.Find("DeadPanel");
        // Every player instance shares the same scene UI, so only the owner's instance writes to
        // it.
        if (view.isMine)
        {
            goldtxt.GetComponent<Text>().text = "0 Gold";
        }
        mana = GameObject.Find("Mana");
    }


    void FixedUpdate()
    {
       
        // Input, movement, cooldowns, area spawning and mana all run only for the locally owned
        // player; remote copies are moved by the network.
        if (view.isMine)
        {   

            var base_animator = GetComponent<Animator>();
            float horiInput = Input.GetAxis("Horizontal");
            float vertInput = Input.GetAxis("Vertical");

            if(dashCooldown >0)
            {
            canIDash = false;
            dashCooldown -=0.05f;
            }
            if(dashCooldown <= 0)
            {
                canIDash = true;
            }
            // Counts down alongside dashCooldown; Dash resets both to 2 at the same time.
            if(echocooldown >0)
            {
            echocooldown -=0.05f;
            }

            // Each held arrow key adds 1, so two held keys (for example Right and Up) select the
            // diagonal branch below.
            if(Input.GetKey(KeyCode.RightArrow))
            {
                boutonpressed = boutonpressed +1;
            }
            if(Input.GetKey(KeyCode.UpArrow))
            {
                boutonpressed = boutonpressed +1;
            }
            if(Input.GetKey(KeyCode.DownArrow))
            {
                boutonpressed = boutonpressed +1;
            }
             if(Input.GetKey(KeyCode.LeftArrow))
            {
                boutonpressed = boutonpressed +1;
            }


            // Dash returns 10 only on the step it fires. That step's translation is ten times
            // longer, and the cooldown blocks the next dash for 40 steps.
            float dash = Dash(canIDash);
            // Example: with Right and Up held and both axes at 1, each axis moves speed*dt*0.85
            // instead of speed*dt.
            if(boutonpressed == 2)
            {
            transform.Translate(Vector2.right * diago * speed * Time.fixedDeltaTime * horiInput * dash);

            transform.Translate(Vector2.up * diago * speed * Time.fixedDeltaTime * vertInput* dash);
            }
            else
            {
            transform.Translate(Vector2.right * speed * Time.fixedDeltaTime * horiInput* dash);

            transform.Translate(Vector2.up * speed * Time.fixedDeltaTime * vertInput* dash);
            }

            boutonpressed = 0;

            
            // The animator's speed parameter is the sum of the absolute axis values, so a diagonal
            // gives up to 2.
            float Movespeed = Mathf.Abs(horiInput) + Mathf.Abs(vertInput);
            base_animator.SetFloat("speed", Movespeed);
            

            // Flips only when the input direction is opposite to the current facing; zero input
            // keeps the current facing.
            if (horiInput < 0 && lookleft == false)
            {
                Flip();
            }
            else if (horiInput > 0 && lookleft == true)
            {
                Flip();
            }
            // Each area is started once, when the player's position is inside its rectangle. The
            // start check runs again every step until it succeeds.
            if(startsalle2 == false)
            {
                startsalle2 = StartSalleLevel2(2,199.03f,243.14f,73.03f,136.99f);
            }
            // Runs in the same step the area starts, but the zombies were just instantiated, so
            // the Zombie check fails until all of them are gone.
            if(startsalle2 == true && endsalle2 == false)
            {
                endsalle2 = EndSalleLevel2Special(199.03f,243.14f,73.03f,136.99f);
            }

            if(startsalle3 == false)
            {
                startsalle3 = StartSalleLevel2(4,178.98f,263f,145.03f,170.82f);
            }
            if(startsalle3 == true && endsalle3 == false)
            {
                endsalle3 = EndSalleLevel2(178.98f,263f,145.03f,170.82f);
            }

            if(startsalle4 == false)
            {
                startsalle4 = StartSalleLevel2(8,171.7f,271f,213.30f,237f);
            }
            if(startsalle4 == true && endsalle4 == false)
            {
                endsalle4 = EndSalleLevel2(171.7f,271f,213.30f,237f);
            }

            // The last area spawns 10 zombies and, once they are cleared, ends through EndLevel2,
            // which opens the portal.
            if(startsalle5 == false)
            {
                startsalle5 = StartSalleLevel2(10,188.96f,253.26f,259.03f,298.04f);
            }
            if(startsalle5 == true && endsalle5 == false)
            {
                endsalle5 = EndLevel2(188.96f,253.26f,259.03f,298.04f);
            }


            // regen mana
            if(fillmana < 1)
            {
                // Regains 0.003 per fixed step, so refilling the 0.2 cost of one dash takes about
                // 67 steps.
                fillmana+= 0.003f;
            }
            
            
            mana.GetComponent<Image>().fillAmount = fillmana;
        }
    }

    void Flip()
    {
        lookleft = !lookleft;
        GetComponent<SpriteRenderer>().flipX = !lookleft;
    }

    private void OnPhotonPlayerConnected()
    {
        
    }

    /// <summary>
    /// Fires only when Space is held, the cooldown has expired and more than 0.2 mana is left; at
    /// exactly 0.2 the dash is refused.
    /// </summary>
    private float Dash(bool candash)
    {
        if (Input.GetKey(KeyCode.Space) & candash == true && fillmana > 0.2f)
        {
            dashCooldown = 2;
            echocooldown = 2;
            fillmana -=0.2f;
            return 10;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Called by damage sources after they lower Actual_health. Only the owning client updates the
    /// bar, starts the respawn or checks whether everyone is dead.
    /// </summary>
    public void Life_bar(float max_h, float health)
    {
        if (view.isMine)
        {
            if (health <= 0)
            {
                // The is_alive guard makes sure a second hit at or below zero health does not
                // start a second Respawn coroutine.
                if (is_alive == true)
                {
                    StartCoroutine("Respawn");
                    GetComponent<Animator>().SetFloat("mort", 1);
                }
                is_alive = false;
                life.GetComponent<Image>().fillAmount = 0;
                // Counts every Player-tagged object whose is_alive is false, this one included,
                // because it was just set above.
                GameObject[] player_array = GameObject.FindGameObjectsWithTag("Player");
                int nb_dead = 0;
                foreach (GameObject player in player_array)
                {
                    if(player.GetComponent<PlayerScript>().is_alive == false) { nb_dead+= 1; }
                }
                // if everybody is dead: resartGame
                if(nb_dead == PhotonNetwork.room.PlayerCount)
                {
                    // Runs only when the dead count equals the room's player count, that is, when
                    // every player in the room is dead.
                    RestartGame();
                }
            }
            else
            {
                // Example: with 60 health out of 100 the bar's fillAmount is 0.6.
                float Percent_health = health / max_h;
                life.GetComponent<Image>().fillAmount = Percent_health;
            }
        }

        
    }
    [PunRPC]
    void OnStartLevel1()
    {
        // Places this player at a fixed start position for level 1.
        transform.position = new Vector3(-28f, 156f, 0);


    }
    /// <summary>
    /// PortalScript sends this to all clients for every player, so each copy of each player moves
    /// to the same point.
    /// </summary>
    [PunRPC]
    void TP(Vector3 tp)
    {
        transform.position = tp;
    }

    // RestartGame
    public void RestartGame()
    {
        // Only the master client triggers the reload; the other clients reload through the
        // LoadMyScene RPC.
        if (PhotonNetwork.isMasterClient)
        {
            StartCoroutine(ReloadSceneCor());
            dead_sound.Play();
        }
    }



    IEnumerator ReloadSceneCor()
    {
        // The other clients receive the current scene's name and reload it themselves.
        view.RPC("LoadMyScene", PhotonTargets.Others, SceneManager.GetActiveScene().name);
        // The one-frame wait puts the RPC call a frame ahead of pausing the message queue on the
        // next line.
        yield return null;

        // Pausing the message queue keeps incoming network messages from being dispatched while
        // the scenes change.
        PhotonNetwork.isMessageQueueRunning = false;
        PhotonNetwork.LoadLevel("empty");
        // The active scene is still the original one here, because a scene load finishes on a
        // later frame, so this reloads the same scene after "empty".
        PhotonNetwork.LoadLevel(SceneManager.GetActiveScene().name);

    }

    [PunRPC]
    public void LoadMyScene(string sceneName)
    {
        // Clears networked objects before loading "empty" and then the requested scene.
        PhotonNetwork.DestroyAll();
        Debug.Log("REcieved RPC " + sceneName);
        PhotonNetwork.LoadLevel("empty");
        PhotonNetwork.LoadLevel(sceneName);
    }


    public void UpdateGold()
    {
        if (view.isMine)
        {
            // Example: a gold_amount of 15 shows "15 Gold".
            goldtxt.GetComponent<Text>().text = gold_amount.ToString() + " Gold";
        }
    }


    /// <summary>
    /// Returns true only when the position is strictly inside the rectangle. Example: x1 = 199.03
    /// and x2 = 243.14 exclude a player standing exactly on 199.03.
    /// </summary>
    public bool StartSalleLevel2(int zombies,float x1, float x2,float y1, float y2)
    {
        if (transform.position.x > x1 && transform.position.x < x2 && transform.position.y > y1 && transform.position.y < y2)
        {
            for (int z = 0; z < zombies; z++)
            {
                // All zombies are spawned on top of each other at the rectangle's centre, through
                // the network so every client sees them.
                PhotonNetwork.Instantiate("WombieQuiCour", new Vector3((x1+x2)/2, (y1+y2)/2, 0f), Quaternion.identity,0);
            }
           
            return true;
        }
        return false;
    }

    public bool EndSalleLevel2(float x1, float x2,float y1, float y2)
    {

        // Any object tagged Zombie anywhere in the scene keeps the area open, not only the zombies
        // spawned for it.
        GameObject[] zombie_array = GameObject.FindGameObjectsWithTag("Zombie");
        if (zombie_array.Length == 0)
        {
            
            // The Chest appears at the centre of the cleared area.
            PhotonNetwork.Instantiate("Chest", new Vector3((x1+x2)/2, (y1+y2)/2, 0f), Quaternion.identity,0);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same clear check as EndSalleLevel2, but it spawns no reward.
    /// </summary>
    public bool EndSalleLevel2Special(float x1, float x2,float y1, float y2)
    {

        GameObject[] zombie_array = GameObject.FindGameObjectsWithTag("Zombie");
        if (zombie_array.Length == 0)
        {
            return true;
        }
        return false;
    }

    public bool EndLevel2(float x1, float x2, float y1, float y2)
    {

        GameObject[] zombie_array = GameObject.FindGameObjectsWithTag("Zombie");
        if (zombie_array.Length == 0)
        {
           // The portal appears 10 units above the centre of the area.
           GameObject instantiatedPortal = PhotonNetwork.Instantiate("Portal", new Vector3((x1 + x2) / 2, (y1 + y2) / 2 + 10, 0f), Quaternion.identity, 0);
           // The destination is set only on this client's instance. PortalScript acts only when
           // its PhotonView is owned locally, which makes these the values that are used.
           instantiatedPortal.GetComponent<PortalScript>().x = -10.78546f;
           instantiatedPortal.GetComponent<PortalScript>().y = 11.05012f;
           // Tells the hub manager that this stage is completed.
           GameObject.Find("HubManager").GetComponent<Hub>().Level2_3_completed();
            return true;
        }
        return false;
    }


    IEnumerator Respawn()
    {
        // Disabling the component stops FixedUpdate, so the dead player cannot move. The coroutine
        // keeps running because coroutines continue on a disabled behaviour.
        this.enabled = false;
        paneldeadtxt.GetComponent<Image>().enabled = true;
        // Ten one-second waits separate death from revival, with the text counting down from 10 to
        // 1.
        yield return new WaitForSeconds(1f);
        respawntxt.GetComponent<TextMeshProUGUI>().text = "Respawn in 10";
        yield return new WaitForSeconds(1f);
        respawntxt.GetComponent<TextMeshProUGUI>().text = "Respawn in 9";
        yield return new WaitForSeconds(1f);
        respawntxt.GetComponent<TextMeshProUGUI>().text = "Respawn in 8";
        yield return new WaitForSeconds(1f);
        respawntxt.GetComponent<TextMeshProUGUI>().text = "Respawn in 7";
        yield return new WaitForSeconds(1f);
        respawntxt.GetComponent<TextMeshProUGUI>().text = "Respawn in 6";
        yield return new WaitForSeconds(1f);
        respawntxt.GetComponent<TextMeshProUGUI>().text = "Respawn in 5";
        yield return new WaitForSeconds(1f);
        respawntxt.GetComponent<TextMeshProUGUI>().text = "Respawn in 4";
        yield return new WaitForSeconds(1f);
        respawntxt.GetComponent<TextMeshProUGUI>().text = "Respawn in 3";
        yield return new WaitForSeconds(1f);
        respawntxt.GetComponent<TextMeshProUGUI>().text = "Respawn in 2";
        yield return new WaitForSeconds(1f);
        respawntxt.GetComponent<TextMeshProUGUI>().text = "Respawn in 1";

        paneldeadtxt.GetComponent<Image>().enabled = false;
        this.enabled = true;
        is_alive = true;
        // Health goes back to full, and because it is above zero Life_bar takes its bar branch and
        // sets fillAmount to 1.
        Actual_health = Max_health;
        Life_bar(Max_health, Actual_health);
        respawntxt.GetComponent<TextMeshProUGUI>().text = "";
        GetComponent<Animator>().SetFloat("mort", 0);
    }


    
    [PunRPC]
    public void synchrohub()
    {
        // Forwards to the Hub component on the HubManager object.
        GameObject hub_manager = GameObject.Find("HubManager");
        hub_manager.GetComponent<Hub>().SynchroLvl1();
    }
    

    [PunRPC]
    public void synchroKey()
    {
        key = false;
        // Color.clear makes the key icon fully transparent.
        uiclé.GetComponent<Image>().color = Color.clear;
    }

    [PunRPC]
    public void UpdateTime(float currentTime)
    {
        GameObject hub_manager = GameObject.Find("HubManager");
    hub_manager.GetComponent<Hub>().currentTime = currentTime;
    // Example: a currentTime of 125.7 becomes 125, giving minutes "2" and seconds "5", shown as
    // "2:5" with no zero padding.
    string minutes = ((int)hub_manager.GetComponent<Hub>().currentTime / 60).ToString();
    string seconds = ((int) hub_manager.GetComponent<Hub>().currentTime % 60 ).ToString();

    hub_manager.GetComponent<Hub>().txtReady.text = "Survive\n" + minutes + ":" + seconds;
    }

    /// <summary>
    /// z defaults to 0, so callers can pass only x and y.
    /// </summary>
    [PunRPC]
    public void UpdatePortal(PortalScript portal,float x,float y,float z = 0f)
    {
        portal.x = x;
        portal.y = y;
        portal.z = z;
    }

}
