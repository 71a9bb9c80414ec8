/*
 * A homing enemy shot. It chases a Player-tagged object, and on contact it takes 20 health through
 * PlayerScript.Life_bar; it is removed on contact or after one second.
 */
using UnityEngine;

public class Projectille : MonoBehaviour
{ 
    public float speed;
    private PhotonView view;
    private Transform player;
    private Vector2 target;
    void Start()
    {
        // FindGameObjectWithTag returns a single object, so each shot follows that one player.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        target = new Vector2(player.position.x, player.position.y);
        view = GetComponent<PhotonView>();
        StartCoroutine("Destroy1sec");
    }

    // Update is called once per frame
    void Update()
    {
        // The target is looked up again if that player object has been destroyed.
        if (player == null) { player = GameObject.FindGameObjectWithTag("Player").transform; }
        // Moves at most speed*deltaTime per frame toward the player's current position, so the
        // shot follows a moving player.
        transform.position = Vector2.MoveTowards(transform.position, player.position, speed * Time.deltaTime);
    }
   

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerScript to_player = other.GetComponent<PlayerScript>();
            to_player.Actual_health -= 20;
            to_player.Life_bar(to_player.Max_health, to_player.Actual_health);
            view.RPC("Destroy",PhotonTargets.All);
        }
    }

    private System.Collections.IEnumerator Destroy1sec()
    {
        yield return new WaitForSeconds(1);
        view.RPC("Destroy",PhotonTargets.All);
    }

    [PunRPC]
    void Destroy()
    {
        if (view.isMine)
        {
            PhotonNetwork.Destroy(view);
        }
        // Every client removes this component, and only the owner destroys the networked object
        // itself.
        Destroy(this);
    }
}
