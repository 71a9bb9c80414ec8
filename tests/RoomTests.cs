// In another player's room this client is not the master: what the master, or an object's owner,
// does for everyone is not done again here.
using StandIn;
using UnityEngine;
using Xunit;

public class RoomTests : Play
{
    public RoomTests()
    {
        // Joins the listed room Open, which already holds one player, so this client reaches the
        // Hub as its second, non-master player.
        Do("load Menu-Multiplayer", "room Open 1 4", "wait 0.1", "type roomname Open", "click Valider", "wait 0.1");
    }

    // An object as the master made it: its view is not this client's.
    static GameObject Masters(string prefab, float dx, float dy = 0f)
    {
        Vector3 at = Find("Player").transform.position;
        // Clones the prefab straight from Host.Prefabs, skipping the PhotonNetwork.Instantiate
        // call that Spawn uses.
        return Object.Instantiate(Host.Prefabs[prefab], new Vector3(at.x + dx, at.y + dy, 0f), Quaternion.identity);
    }

    [Fact]
    public void OnlyTheMasterStartsLevel1AndOnlyAPortalsOwnerTeleports()
    {
        Do("press UpArrow", "wait 0.9", "release UpArrow");
        Spawn("Player", 0f, 1f);
        Do("wait 0.02");
        // Both players ready gives [2/2], yet no zombies come and the Hub piece stays; a portal
        // the master made leaves the player standing on it.
        Assert.Equal("[2/2]", TextOf("txtReady"));
        Assert.Equal(0, Count("WombieQuiCour"));
        Assert.NotNull(Find("Hub_level1_2"));
        var portal = Masters("Portal", 0f, -6f);
        Teleport(portal.transform.position.x, portal.transform.position.y);
        Do("wait 0.04");
        Assert.Equal((Vector2)portal.transform.position, (Vector2)Find("Player").transform.position);
    }

    [Fact]
    public void OnlyTheMasterDropsLootFromZombiesAndChests()
    {
        // A zombie killed here is removed after 1.1 s and a touched chest opens, but neither drops
        // anything.
        Spawn("WombieQuiCour", 5f).GetComponent<ZombieScript>().health = 0;
        Do("wait 1.1");
        Assert.Equal(0, Count("WombieQuiCour"));
        Assert.Equal(0, Count("Coin") + Count("HealingPotion"));
        var chest = Spawn("Chest", 5f);
        Teleport(chest.transform.position.x, chest.transform.position.y);
        Do("wait 0.6");
        Assert.Equal(1f, chest.GetComponent<Animator>().GetFloat("opened"));
        Assert.Equal(0, Count("Key") + Count("Coin") + Count("HealingPotion"));
    }

    [Fact]
    public void TheMastersBossAndSquidsAttackOnlyFromTheMaster()
    {
        // Neither the master's boss nor its squid fires within 2.1 s, and setting the boss's
        // health to 1000 spawns no tentacles.
        var boss = Masters("poulpe", 0f, 40f).GetComponent<Boss>();
        Masters("Squid", 10f);
        Do("wait 2.1");
        Assert.Equal(0, Count("BossShot") + Count("Projectille"));
        boss.health = 1000;
        Do("wait 0.04");
        Assert.Equal(0, Count("Tentacle"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Squid"));
    }
}
