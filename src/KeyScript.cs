/*
 * When a Player-tagged collider touches the key, it sets that player's key flag, shows sprite sp
 * in the player's key UI image, and destroys the key across the network.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyScript : MonoBehaviour
{
    public Sprite sp;
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            PlayerScript script = other.GetComponent<PlayerScript>();
            script.key = true;
            script.uiclé.GetComponent<Image>().sprite = sp;
            script.uiclé.GetComponent<Image>().color = Color.white;
            script.uiclé.GetComponent<Image>().preserveAspect = true;

            PhotonNetwork.Destroy(this.gameObject);
        }
    }
}
