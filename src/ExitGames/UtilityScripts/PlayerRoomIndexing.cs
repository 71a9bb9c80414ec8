/*
 * Gives each player in the room an index: its 0-based place in the room, in joining order. The
 * instance in the scene is set when it wakes, so that PlayerRoomIndexingExtensions can reach it.
 */
using UnityEngine;

namespace ExitGames.UtilityScripts
{
    public class PlayerRoomIndexing : MonoBehaviour
    {
        public static PlayerRoomIndexing instance;

        public void Awake()
        {
            instance = this;
        }

        // -1 when the player is not in the room.
        public int GetRoomIndex(PhotonPlayer player)
        {
            return System.Array.IndexOf(PhotonNetwork.playerList, player);
        }
    }
}
