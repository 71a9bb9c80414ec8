/*
 * Plays the Hub from a solo start: the ready count, the level 1 and level 2 runs, movement and
 * dash, death and respawn, portals, the skin merchant and the escape menu, plus the Level1 and
 * empty scenes. Each test drives the game only through Play's text commands and timed waits, then
 * reads state off named objects. The waits are what let a behaviour finish before it is checked.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HubTests : Play
{
    /// <summary>
    /// Every test here begins in the Hub as the only, offline player.
    /// </summary>
    public HubTests() { Solo(); }

    /// <summary>
    /// Holding UpArrow for 0.9 s from the spawn walks into the ready zone, and one more frame
    /// passes before callers read the count.
    /// </summary>
    static void WalkIntoReadyZone() { Do("press UpArrow", "wait 0.9", "release UpArrow", "wait 0.02"); }

    /// <summary>
    /// Zeroes health on every object with the tag, then waits 1.1 s, the same delay RoomTests
    /// allows for a zeroed zombie to be removed.
    /// </summary>
    static void KillAll(string tag)
    {
        foreach (var z in GameObject.FindGameObjectsWithTag(tag)) z.GetComponent<ZombieScript>().health = 0;
        Do("wait 1.1");
    }

    [Fact]
    public void PlayerAppearsAtSpawnAndReadyCountFollowsTheZoneAndRoom()
    {
        Assert.Equal(new Vector2(-10.78546f, 11.05012f), (Vector2)Find("Player").transform.position);
        Assert.Same(Find("Player").transform, Camera.main.transform.parent);
        // The text reads [ready/players] and follows joins, leaves and stepping out of the zone;
        // once 1 of 1 is ready it becomes the one-minute survive timer.
        Assert.Equal("[0/1]", TextOf("txtReady"));
        Do("player join", "wait 0.02");
        Assert.Equal("[0/2]", TextOf("txtReady"));
        WalkIntoReadyZone();
        Assert.Equal("[1/2]", TextOf("txtReady"));
        Do("player leave", "wait 0.02");
        Assert.Equal("[1/1]", TextOf("txtReady"));
        Do("press DownArrow", "wait 0.3", "release DownArrow", "wait 0.02");
        Assert.Equal("[0/1]", TextOf("txtReady"));
        Do("press UpArrow", "wait 0.3", "release UpArrow", "wait 0.02");
        Assert.Equal("Survive\n1:00", TextOf("txtReady"));
    }

    [Fact]
    public void Level1RunsWavesThenTheBossThenCompletes()
    {
        Player.Actual_health = 1e6f;
        // A joined player whose Player object sits 6 units higher is present during the walk, then
        // leaves and is destroyed before level 1 is checked.
        Do("player join");
        var other = Spawn("Player", 0f, 6f);
        WalkIntoReadyZone();
        Do("player leave");
        PhotonNetwork.Destroy(other);
        Assert.True(Find("Hub_level1_1") != null && Find("Hub_level1_2") == null);
        Assert.Equal(263f, Host.Objects.Single(g => g.name == "Portal").GetComponent<PortalScript>().x);
        Assert.Equal(new Vector2(-28f, 156f), (Vector2)Find("Player").transform.position);
        // Waves grow from 3 to 6 zombies in the first 5 s, as the timer drops from 1:00 to 0:55.
        Assert.Equal(3, Count("WombieQuiCour"));
        Do("wait 5");
        Assert.Equal("Survive\n0:55", TextOf("txtReady"));
        Assert.Equal(6, Count("WombieQuiCour"));
        // log holds what was written to Console.Error, so no error mentioning PunRPC came out.
        Assert.DoesNotContain("[PunRPC]", log.ToString());
        // At 5 + 54.9 = 59.9 s the boss is not out yet; by 60.1 s it has spawned, and the timer
        // stays at 0:0 from then on.
        Do("wait 54.9");
        Assert.Null(Find("poulpe"));
        Do("wait 0.2");
        Assert.NotNull(Find("poulpe"));
        Assert.Equal("Survive\n0:0", TextOf("txtReady"));
        Do("wait 5");
        Assert.Equal("Survive\n0:0", TextOf("txtReady"));
        // Killing the boss and every zombie completes the level and points the newest portal to x
        // -10; squids are gone 1.1 s later.
        Find("poulpe").GetComponent<Boss>().health = 0;
        KillAll("Zombie");
        Assert.Equal("Level 1 complete", TextOf("txtReady"));
        Assert.Equal(-10f, Host.Objects.Last(g => g.name == "Portal").GetComponent<PortalScript>().x);
        Do("wait 1.1");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Squid"));
    }

    [Fact]
    public void ArrowsMoveFlipAndAnimateAndSpaceDashesForMana()
    {
        var body = Find("Player");
        Do("press RightArrow", "wait 1");
        // Walking covers 5 units per second, flips the sprite and sets the animator speed to 1;
        // with UpArrow also held, the next second adds only 4.25 to x.
        Assert.Equal(-10.78546f + 5f, body.transform.position.x, 2);
        Assert.True(body.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1f, body.GetComponent<Animator>().GetFloat("speed"));
        Do("press UpArrow", "wait 1");
        Assert.Equal(-10.78546f + 5f + 4.25f, body.transform.position.x, 2);
        Do("release RightArrow", "release UpArrow", "press LeftArrow", "wait 0.02", "release LeftArrow", "wait 0.02");
        Assert.False(body.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(0f, body.GetComponent<Animator>().GetFloat("speed"));
        float x = body.transform.position.x;
        // Space with RightArrow dashes 1 unit in the first 0.02 s frame and takes mana to 0.803;
        // the next frame is a plain step of 5 × 0.02 = 0.1.
        Do("press Space", "press RightArrow", "wait 0.02");
        Assert.Equal(x + 1f, body.transform.position.x, 2);
        Assert.Equal(0.803f, Find("Mana").GetComponent<Image>().fillAmount, 3);
        Do("wait 0.02");
        Assert.Equal(x + 1.1f, body.transform.position.x, 2);
        Do("release Space", "release RightArrow", "wait 1");
        Assert.Equal(0.956f, Player.fillmana, 3);
        // With mana at 0.1 the same input moves only that plain 0.1 step, so no dash happens.
        Player.fillmana = 0.1f;
        x = body.transform.position.x;
        Do("press Space", "press RightArrow", "wait 0.02");
        Assert.Equal(x + 0.1f, body.transform.position.x, 2);
    }

    [Fact]
    public void DeathShowsTheCountdownThenRespawnsAtFullHealth()
    {
        // The joined player keeps this from being the last death, which restarts the scene
        // instead, as the next test shows.
        Do("player join", "wait 0.02");
        Player.Actual_health = 10;
        // A BossShot spawned on a player with 10 health kills within 0.04 s.
        Spawn("BossShot");
        Do("wait 0.04");
        Assert.Equal(0f, Bar);
        Assert.Equal(1f, Find("Player").GetComponent<Animator>().GetFloat("mort"));
        Assert.True(Find("DeadPanel").GetComponent<Image>().enabled);
        // The countdown reads 10 after 1 s and 2 after 9 s; one more second brings the player back
        // alive with a full bar.
        Do("wait 1");
        Assert.Equal("Respawn in 10", Find("respawntxt").GetComponent<TMPro.TextMeshProUGUI>().text);
        Do("wait 8");
        Assert.Equal("Respawn in 2", Find("respawntxt").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.False(Player.enabled);
        Do("wait 1");
        Assert.True(Player.enabled && Player.is_alive);
        Assert.Equal(1f, Bar);
        Assert.Equal(0f, Find("Player").GetComponent<Animator>().GetFloat("mort"));
        Assert.Equal("Hub", Host.SceneName);
    }

    [Fact]
    public void LastPlayersDeathRestartsTheSceneWithTheDeadSound()
    {
        // Alone in the room, dying plays the death sound; 0.1 s later the Hub is reloaded with a
        // new Player at 100 health and a fresh [0/1] count.
        var first = Find("Player");
        var deadSound = first.GetComponent<AudioSource>();
        Player.Actual_health = 10;
        Spawn("BossShot");
        Do("wait 0.04");
        Assert.True(deadSound.isPlaying);
        Do("wait 0.1");
        Assert.Equal("Hub", Host.SceneName);
        Assert.NotSame(first, Find("Player"));
        Assert.Equal(100f, Player.Actual_health);
        Assert.Equal("[0/1]", TextOf("txtReady"));
        Assert.True(PhotonNetwork.isMessageQueueRunning);
    }

    [Fact]
    public void Level2RoomsBringZombiesChestsBridgeAndThePortalHome()
    {
        // Level 2 rooms are entered by teleporting up the line x = 221, and each room spawns more
        // zombies: 2, 4, 8, then 10.
        Player.Max_health = Player.Actual_health = 1e6f;
        Teleport(221f, 105f);
        Do("wait 0.04");
        Assert.Equal(2, Count("WombieQuiCour"));
        Assert.NotNull(Find("MurPont"));
        KillAll("Zombie");
        Assert.Null(Find("MurPont"));
        Assert.NotNull(Find("Pont"));
        Teleport(221f, 158f);
        Do("wait 0.04");
        Assert.Equal(4, Count("WombieQuiCour"));
        KillAll("Zombie");
        Assert.Equal(1, Count("Chest"));
        Assert.Equal(1f, Find("Chest").GetComponent<Animator>().GetFloat("opened"));
        Teleport(221f, 225f);
        Do("wait 0.04");
        Assert.Equal(8, Count("WombieQuiCour"));
        KillAll("Zombie");
        Teleport(221f, 278f);
        Do("wait 0.04");
        Assert.Equal(10, Count("WombieQuiCour"));
        // Hub_level2_1 appears only once the last room is cleared, along with pieces 2 and 4 but
        // not 3, a home portal near y 288.5 and the level3 flag.
        Assert.Null(Find("Hub_level2_1"));
        KillAll("Zombie");
        var home = Host.Objects.Last(g => g.name == "Portal");
        Assert.Equal(288.5f, home.transform.position.y, 1);
        Assert.True(Find("Hub_level2_1") != null && Find("Hub_level2_2") != null && Find("Hub_level2_4") != null);
        Assert.Null(Find("Hub_level2_3"));
        Assert.True(Find("HubManager").GetComponent<Hub>().level3);
    }

    [Fact]
    public void PortalSendsThePlayerToItsTarget()
    {
        // Standing on the portal, spawned 3 units to the right, for 0.04 s moves the player
        // exactly to its x and y.
        var portal = Spawn("Portal", 3f).GetComponent<PortalScript>();
        portal.x = 40f;
        portal.y = -7f;
        Teleport(portal.transform.position.x, portal.transform.position.y);
        Do("wait 0.04");
        Assert.Equal(new Vector2(40f, -7f), (Vector2)Find("Player").transform.position);
    }

    [Fact]
    public void SkinMerchantSellsSkinsAndAsksBeforeReturningToTheMenu()
    {
        // Near the merchant the E prompt shows; E opens the skin menu, and each button names the
        // animator controller after the lower-cased skin.
        Teleport(-4f, 11f);
        Do("wait 0.04");
        Assert.NotNull(Find("txtE"));
        Do("press E", "wait 0.04", "release E");
        Assert.Null(Find("txtE"));
        foreach (var skin in new[] { "Ghost", "HeliHat", "OneEye", "Ship", "Squid", "TopHat", "Normal" })
        {
            Do("click Button_" + skin);
            Assert.Equal(skin.ToLower(), Find("Player").GetComponent<Animator>().runtimeAnimatorController.name);
        }
        Do("click Button_quit");
        Assert.Null(Find("MenuSkin"));
        Assert.NotNull(Find("txtE"));
        Do("press E", "wait 0.04", "release E");
        Teleport(0f, 0f);
        Do("wait 0.04");
        Assert.Null(Find("MenuSkin"));
        Assert.Null(Find("txtE"));
        // Cancel closes the escape dialog, while Retour_Menu loads the Menu and leaves the room.
        Do("press Escape", "wait 0.02", "release Escape", "click Cancel");
        Assert.Null(Find("RetourAuMenu"));
        Do("press Escape", "wait 0.02", "release Escape", "click Retour_Menu", "wait 0.02");
        Assert.Equal("Menu", Host.SceneName);
        Assert.Null(PhotonNetwork.room);
    }

    [Fact]
    public void Level1SceneShowsThePlayerAndTheTimer()
    {
        // Loaded directly, Level1 starts the player at the origin under a 2:0 timer and announces
        // the boss once 121 s have passed.
        Do("load Level1", "wait 0.04");
        Assert.Equal(Vector2.zero, (Vector2)Find("Player").transform.position);
        Assert.Equal("2:0", TextOf("TimerText"));
        Do("wait 121");
        Assert.Equal("A boss is appeared", TextOf("TimerText"));
    }

    [Fact]
    public void EmptySceneReloadsTheHubAfterFiveSeconds()
    {
        // The empty scene is still loaded at 4.9 s and has switched to the Hub by 5.1 s.
        Do("load empty", "wait 4.9");
        Assert.Equal("empty", Host.SceneName);
        Do("wait 0.2");
        Assert.Equal("Hub", Host.SceneName);
    }
}
