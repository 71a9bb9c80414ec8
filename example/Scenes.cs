// The scenes and prefabs that the scripts look up, built in code as the editor would have laid
// them out: just the objects the scripts find by name or are attached to. Art and sounds are
// blank placeholders that carry a name.
using System;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    /// <summary>
    /// Host.Prefab runs each builder at once with the asset flag set, and Host.Build runs the same
    /// builder again for every copy, so a builder that reads Host.Prefabs needs those names
    /// registered earlier in this list: Particle before the shots, Projectille before Squid,
    /// BossShot, Tentacle and Squid before poulpe, and Echo, Shot and Spell before Player, which
    /// comes last.
    /// </summary>
    static void Prefabs()
    {
        Host.Prefab("Particle", () => Networked("Particle").AddComponent<ExplosionScript>().gameObject);
        // The three shot prefabs differ only in their arguments: Shot hits for 10, Spell hits for
        // 20 and pierces, and BossShot hits for 10 as an enemy shot, which moves at 6 instead of
        // 15.
        Host.Prefab("Shot", () => Shot("Shot", 10, false, false));
        Host.Prefab("Spell", () => Shot("Spell", 20, true, false));
        Host.Prefab("BossShot", () => Shot("BossShot", 10, false, true));
        Host.Prefab("Echo", () =>
        {
            var echo = New("Echo");
            echo.AddComponent<SpriteRenderer>();
            echo.AddComponent<Destroy>().destroytime = 0.5f;
            return echo;
        });
        Host.Prefab("Projectille", () =>
        {
            var shot = Networked("Projectille");
            shot.AddComponent<Projectille>().speed = 6f;
            Circle(shot, 0.3f);
            return shot;
        });
        Host.Prefab("Tentacle", () =>
        {
            var tentacle = Networked("Tentacle");
            tentacle.AddComponent<SquidTentacle>();
            // Contacts only takes enabled colliders, so the tentacle touches nothing until its box
            // is enabled.
            Box(tentacle, 1f, 1f).enabled = false;
            return tentacle;
        });
        Host.Prefab("Squid", () =>
        {
            var squid = Enemy("Squid", "Squid", 1f);
            var ia = squid.AddComponent<SquidIA>();
            ia.speed = 1.5f;
            ia.stoppingDistance = 6f;
            ia.retreatDistance = 3f;
            ia.health = 30;
            ia.startTimeBtwShots = 2f;
            ia.projectille = Host.Prefabs["Projectille"];
            return squid;
        });
        Host.Prefab("WombieQuiCour", () =>
        {
            var zombie = Enemy("WombieQuiCour", "Zombie", 1f);
            var script = zombie.AddComponent<ZombieScript>();
            script.health = 30;
            script.speed = 2f;
            return zombie;
        });
        Host.Prefab("poulpe", () =>
        {
            // The boss gets the same enemy setup as Squid and WombieQuiCour, but with a 3 by 3 box
            // and the BossLv1 tag.
            var boss = Enemy("poulpe", "BossLv1", 3f);
            var script = boss.AddComponent<Boss>();
            script.MainProjectille = Host.Prefabs["BossShot"];
            script.SecondaryProjectille = Host.Prefabs["Tentacle"];
            script.squid = Host.Prefabs["Squid"];
            return boss;
        });
        Host.Prefab("Chest", () =>
        {
            var chest = Networked("Chest");
            chest.AddComponent<ChestScript>();
            chest.AddComponent<Animator>();
            Box(chest, 1.5f, 1.5f);
            return chest;
        });
        Host.Prefab("Key", () =>
        {
            var key = Networked("Key");
            key.AddComponent<KeyScript>().sp = new Sprite { name = "key" };
            Box(key, 1f, 1f);
            return key;
        });
        Host.Prefab("HealingPotion", () =>
        {
            var potion = Networked("HealingPotion");
            potion.AddComponent<HealingPotion>();
            Box(potion, 1f, 1f);
            return potion;
        });
        Host.Prefab("Coin", () =>
        {
            var coin = Networked("Coin");
            coin.AddComponent<CoinScript>();
            Circle(coin, 0.5f);
            return coin;
        });
        Host.Prefab("Portal", () =>
        {
            var portal = Networked("Portal");
            portal.AddComponent<PortalScript>();
            Box(portal, 2f, 2f);
            return portal;
        });
        Host.Prefab("TransStart", () => Picture("TransStart").gameObject);
        Host.Prefab("TransEnd", () => Picture("TransEnd").gameObject);
        Host.Prefab("Player", Player);
    }

    /// <summary>
    /// The weapon and camera are built as children of the player, so each copy of the Player prefab
    /// brings them along, and Contacts never pairs colliders that share the player's root.
    /// </summary>
    static GameObject Player()
    {
        var player = Networked("Player");
        player.tag = "Player";
        var script = player.AddComponent<PlayerScript>();
        // Host.Step starts and updates only enabled scripts, so PlayerScript gets no Start or
        // Update until something enables it.
        script.enabled = false;
        script.speed = 5f;
        script.echo = Host.Prefabs["Echo"];
        script.dead_sound = Sound(player, "dead");
        // The controller name is what show prints after "animator", and "normal" is also the name
        // of the hub's default skin controller.
        player.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "normal" };
        player.AddComponent<SpriteRenderer>();
        // This box is not a trigger, so against another solid box, such as a door's, Contacts
        // sends OnCollisionEnter2D; against any trigger box or circle it still gets trigger
        // messages.
        Box(player, 1f, 1f, false);
        player.AddComponent<EchoEffect>().echo = Host.Prefabs["Echo"];

        var weapon = Networked("Weapon", 0, 0, player);
        weapon.AddComponent<SpriteRenderer>();
        var gun = weapon.AddComponent<WeaponScript>();
        // This source's clip has an empty name; the four clips below are only assigned to fields.
        gun.weapon_projectille_sound = Sound(weapon, "");
        gun.sound1 = new AudioClip { name = "shot1" };
        gun.sound2 = new AudioClip { name = "shot2" };
        gun.sound3 = new AudioClip { name = "shot3" };
        gun.sound4 = new AudioClip { name = "spell" };
        gun.projectile_sprite = Host.Prefabs["Shot"];
        gun.spell = Host.Prefabs["Spell"];

        var camera = New("Camera", 0, 0, player);
        camera.tag = "MainCamera";
        // The camera sits 10 units behind the player's plane at local (0, 0), so as a child it
        // moves with the player.
        camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        return player;
    }

    /// <summary>
    /// Each builder runs when its scene is loaded, after Host.Step has removed every object whose
    /// root is not kept, so a scene's objects are made afresh on every load.
    /// </summary>
    static void Scenes()
    {
        Host.Scene("Menu", () =>
        {
            var music = New("Language_manager");
            // The menu music source sits on the same object as Language, with a clip named
            // "music".
            music.AddComponent<Language>().audio = Sound(music, "music");
            var menu = MenuManager();
            MenuButton("Button_solo", "Solo", menu.OnPressButtonSolo);
            MenuButton("Button_multi", "Multijoueurs", menu.OnPressButtonMultiplayer);
            MenuButton("Button_option", "Options", menu.OnPressButtonOptions);
            MenuButton("Button_quit", "Quitter", menu.OnPressButtonQuit);
        });
        Host.Scene("Menu-Option", () =>
        {
            var menu = MenuManager();
            var language = New("Language");
            language.AddComponent<Dropdown>();
            language.AddComponent<FixLanggue>();
            Label("Language texxt");
            Label("SoundEffect");
            Label("Option");
            Label("Music");
            // The back button is named "Button" and carries a child label named "Text", the name
            // these scenes also give other button labels.
            Label("Text", "", Clickable("Button", menu.OnPressRetourMenu));
        });
        Host.Scene("Menu-Multiplayer", () =>
        {
            var pun = New("Pun").AddComponent<Pun>();
            // Pun is handed its labels and input fields as references, so it reaches them directly
            // rather than by name.
            pun.ListRoom = Label("ListRoom");
            pun.txtPhoton = Label("txtPhoton");
            pun.playername = New("playername").AddComponent<InputField>();
            pun.roomname = New("roomname").AddComponent<InputField>();
            Label("Nickname");
            Label("RoomName");
            Label("Text", "Valider", Clickable("Valider", pun.OnPressButtonValider));
            Label("Text", "", Clickable("Retour Menu", pun.OnPressButtonRetourAuLobby));
        });
        Host.Scene("Hub", HubScene);
        Host.Scene("empty", () => New("Empty").AddComponent<Empty5Sec>());
        Host.Scene("Level1", () =>
        {
            New("Level1").AddComponent<Level1Scrip>().PlayerPrefab = Host.Prefabs["Player"];
            New("Timer").AddComponent<TimerRe>().timerText = Label("TimerText");
            Hud();
        });
    }

    static void HubScene()
    {
        // HubManager is the only one of these hub objects with a collider: a 3 by 2 trigger box at
        // (-10.8, 17).
        var manager = New("HubManager", -10.8f, 17f);
        var hub = manager.AddComponent<Hub>();
        Box(manager, 3f, 2f);
        hub.PlayerPrefab = Host.Prefabs["Player"];
        hub.txtReady = Label("txtReady");
        // Objects made with active false stay out of Host.Objects, so show leaves them out and
        // they take no part in contacts; of these markers only Hub_level1_2 and Hub_level2_3 start
        // active.
        hub.Hub_level1_1 = New("Hub_level1_1", -16f, 8f, active: false);
        hub.Hub_level1_2 = New("Hub_level1_2", -16f, 8f);
        hub.Hub_level1_3 = New("Hub_level1_3", -16f, 6f, active: false);
        hub.Hub_level2_1 = New("Hub_level2_1", -5f, 6f, active: false);
        hub.Hub_level2_2 = New("Hub_level2_2", -5f, 4f, active: false);
        hub.Hub_level2_3 = New("Hub_level2_3", -5f, 6f);
        hub.Hub_level2_4 = New("Hub_level2_4", -5f, 2f, active: false);
        // MurPont and Pont share one spot; MurPont starts active and Pont inactive.
        hub.MurPont = New("MurPont", 221f, 141f);
        hub.Pont = New("Pont", 221f, 141f, active: false);
        Hud();

        var merchant = New("SkinMerchant", -4f, 11f);
        Box(merchant, 2f, 2f);
        var skins = merchant.AddComponent<SKinMerchant>();
        // txtE is a label reading "E" that starts inactive.
        skins.txtE = Label("txtE", "E").gameObject;
        skins.txtE.SetActive(false);
        skins.MenuSkin = New("MenuSkin", active: false);
        skins.RetourAuMenu = New("RetourAuMenu", active: false);
        // The skin buttons are children of MenuSkin and the last two buttons of RetourAuMenu; both
        // parents start inactive, so the buttons stay inactive in the hierarchy until their parent
        // is activated.
        Clickable("Button_Normal", skins.Button_Normal, skins.MenuSkin);
        Clickable("Button_Ghost", skins.Button_Ghost, skins.MenuSkin);
        Clickable("Button_HeliHat", skins.Button_HeliHat, skins.MenuSkin);
        Clickable("Button_OneEye", skins.Button_OneEye, skins.MenuSkin);
        Clickable("Button_Ship", skins.Button_Ship, skins.MenuSkin);
        Clickable("Button_Squid", skins.Button_Squid, skins.MenuSkin);
        Clickable("Button_TopHat", skins.Button_TopHat, skins.MenuSkin);
        Clickable("Button_quit", skins.Button_quit, skins.MenuSkin);
        Clickable("Retour_Menu", skins.Retour_Menu, skins.RetourAuMenu);
        Clickable("Cancel", skins.Cancel, skins.RetourAuMenu);
        // Each skin controller is told apart by its name, which show prints after "animator".
        skins.normal = new RuntimeAnimatorController { name = "normal" };
        skins.ghost = new RuntimeAnimatorController { name = "ghost" };
        skins.helihat = new RuntimeAnimatorController { name = "helihat" };
        skins.oneeye = new RuntimeAnimatorController { name = "oneeye" };
        skins.ship = new RuntimeAnimatorController { name = "ship" };
        skins.squid = new RuntimeAnimatorController { name = "squid" };
        skins.tophat = new RuntimeAnimatorController { name = "tophat" };

        // Level 2: the doors between rooms 3 and 4, and between rooms 4 and 5, as wide as the rooms.
        Door("Door1", 221f, 192f);
        Door("Door2", 221f, 248f);
    }

    /// <summary>
    /// A door is a solid 100 by 2 box, so the player's solid box meets it through
    /// OnCollisionEnter2D rather than trigger messages.
    /// </summary>
    static void Door(string name, float x, float y)
    {
        var door = Networked(name, x, y);
        door.AddComponent<DoorScript>().Transparent = new Sprite { name = "transparent" };
        door.AddComponent<Animator>();
        Box(door, 100f, 2f, false);
    }

    static void Hud()
    {
        Picture("bar");
        Picture("Mana");
        // UIClé starts clear and DeadPanel's image disabled, so show reports them as "clear" and
        // "hidden".
        Picture("UIClé").color = Color.clear;
        Picture("DeadPanel").enabled = false;
        Label("Argent");
        // respawntxt carries a TextMeshProUGUI, while the other HUD texts use Text.
        New("respawntxt").AddComponent<TextMeshProUGUI>();
    }

    static Button_Menu MenuManager()
    {
        var menu = New("Menu_manager").AddComponent<Button_Menu>();
        menu.transAnim = Host.Prefabs["TransStart"];
        menu.transAnimEnd = Host.Prefabs["TransEnd"];
        return menu;
    }

    /// <summary>
    /// Each menu button gets a "Text" child with its caption and a hidden "Fleche" arrow image with
    /// three frames, and the ButtonAnim on the button is given that arrow object.
    /// </summary>
    static void MenuButton(string name, string text, Action onClick)
    {
        var button = Clickable(name, onClick);
        New("Text", 0, 0, button).AddComponent<TextMeshProUGUI>().text = text;
        var arrow = Picture("Fleche", button);
        arrow.enabled = false;
        arrow.gameObject.AddComponent<FlecheAnimation>().images = new[] { new Sprite { name = "fleche1" }, new Sprite { name = "fleche2" }, new Sprite { name = "fleche3" } };
        button.AddComponent<ButtonAnim>().FlecheAnim = arrow.gameObject;
    }

    /// <summary>
    /// The parent is set before the local position, so x and y are relative to the parent, or world
    /// coordinates with no parent; activity is set last.
    /// </summary>
    static GameObject New(string name, float x = 0f, float y = 0f, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y, 0f);
        g.SetActive(active);
        return g;
    }

    static GameObject Networked(string name, float x = 0f, float y = 0f, GameObject parent = null)
    {
        var g = New(name, x, y, parent);
        g.AddComponent<PhotonView>();
        return g;
    }

    /// <summary>
    /// Enemies get a square trigger box of side size, e.g. 1 for Squid and WombieQuiCour and 3 for
    /// poulpe.
    /// </summary>
    static GameObject Enemy(string name, string tag, float size)
    {
        var enemy = Networked(name);
        enemy.tag = tag;
        enemy.AddComponent<Animator>();
        enemy.AddComponent<SpriteRenderer>();
        Box(enemy, size, size);
        return enemy;
    }

    static GameObject Shot(string name, int damage, bool piercing, bool enemy)
    {
        var shot = Networked(name);
        shot.AddComponent<SpriteRenderer>();
        var bullet = shot.AddComponent<BulletScript>();
        bullet.projectile_damage = damage;
        bullet.projectile_piercing = piercing;
        bullet.enemyshoot = enemy;
        // Enemy shots fly at 6 and player shots at 15, and every shot has a range of 15.
        bullet.projectille_speed = enemy ? 6f : 15f;
        bullet.projectile_range = 15f;
        bullet.particle = Host.Prefabs["Particle"];
        Circle(shot, 0.25f);
        return shot;
    }

    /// <summary>
    /// Boxes are centred on the transform; by Host's Overlap, two 1 by 1 boxes meet when both their
    /// x and y distances are under 1.
    /// </summary>
    static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = true)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static void Circle(GameObject g, float radius)
    {
        // Circles are always triggers, so shots, coins and Projectille only ever get trigger
        // messages.
        var circle = g.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = true;
    }

    static AudioSource Sound(GameObject g, string clip)
    {
        var source = g.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip };
        return source;
    }

    static Text Label(string name, string text = "", GameObject parent = null)
    {
        var label = New(name, 0, 0, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent = null)
    {
        return New(name, 0, 0, parent).AddComponent<Image>();
    }

    static GameObject Clickable(string name, Action onClick, GameObject parent = null)
    {
        var button = New(name, 0, 0, parent);
        // The button object's name is what the click command looks up.
        button.AddComponent<Button>().onClick.AddListener(onClick);
        return button;
    }
}
