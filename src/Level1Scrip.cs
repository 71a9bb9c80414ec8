/*
 * Spawns this client's networked player at the origin and enables its PlayerScript. If the prefab
 * asset has no PhotonView, it destroys that prefab reference.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Level1Scrip : MonoBehaviour
{


    public GameObject PlayerPrefab;
    void Start()
    {
        PhotonNetwork.automaticallySyncScene = true;

        PlayerScript player = PhotonNetwork.Instantiate(this.PlayerPrefab.name, Vector2.zero, Quaternion.identity, 0).GetComponent<PlayerScript>();
        player.enabled = true;

        PhotonView view = PlayerPrefab.GetPhotonView();
        if(view == null)
        {
            Destroy(PlayerPrefab);
        }
    }

    void Update()
    {
    }
}
