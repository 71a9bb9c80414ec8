/*
 * Exercises small helper components on their own: the TimeKeeper interval, the scroll-list button,
 * the text hover colour, each player's room index and the Photon view lookup.
 */
using System.Threading;
using ExitGames.Client.DemoParticle;
using ExitGames.UtilityScripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : Play
{
    [Fact]
    public void TimeKeeperIsDueAfterItsIntervalOrWhenForcedButNotWhileDisabled()
    {
        // A 40 ms keeper is due after 60 ms; Reset clears that, setting ShouldExecute forces it,
        // and disabling hides it even when forced.
        var keeper = new TimeKeeper(40);
        Assert.False(keeper.ShouldExecute);
        Thread.Sleep(60);
        Assert.True(keeper.ShouldExecute);
        keeper.Reset();
        Assert.False(keeper.ShouldExecute);
        keeper.ShouldExecute = true;
        Assert.True(keeper.ShouldExecute);
        keeper.IsEnabled = false;
        Assert.False(keeper.ShouldExecute);
    }

    [Fact]
    public void ButtonInsideScrollListFreezesTheListWhileHeld()
    {
        var list = new GameObject("List").AddComponent<ScrollRect>();
        list.velocity = new Vector2(3f, 4f);
        var button = new GameObject("Item");
        button.transform.SetParent(list.transform);
        button.AddComponent<ButtonInsideScrollList>();
        // Pressing the button stops the list's velocity and disables the list until the pointer is
        // released.
        Do("wait 0.02", "pointer down Item");
        Assert.Equal(Vector2.zero, list.velocity);
        Assert.False(list.enabled);
        Do("pointer up Item");
        Assert.True(list.enabled);
    }

    [Fact]
    public void TextButtonTransitionColoursTheTextUnderThePointer()
    {
        var transition = new GameObject("Link").AddComponent<TextButtonTransition>();
        transition.HoverColor = Color.red;
        Do("pointer enter Link");
        Assert.Equal(Color.red, transition.GetComponent<Text>().color);
        Do("pointer exit Link");
        Assert.Equal(Color.white, transition.GetComponent<Text>().color);
    }

    [Fact]
    public void RoomIndexIsThePlayersPlaceInTheRoom()
    {
        // Without PlayerRoomIndexing the index is -1 and a warning is logged; with one, players
        // get their room order, and a player outside any room gets -1.
        Solo();
        Assert.Equal(-1, PhotonNetwork.player.GetRoomIndex());
        Assert.Contains("Missing PlayerRoomIndexing", log.ToString());
        new GameObject("Indexing").AddComponent<PlayerRoomIndexing>();
        Assert.Equal(0, PhotonNetwork.player.GetRoomIndex());
        Do("player join");
        Assert.Equal(1, PhotonNetwork.playerList[1].GetRoomIndex());
        Assert.Equal(-1, new PhotonPlayer().GetRoomIndex());
    }

    [Fact]
    public void PhotonMonoBehaviourFindsItsViewOnceAndKeepsIt()
    {
        // The first view found is kept, even after a second view is added.
        var g = new GameObject("Networked");
        var script = g.AddComponent<Photon.MonoBehaviour>();
        Assert.Null(script.photonView);
        var view = g.AddComponent<PhotonView>();
        Assert.Same(view, script.photonView);
        g.AddComponent<PhotonView>();
        Assert.Same(view, script.photonView);
    }
}
