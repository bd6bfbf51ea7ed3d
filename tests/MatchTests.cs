// Online matching and watching as TotalLobby and TotalManager run them in the host's battle scene, with
// the Photon stand-in's one client: nobody else ever comes.
using Photon.Pun;
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// Clicks Battle and then the first common deck; the waits cover the change of scene and the
    /// room join.
    /// </summary>
    static void Match()
    {
        Play.Do("click Battle", "wait 1", "click CommonDeck(Clone)#1", "wait 2");
    }

    [Fact]
    public void APlayerWaitsInItsOwnOpenRoomTrainsWithPAndLeavesToTheTitle()
    {
        Play.Start();
        Play.Do("type NameField Ann", "click SignUp", "wait 1");
        Match();
        var room = PhotonNetwork.CurrentRoom;
        Assert.True(PhotonNetwork.IsMasterClient && room.IsOpen && room.IsVisible);
        // Both sides are object arrays, so the boxed player count of 1 and the room's starting
        // flag of false are compared element by element.
        Assert.Equal(new object[] { 1, false }, new[] { room.PlayerCount, room.CustomProperties["starting"] });
        Assert.Empty(TotalManager.myplayer.Hands);
        // With no second player, a further three seconds still deal no hand.
        Play.Do("wait 3");
        Assert.Empty(TotalManager.myplayer.Hands);

        // Pressing P starts training alone: the room's starting flag turns true and five cards are
        // dealt.
        string look = Play.Output("key P", "wait 2.5", "look");
        Assert.Equal(true, room.CustomProperties["starting"]);
        Assert.Equal(5, TotalManager.myplayer.Hands.Count);
        Assert.Contains("TelopLeft: Phase 0", look);
        Play.Do("click Leave", "wait 2");
        Assert.Equal("CrashTitle", Engine.ActiveScene);
        Assert.False(PhotonNetwork.InRoom);

        // A second match after leaving must join a room again, which shows that leaving reset the
        // state a new match needs.
        Match();
        Assert.True(PhotonNetwork.InRoom);
        Play.Do("click Exit", "wait 1");
        Assert.Equal("CrashTitle", Engine.ActiveScene);
        Assert.False(PhotonNetwork.InRoom);
    }

    [Fact]
    public void TrainingWithNoEnemyEndsWhenTheLifeRunsOutAndGoesBackToTheTitle()
    {
        Play.Start();
        Play.Do("type NameField Ann", "click SignUp", "wait 1");
        Match();
        Play.Do("key P", "wait 3");
        // Taking 20 life while training with no enemy is expected to end the game as a draw.
        TotalManager.myplayer.ChangeLife(-20);
        Assert.Contains("TelopLeft: Draw!!", Play.Output("wait 1", "look"));
        Play.Do("wait 5");
        Assert.Equal("CrashTitle", Engine.ActiveScene);
        Assert.False(PhotonNetwork.InRoom);
    }

    [Fact]
    public void AWatcherWithNoMatchRunningGoesBackToTheTitle()
    {
        Play.Start();
        Play.Do("type NameField Ann", "click SignUp", "wait 1");
        // Restarting in the same directory keeps the user who signed up, so the watcher's lobby
        // shows that user.
        Play.Start(false);
        Play.Do("wait 1", "call Menu.GoObserver");
        bool lobby = false;
        // Steps zero-length frames, at most 120 of them, until a TotalLobby exists, because the
        // time needed to reach the lobby is not fixed.
        for (int i = 0; i < 120 && !lobby; i++)
        {
            Play.Do("wait 0");
            lobby = Object.FindObjectOfType<TotalLobby>() != null;
        }
        Assert.True(lobby);
        Assert.Contains("User: user:Ann", Play.Output("wait 1", "look"));
        Assert.Equal("CrashTitle", Engine.ActiveScene);
        Assert.False(PhotonNetwork.InRoom);
        // With no match running, the Watch button is never active, so the host reports the click
        // as unresolved.
        Assert.Contains("no active object named Watch", Play.Output("click Watch"));
    }
}
