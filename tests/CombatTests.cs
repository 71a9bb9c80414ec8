/*
 * Tests the game's combat scripts by steering simulated play: Do runs timed commands such as
 * waits, pointer moves and button presses, Spawn and Teleport place objects, and each test then
 * asserts on object counts, health, mana and on-screen text. xUnit builds a fresh instance for
 * each test, so every test starts from what Solo sets up in the constructor. Most waits come in
 * pairs that straddle an event, one just short of it and one just past it, so each pair pins a
 * duration between two bounds. Bar is checked alongside Actual_health on a scale of 100, so health
 * 80 goes with a bar of 0.8.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : Play
{
    public CombatTests() { Solo(); }

    static WeaponScript Weapon { get { return Find("Weapon").GetComponent<WeaponScript>(); } }

    [Fact]
    public void WeaponAimsAtThePointerAndFiresShotsAndSpells()
    {
        Teleport(100f, 50f);
        // The pointer is 540 px right of the 960 px screen centre, which is 5 world units at 108
        // px a unit, so the weapon points along +x and is not flipped.
        Do("mouse 1500 540", "wait 0.02");
        Assert.False(Find("Weapon").GetComponent<SpriteRenderer>().flipY);
        // Assert.InRange is inclusive and eulerAngles wraps into [0, 360), so the aim must come
        // out a little below zero, reading as 359.x; an angle of exactly 0 would read 0 and fail.
        Assert.InRange(Find("Weapon").transform.rotation.eulerAngles.z, 357f, 360f);
        // 460 px above the centre is about 4.26 units straight up, so the aim should read near 90
        // degrees.
        Do("mouse 960 1000", "wait 0.02");
        Assert.InRange(Find("Weapon").transform.rotation.eulerAngles.z, 88f, 92f);
        // 560 px left of the centre aims to the left, and the weapon sprite is expected to flip on
        // Y; the shot fired next carries that flip too.
        Do("mouse 400 540", "wait 0.02");
        Assert.True(Find("Weapon").GetComponent<SpriteRenderer>().flipY);
        Do("press Mouse0", "wait 0.02");
        Assert.Equal(1, Count("Shot"));
        Assert.True(Find("Shot").GetComponent<SpriteRenderer>().flipY);
        var sound = Find("Weapon").GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        Assert.Contains(sound.clip.name, new[] { "shot1", "shot2", "shot3" });
        // With the button held, there is no second shot after 0.18 s more, but there is one by 0.2
        // s, so the gap between shots lies in that window.
        Do("wait 0.18");
        Assert.Equal(1, Count("Shot"));
        Do("wait 0.02", "release Mouse0");
        Assert.Equal(2, Count("Shot"));
        // The 0.2 s wait lets the shared cooldown run out before the right button casts; a single
        // cast yields eight Spell objects.
        Do("wait 0.2", "press Mouse1", "wait 0.02", "release Mouse1");
        Assert.Equal(8, Count("Spell"));
        Assert.Equal("spell", sound.clip.name);
        // Precision 3 rounds both values to three decimals before comparing, which absorbs float
        // error in the mana arithmetic.
        Assert.Equal(0.4f, Player.fillmana, 3);
    }

    [Fact]
    public void SpellNeedsManaAndSharesTheShotsCooldown()
    {
        // 0.5 mana is too little for a spell, so nothing is cast during 0.1 s with the button
        // held.
        Player.fillmana = 0.5f;
        Do("press Mouse1", "wait 0.1");
        Assert.Equal(0, Count("Spell"));
        // Mouse1 is still held, so the spell goes off as soon as mana allows, and the shot pressed
        // in the same step is held back because both use one cooldown.
        Player.fillmana = 1f;
        Do("press Mouse0", "wait 0.02");
        Assert.Equal(8, Count("Spell"));
        Assert.Equal(0, Count("Shot"));
    }

    [Fact]
    public void ShotsHurtEnemiesBurstAndVanish()
    {
        var zombie = Spawn("WombieQuiCour", 3f).GetComponent<ZombieScript>();
        var squid = Spawn("Squid", 0f, 3f).GetComponent<SquidIA>();
        var boss = Spawn("poulpe", -10f).GetComponent<Boss>();
        // Each projectile is made at its target's position, so it hits within the 0.04 s wait
        // without having to travel.
        PhotonNetwork.Instantiate("Shot", zombie.transform.position, Quaternion.identity, 0);
        PhotonNetwork.Instantiate("Shot", squid.transform.position, Quaternion.identity, 0);
        PhotonNetwork.Instantiate("Spell", boss.transform.position, Quaternion.identity, 0);
        Do("wait 0.04");
        Assert.Equal(20, zombie.health);
        Assert.Equal(20, squid.health);
        Assert.Equal(1980, boss.health);
        Assert.Equal(0, Count("Shot"));
        Assert.Equal(1, Count("Spell"));
        // Only the two shots burst into particles; the spell is still present after its hit.
        Assert.Equal(2, Count("Particle"));
        // Particles still exist at 1.94 s and are gone by 2.06 s, so they last about 2 s.
        Do("wait 1.9");
        Assert.Equal(2, Count("Particle"));
        Do("wait 0.12");
        Assert.Equal(0, Count("Particle"));
    }

    [Fact]
    public void EnemyShotsHurtPlayersAndShotsGoPastTheirRange()
    {
        Spawn("BossShot");
        Do("wait 0.04");
        // The boss shot costs 10 health, which leaves the bar at 0.9, and it is removed on the
        // hit.
        Assert.Equal(0.9f, Bar, 3);
        Assert.Equal(0, Count("BossShot"));
        Spawn("Shot", 0f, 2f);
        // The player's shot still exists at 0.96 s and is gone by 1.02 s, so it expires after
        // about a second of flight.
        Do("wait 0.96");
        Assert.Equal(1, Count("Shot"));
        Do("wait 0.06");
        Assert.Equal(0, Count("Shot"));
    }

    [Fact]
    public void EchoAppearsEveryTwoSecondsAndVanishes()
    {
        // There is no echo at 0.6 s, one by 2.02 s and none by 2.52 s, so it appears near the
        // two-second mark and lasts at most about half a second.
        Do("wait 0.6");
        Assert.Equal(0, Count("Echo"));
        Do("wait 1.42");
        Assert.Equal(1, Count("Echo"));
        Do("wait 0.5");
        Assert.Equal(0, Count("Echo"));
    }

    [Fact]
    public void ZombiesChaseHurtDieAndDrop()
    {
        var zombie = Spawn("WombieQuiCour", 5f).GetComponent<ZombieScript>();
        Do("wait 1");
        // Precision 1 rounds both sides to one decimal, so the distance must round to 3.0; 2.96
        // passes, 3.06 fails.
        Assert.Equal(3f, Vector2.Distance(zombie.transform.position, Find("Player").transform.position), 1);
        Do("wait 1.5");
        // After 2.5 s the zombie has cost the player 20 health.
        Assert.Equal(80f, Player.Actual_health);
        Assert.Equal(0.8f, Bar, 3);
        // The player is moved far off before the kill so that the dropped coin or potion is not
        // pulled in or used and stays where the zombie died.
        Teleport(50f, 50f);
        // Health 0 sets the mort animation float within one step, and the zombie object is removed
        // within the following second.
        zombie.health = 0;
        Vector3 at = zombie.transform.position;
        Do("wait 0.02");
        Assert.Equal(1f, zombie.GetComponent<Animator>().GetFloat("mort"));
        Do("wait 1");
        Assert.Equal(0, Count("WombieQuiCour"));
        var drop = Host.Objects.Single(g => g.name == "Coin" || g.name == "HealingPotion");
        Assert.Equal((Vector2)at, (Vector2)drop.transform.position);
    }

    [Fact]
    public void ZombieTurnsToAnotherPlayerWhenItsTargetDiesGoesOrRunsOff()
    {
        var other = Spawn("Player", 12f);
        var zombie = Spawn("WombieQuiCour", 4f);
        Do("wait 0.1");
        float toOther = Vector2.Distance(zombie.transform.position, other.transform.position);
        // With its target marked dead, the zombie switches to the other player: 3 s at 2 units a
        // second closes 6 units, hence toOther - 6.
        Player.is_alive = false;
        Do("wait 3");
        Assert.Equal(toOther - 6f, Vector2.Distance(zombie.transform.position, other.transform.position), 1);
        PhotonNetwork.Destroy(other);
        Player.is_alive = true;
        float toPlayer = Vector2.Distance(zombie.transform.position, Find("Player").transform.position);
        Do("wait 0.5");
        Assert.True(Vector2.Distance(zombie.transform.position, Find("Player").transform.position) < toPlayer - 0.8f);
        Do("wait 3");
        Spawn("Player", 6f);
        // After the player moves 30 units left, the zombie's x grows by 1 in 0.5 s, the same 2
        // units a second but now toward +x.
        Teleport(Find("Player").transform.position.x - 30f, Find("Player").transform.position.y);
        float x = zombie.transform.position.x;
        Do("wait 0.5");
        Assert.Equal(x + 1f, zombie.transform.position.x, 1);
    }

    [Fact]
    public void SquidsApproachHoldFireHomingShotsAndDie()
    {
        var squid = Spawn("Squid", 10f).GetComponent<SquidIA>();
        Do("wait 1");
        Assert.Equal(8.5f, squid.transform.position.x - Find("Player").transform.position.x, 1);
        // At 4.5 units the squid holds its place to two decimals; at 1.5 units it backs off 0.75
        // in 0.5 s, which is 1.5 units a second.
        Teleport(squid.transform.position.x - 4.5f, squid.transform.position.y);
        Vector3 held = squid.transform.position;
        Do("wait 0.5");
        Assert.Equal(held.x, squid.transform.position.x, 2);
        Teleport(held.x - 1.5f, held.y);
        Do("wait 0.5");
        Assert.Equal(held.x + 0.75f, squid.transform.position.x, 1);
        Do("wait 1");
        // The squid's shots cost 20 health within the next second.
        Assert.Equal(80f, Player.Actual_health);
        // Far from the player, a single Projectille is in flight at 1.6 s and gone one second
        // later.
        Teleport(-40f, 11f);
        Do("wait 1.6");
        Assert.Equal(1, Count("Projectille"));
        Do("wait 1");
        Assert.Equal(0, Count("Projectille"));
        // Health 0 removes the squid within 1.1 s and leaves exactly one coin or potion.
        squid.health = 0;
        Do("wait 1.1");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Squid"));
        Assert.Single(Host.Objects, g => g.name == "Coin" || g.name == "HealingPotion");
    }

    [Fact]
    public void BossFiresVolleysThenTentaclesThenSquidsAndGoes()
    {
        var boss = Spawn("poulpe", 0f, 40f).GetComponent<Boss>();
        Do("wait 1.02");
        Assert.Equal(8, Count("BossShot"));
        // The tentacle phase starts at health 1500 exactly: 1501 brings none, and 1500 brings one
        // within a step.
        boss.health = 1501;
        Do("wait 0.04");
        Assert.Equal(0, Count("Tentacle"));
        boss.health = 1500;
        Do("wait 0.02");
        var tentacle = Find("Tentacle");
        // The tentacle lands on the player's position with its collider off, and the player is at
        // 80 health about 1.08 s later.
        Assert.Equal((Vector2)Find("Player").transform.position, (Vector2)tentacle.transform.position);
        Assert.False(tentacle.GetComponent<Collider2D>().enabled);
        Do("wait 1.06");
        Assert.Equal(80f, Player.Actual_health);
        Do("wait 1");
        Assert.Equal(0, Count("Tentacle"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Squid"));
        // At 1000 health one squid is summoned, and at 0 the boss object is gone within a step.
        boss.health = 1000;
        Do("wait 0.02");
        Assert.Single(GameObject.FindGameObjectsWithTag("Squid"));
        boss.health = 0;
        Do("wait 0.02");
        Assert.Null(Find("poulpe"));
    }

    [Fact]
    public void ChestHitByAShotStillOpensOnThePlayersTouchDropsItsLootAndVanishes()
    {
        var chest = Spawn("Chest", 5f);
        // A shot on the chest leaves it shut; only the player's touch sets opened to 1.
        PhotonNetwork.Instantiate("Shot", chest.transform.position, Quaternion.identity, 0);
        Do("wait 0.04");
        Assert.Equal(0f, chest.GetComponent<Animator>().GetFloat("opened"));
        Teleport(chest.transform.position.x, chest.transform.position.y);
        Do("wait 0.04");
        Assert.Equal(1f, chest.GetComponent<Animator>().GetFloat("opened"));
        // The player leaves before the loot lands so nothing is collected; the three coins scatter
        // within 7.1 units of the chest.
        Teleport(100f, 100f);
        Do("wait 0.5");
        Assert.Equal(1, Count("Key"));
        Assert.Equal(1, Count("HealingPotion"));
        Assert.Equal(3, Count("Coin"));
        Assert.All(Host.Objects.Where(g => g.name == "Coin"), c => Assert.InRange(Vector2.Distance(c.transform.position, chest.transform.position), 0f, 7.1f));
        Do("wait 0.5");
        Assert.Equal(0, Count("Chest"));
    }

    [Fact]
    public void CoinsFlyToThePlayerForTwentyGold()
    {
        Assert.Equal("0 Gold", Find("Argent").GetComponent<Text>().text);
        var coin = Spawn("Coin", 0.8f);
        // The coin, spawned at offset 0.8, reaches the player and pays 20 within 0.1 s; its object
        // is gone by 0.5 s.
        Do("wait 0.1");
        Assert.Equal("20 Gold", Find("Argent").GetComponent<Text>().text);
        Assert.Equal((Vector2)Find("Player").transform.position, (Vector2)coin.transform.position);
        Do("wait 0.4");
        Assert.Equal(0, Count("Coin"));
    }

    [Fact]
    public void PotionHealsTwentyUpToTheMaximum()
    {
        // 50 + 20 gives 70, and 90 + 20 is capped at 100, the same maximum that makes 70 a bar of
        // 0.7.
        Player.Actual_health = 50;
        Spawn("HealingPotion");
        Do("wait 0.04");
        Assert.Equal(70f, Player.Actual_health);
        Assert.Equal(0.7f, Bar, 3);
        Player.Actual_health = 90;
        Spawn("HealingPotion", 0f, 0.2f);
        Do("wait 0.5");
        Assert.Equal(100f, Player.Actual_health);
        Assert.Equal(0, Count("HealingPotion"));
    }

    [Fact]
    public void KeyOpensADoorAndIsUsedUp()
    {
        // Reaching (221, 192) without a key leaves Door1 in place; with the key, the same spot
        // removes the door, spends the key and clears the key icon.
        Teleport(221f, 192f);
        Do("wait 0.04");
        Assert.NotNull(Find("Door1"));
        Teleport(0f, 0f);
        Spawn("Key");
        Do("wait 0.04");
        Assert.True(Player.key);
        var ui = Find("UIClé").GetComponent<Image>();
        Assert.Equal("key", ui.sprite.name);
        Assert.Equal(Color.white, ui.color);
        Assert.Equal(0, Count("Key"));
        Teleport(221f, 192f);
        Do("wait 0.04");
        Assert.Null(Find("Door1"));
        Assert.False(Player.key);
        Assert.Equal(Color.clear, ui.color);
    }
}
