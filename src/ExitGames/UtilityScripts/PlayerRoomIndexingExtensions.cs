/*
 * Adds a player extension that returns the room index from the scene's PlayerRoomIndexing
 * instance, logging an error and returning -1 when none exists.
 */
using UnityEngine;

namespace ExitGames.UtilityScripts
{
    public static class PlayerRoomIndexingExtensions
    {
        public static int GetRoomIndex(this PhotonPlayer player)
        {
            if (PlayerRoomIndexing.instance == null)
            {
                Debug.LogError("Missing PlayerRoomIndexing Component in Scene");
                return -1;
            }
            return PlayerRoomIndexing.instance.GetRoomIndex(player);
        }
    }
}
