/*
 * Drives the menu scenes from the Menu that every test starts in: transitions, the solo start, the
 * pointer arrow, language and music, and the multiplayer lobby. Each test clicks, types or sets
 * values by object name through Play's commands, then waits out the transition before reading the
 * next scene.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MainMenuTransitionsThenLoadsEachScene()
    {
        // TransEnd replaces TransStart 1.4 s after a click while the scene is still Menu, and the
        // target loads by 1.6 s, which is why later tests wait 1.6 s after each menu click.
        Do("wait 0.1");
        Assert.Equal(1, Count("TransStart"));
        Do("wait 1", "click Button_option", "wait 1.4");
        Assert.Equal(0, Count("TransStart"));
        Assert.Equal(1, Count("TransEnd"));
        Assert.Equal("Menu", Host.SceneName);
        Do("wait 0.2");
        Assert.Equal("Menu-Option", Host.SceneName);
        Do("click Button", "wait 1.6");
        Assert.Equal("Menu", Host.SceneName);
        Do("click Button_multi", "wait 1.6");
        Assert.Equal("Menu-Multiplayer", Host.SceneName);
        Do("click Retour Menu", "wait 0.1", "click Button_quit");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void SoloPlaysAloneInTheHub()
    {
        Solo();
        Assert.Equal("Hub", Host.SceneName);
        Assert.True(PhotonNetwork.offlineMode);
        Assert.Equal(1, PhotonNetwork.room.PlayerCount);
        Assert.True(Player.enabled);
    }

    [Fact]
    public void ArrowShowsUnderThePointerAndCyclesItsSprites()
    {
        // The arrow is the first Image inside the solo button; it changes sprite after 0.1 s and
        // is back on the first sprite 0.3 s after the pointer entered.
        var arrow = Find("Button_solo").GetComponentInChildren<Image>();
        Do("wait 0.1", "pointer enter Button_solo");
        Assert.True(arrow.enabled);
        Sprite first = arrow.sprite;
        Do("wait 0.1");
        Assert.NotSame(first, arrow.sprite);
        Do("wait 0.2");
        Assert.Same(first, arrow.sprite);
        Do("pointer exit Button_solo");
        Assert.False(arrow.enabled);
    }

    [Fact]
    public void LanguageTurnsTheMenusEnglishAndMusicStopsInTheHub()
    {
        // French is the default (value 0); value 1 switches the texts and the option names to
        // English.
        var manager = Find("Language_manager");
        Do("wait 0.1");
        Assert.Equal("Multijoueurs", Find("Button_multi").GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        Do("click Button_option", "wait 1.6");
        Assert.Equal(0, Find("Language").GetComponent<Dropdown>().value);
        Assert.Equal("Langues", TextOf("Language texxt"));
        Do("set Language Dropdown.value 1", "wait 0.1");
        Assert.Equal("Languages", TextOf("Language texxt"));
        Assert.Equal("Return to menu", TextOf("Button"));
        Assert.Equal(new[] { "French", "English" }, Find("Language").GetComponent<Dropdown>().options.Select(o => o.text));
        // Language_manager survives the return to the Menu as the same single object, and its
        // music stops only once Solo reaches the Hub.
        Do("click Button", "wait 1.6");
        Assert.Same(manager, Find("Language_manager"));
        Assert.Equal(1, Count("Language_manager"));
        Assert.Equal("Quit", Find("Button_quit").GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        Do("click Button_multi", "wait 1.6");
        Assert.Equal("Player Name", TextOf("Nickname"));
        Do("click Retour Menu", "wait 0.1");
        Assert.True(manager.GetComponent<AudioSource>().isPlaying);
        Solo();
        Assert.False(manager.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void OptionsDropdownStartsAtTheChosenLanguage()
    {
        // The options screen reopens with the dropdown on the language chosen before.
        Do("click Button_option", "wait 1.6", "set Language Dropdown.value 1", "click Button", "wait 1.6", "click Button_option", "wait 1.6");
        Assert.Equal(1, Find("Language").GetComponent<Dropdown>().value);
        Assert.Equal("Languages", TextOf("Language texxt"));
    }

    [Fact]
    public void LobbyListsRoomsJoinsAndFailsWhenFull()
    {
        Do("load Menu-Multiplayer");
        // The lobby fills in a name starting with Player and the room Myroom, then reports one
        // connection status per 0.02 s, ending green.
        Assert.StartsWith("Player", Find("playername").GetComponent<InputField>().text);
        Assert.Equal("Myroom", Find("roomname").GetComponent<InputField>().text);
        Do("wait 0.02");
        Assert.Equal("Status : En cours de connection", TextOf("txtPhoton"));
        Do("wait 0.02");
        Assert.Equal("Status : Connecte au Maitre", TextOf("txtPhoton"));
        Do("wait 0.02");
        Assert.Equal("Status : Connecte", TextOf("txtPhoton"));
        Assert.Equal(Color.green, Find("txtPhoton").GetComponent<Text>().color);
        // Each room line is a name, a tab and [players\max]; joining the full room fails in red,
        // while the open one loads the Hub as a second, non-master player.
        Do("room Full 4 4", "room Open 1 4", "wait 0.02");
        Assert.Equal("Full\t [4\\4]\nOpen\t [1\\4]\n", TextOf("ListRoom"));
        Do("type roomname Full", "click Valider", "wait 0.02");
        Assert.Equal("Status : Echec", TextOf("txtPhoton"));
        Assert.Equal(Color.red, Find("txtPhoton").GetComponent<Text>().color);
        Do("type playername Ann", "type roomname Open", "click Valider", "wait 0.04");
        Assert.Equal("Hub", Host.SceneName);
        Assert.Equal(2, PhotonNetwork.room.PlayerCount);
        Assert.Equal("Ann", PhotonNetwork.playerName);
        Assert.False(PhotonNetwork.isMasterClient);
    }

    [Fact]
    public void LobbyMakesAFourPlayerRoomAndRetourDisconnects()
    {
        // Valider with the default fields creates Myroom for four players with this client as
        // master; Retour Menu then disconnects, so joining fails.
        Do("load Menu-Multiplayer", "wait 0.1", "click Valider", "wait 0.04");
        Assert.Equal("Myroom", PhotonNetwork.room.Name);
        Assert.Equal(4, PhotonNetwork.room.MaxPlayers);
        Assert.True(PhotonNetwork.isMasterClient);
        Do("load Menu-Multiplayer", "click Retour Menu", "wait 0.02");
        Assert.Equal("Menu", Host.SceneName);
        Assert.Null(PhotonNetwork.room);
        Assert.False(PhotonNetwork.JoinOrCreateRoom("Late", new RoomOptions(), TypedLobby.Default));
    }
}
