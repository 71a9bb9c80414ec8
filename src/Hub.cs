/*
 * Runs the multiplayer hub. It spawns the local networked player, counts players standing in this
 * object's trigger, and lets the master client launch level 1 once every room member is inside.
 * StartLevel1 opens a portal, sends start RPCs to each player and runs Timer, a 60-second survival
 * countdown that spawns waves and then the boss. FixedUpdate watches for the bridge opening and,
 * after the boss spawns, for all bosses and zombies to be gone so it can close the level with a
 * portal. The InHub flag decides whether txtReady still shows the ready counter; after the level
 * starts it shows the timer and completion text instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Hub : MonoBehaviour
{
    public GameObject PlayerPrefab;

    public Text txtReady;

    /// <summary>
    /// Number of Player-tagged colliders currently inside the trigger. It goes up on enter and down
    /// on exit, and is compared with the room's player count to decide when to start.
    /// </summary>
    int playersReady;
  
    /// <summary>
    /// Progress flags set by Level1_completed and Level2_3_completed.
    /// </summary>
    public bool level1 = false;
    public bool level2 = false;
    public bool level3 = false;
    /// <summary>
    /// Hub scenery that SynchroLvl1 and Level2_3_completed switch on or off.
    /// </summary>
    public GameObject Hub_level1_1;
    public GameObject Hub_level1_2;
    public GameObject Hub_level1_3;

    public GameObject Hub_level2_1;
    public GameObject Hub_level2_2;
    public GameObject Hub_level2_3;
    public GameObject Hub_level2_4;
    /// <summary>
    /// FixedUpdate hides MurPont and shows Pont once any player reports endsalle2.
    /// </summary>
    public GameObject MurPont;
    public GameObject Pont;

    /// <summary>
    /// Seconds left in the survival phase. Timer starts it at 60 and lowers it by 5 after each
    /// wait, and TimeAffi formats it for display.
    /// </summary>
    public float currentTime;

    public Text timerText;
    /// <summary>
    /// Set only by Timer when the boss prefab is spawned. Until then FixedUpdate skips the
    /// level-end check, so only the client that ran Timer can end the level.
    /// </summary>
    private bool hasSpawned;

    /// <summary>
    /// True until StartLevel1 runs. While true, the ready counter is redrawn on joins, leaves and
    /// trigger changes.
    /// </summary>
    private bool InHub = true;

    /// <summary>
    /// Cleared after the level-end portal is created, so FixedUpdate spawns that portal once rather
    /// than on every physics step.
    /// </summary>
    private bool port = true;

    private void Awake()
    {
        
    }
    
    void Start()
    {
        // With this set, scene loads started by the master client are followed by the other
        // clients in the room.
        PhotonNetwork.automaticallySyncScene = true;
 
        // Each client spawns its own player over the network at the hub start point. PlayerScript
        // and the child camera are enabled here on the copy this client created.
        GameObject p = PhotonNetwork.Instantiate(this.PlayerPrefab.name, new Vector3(-10.78546f, 11.05012f, 0f), Quaternion.identity, 0);
        p.GetComponent<PlayerScript>().enabled = true;
        p.GetComponentInChildren<Camera>().enabled = true;

        if (InHub == true)
        {
            // Shows the ready count as "[ready/total]", for example "[0/3]" when three players are
            // in the room and nobody is in the trigger yet.
            txtReady.text = "[" + playersReady + "/" + PhotonNetwork.room.PlayerCount + "]";
        }


    }
    /// <summary>
    /// Runs on every physics step on every client that has this object.
    /// </summary>
    private void FixedUpdate()
    {
        // A single player with endsalle2 set is enough to swap the wall for the bridge.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject p in players)
        {
            if (p.GetComponent<PlayerScript>().endsalle2)
            {
                MurPont.SetActive(false);
                Pont.SetActive(true);
            }
        }
        if(hasSpawned)
        {
            GameObject[] Boss = GameObject.FindGameObjectsWithTag("BossLv1");
            GameObject[] Zombie = GameObject.FindGameObjectsWithTag("Zombie");
            // The level ends when no BossLv1 or Zombie objects remain. Any Squid objects still
            // present then have their health set to 0.
            if (Boss.Length == 0 && Zombie.Length == 0 && port)
            {
                GameObject[] Calamars = GameObject.FindGameObjectsWithTag("Squid");
                foreach (GameObject p in Calamars)
                {
                    p.GetComponent<SquidIA>().health = 0;
                }
                txtReady.text = "Level 1 complete";
                Debug.Log("sdadasdasd");
                port = false;
                // Closing portal, configured with x = -10 and y = 15 on its PortalScript.
                GameObject Portal = PhotonNetwork.Instantiate("Portal", new Vector3(-27f, 181f, 0f), Quaternion.identity, 0);
                Portal.GetComponent<PortalScript>().x = -10f;
                Portal.GetComponent<PortalScript>().y = 15f;
            }
        }
        

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Only Player-tagged colliders change the count, but any collider entering still refreshes
        // the text.
        if (collider.tag == "Player") { playersReady = playersReady + 1; }
        if (InHub == true)
        {
            txtReady.text = "[" + playersReady + "/" + PhotonNetwork.room.PlayerCount + "]";
            // The start needs every room member inside at the same time, and only the master
            // client acts on it. For example, with 3 players the third arrival makes playersReady
            // 3 and the master calls StartLevel1.
            if (playersReady == PhotonNetwork.room.PlayerCount && PhotonNetwork.isMasterClient)
            {
                StartLevel1();
            }
        }


    }
    void OnTriggerExit2D(Collider2D collider)
    {
        // Leaving lowers the count, so a player who steps out before the last one arrives delays
        // the start.
        if (collider.tag == "Player") { playersReady = playersReady - 1; }
        if (InHub == true)
        {
            txtReady.text = "[" + playersReady + "/" + PhotonNetwork.room.PlayerCount + "]";
        }
    }

    void OnPhotonPlayerDisconnected()
    {
        if (InHub == true)
        {
            txtReady.text = "[" + playersReady + "/" + PhotonNetwork.room.PlayerCount + "]";
        }
    }
    void OnPhotonPlayerConnected(PhotonPlayer Player) //si un joueur ce connecte on nous envoi k nom de joueur connecter
    {
        if (InHub == true)
        {
            txtReady.text = "[" + playersReady + "/" + PhotonNetwork.room.PlayerCount + "]";
        }
    }

    /// <summary>
    /// Redraws the counter after a player leaves so the total shows the new room size. playersReady
    /// is not changed here.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (InHub == true)
        {
            txtReady.text = "[" + playersReady + "/" + PhotonNetwork.room.PlayerCount + "]";
        }
    }

    public void StartLevel1()
    {
        // Level1_completed runs first, so the portal and the synchrohub RPCs go out before InHub
        // is cleared and OnStartLevel1 is sent.
        Level1_completed();
        InHub = false;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject p in players)
        {
            PhotonView view = p.GetComponent<PhotonView>();
            // Sent with PhotonTargets.All on each player's view, so with N players every client
            // receives N OnStartLevel1 calls.
            view.RPC("OnStartLevel1", PhotonTargets.All);

        }
        // Timer runs only on this client. The others get the remaining time through the UpdateTime
        // RPCs it sends.
        StartCoroutine("Timer");

    }
    /// <summary>
    /// Unrolled survival sequence: 13 waves of three WombieQuiCour spawns at (-14, 183), separated
    /// by 12 five-second waits, for 39 spawns over 60 seconds. After each wait, currentTime drops
    /// by 5, is sent to the other clients and is shown here. After the last wave currentTime is 60
    /// − 12×5 = 0, so the poulpe spawns and hasSpawned turns on FixedUpdate's end check.
    /// </summary>
    IEnumerator Timer()
    {
        currentTime = 60f;
        txtReady.text = "Survive\n1:00";
        // The player list is captured once. Players destroyed later compare equal to null in
        // Unity, which is why each send checks p != null.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject p in players)
        {
            // Sent to Others only, because this client sets its own text directly.
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime",PhotonTargets.Others, currentTime );
        }
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        // The cast applies to currentTime before the division and modulo, giving a whole
        // minute:second split. For example, 55 gives "0:55", and 5 gives "0:5" because seconds are
        // not zero-padded.
        int minutes = (int)currentTime / 60;
        string m = minutes.ToString();
        int Seconds = (int)currentTime % 60;
        string s = Seconds.ToString();
        txtReady.text = "Survive\n"+m+":"+s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        minutes = (int)currentTime / 60;
        m = minutes.ToString();
        Seconds = (int)currentTime % 60;
        s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        minutes = (int)currentTime / 60;
        m = minutes.ToString();
        Seconds = (int)currentTime % 60;
        s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        minutes = (int)currentTime / 60;
        m = minutes.ToString();
        Seconds = (int)currentTime % 60;
        s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        minutes = (int)currentTime / 60;
        m = minutes.ToString();
        Seconds = (int)currentTime % 60;
        s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        minutes = (int)currentTime / 60;
        m = minutes.ToString();
        Seconds = (int)currentTime % 60;
        s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        minutes = (int)currentTime / 60;
        m = minutes.ToString();
        Seconds = (int)currentTime % 60;
        s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        minutes = (int)currentTime / 60;
        m = minutes.ToString();
        Seconds = (int)currentTime % 60;
        s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        minutes = (int)currentTime / 60;
        m = minutes.ToString();
        Seconds = (int)currentTime % 60;
        s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        minutes = (int)currentTime / 60;
        m = minutes.ToString();
        Seconds = (int)currentTime % 60;
        s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        minutes = (int)currentTime / 60;
        m = minutes.ToString();
        Seconds = (int)currentTime % 60;
        s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        yield return new WaitForSeconds(5);
        currentTime = currentTime - 5f;
        foreach (GameObject p in players)
        {
            if (p != null) p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
        }
        minutes = (int)currentTime / 60;
        m = minutes.ToString();
        Seconds = (int)currentTime % 60;
        s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;

        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(-14f, 183f, 0f), Quaternion.identity, 0);

        // Reached with currentTime at 0 after twelve 5-second decrements, so this branch runs at
        // the end of every full sequence.
        if (currentTime <= 0f)
        {
            PhotonNetwork.Instantiate("poulpe", new Vector3(-27f, 195f, 0f), Quaternion.identity, 0);
            hasSpawned = true;
        }


    }
    public void Level1_completed()
    {
        level1 = true;
        // Portal placed below the hub. It is given x = 263 and y = 91 only after the RPC loop.
        GameObject Portal = PhotonNetwork.Instantiate("Portal", new Vector3(-25.37521f, -45f, 0f), Quaternion.identity, 0);
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject p in players)
        {
            PlayerScript script = p.GetComponent<PlayerScript>();
            // Each player's view broadcasts synchrohub to all clients, so every client gets one
            // call per player.
            script.view.RPC("synchrohub", PhotonTargets.All);
        }
        Portal.GetComponent<PortalScript>().x = 263f;
        Portal.GetComponent<PortalScript>().y = 91f;
    }
    /// <summary>
    /// Level-1 hub layout: pieces 1 and 3 shown, piece 2 hidden.
    /// </summary>
    public void SynchroLvl1()
    {
        Hub_level1_1.SetActive(true);
        Hub_level1_2.SetActive(false);
        Hub_level1_3.SetActive(true);
    }
    /// <summary>
    /// Marks levels 2 and 3 done together. It shows hub pieces 1, 2 and 4 and hides piece 3.
    /// </summary>
    public void Level2_3_completed()
    {
        level2 = true;
        level3 = true;
        Hub_level2_1.SetActive(true);
        Hub_level2_2.SetActive(true);
        Hub_level2_3.SetActive(false);
        Hub_level2_4.SetActive(true);
    }
    
    /// <summary>
    /// Uses the same minute:second formatting as Timer, for example currentTime 30 gives
    /// "Survive\n0:30".
    /// </summary>
    public void TimeAffi()
    {
        int minutes = (int)currentTime / 60;
        string m = minutes.ToString();
        int Seconds = (int)currentTime % 60;
        string s = Seconds.ToString();
        txtReady.text = "Survive\n" + m + ":" + s;
        
    }
}
