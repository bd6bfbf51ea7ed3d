// A battle against the CPU as the host's battle scene joins TotalManager and PlayerManager: to its end
// and its record, then the rules it rests on, played with typed commands where a player would. The
// CPU's deck and hand are emptied, so that it plays nothing in the way.
using System.Linq;
using System.Reflection;
using NCMB;
using Photon.Pun;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Both players are read anew on each use, so they follow whatever the battle started by Battle
    /// has set.
    /// </summary>
    static PlayerManager Me => TotalManager.myplayer;
    static PlayerManager Bot => PlayerManager.player2;

    static void Battle()
    {
        Play.CpuBattle(4);
    }

    /// <summary>
    /// Clicks Decide and lets 1.5 seconds run; the tests use it to end a phase, so in the memory
    /// test one call takes MaxMemory and Memory from 0 to 1.
    /// </summary>
    static void Next()
    {
        Play.Do("click Decide", "wait 1.5");
    }

    /// <summary>
    /// The predicate accepts any card, and the loop ends only once SearchDeck returns null; the
    /// first test then expects Me to be out after the next phase.
    /// </summary>
    static void Empty(PlayerManager p)
    {
        while (p.SearchDeck(c => true) != null) { }
    }

    /// <summary>
    /// PlayerManager.current is read straight after Shot, before the half-second wait lets play
    /// run, and is returned as the crasher that shot made.
    /// </summary>
    static CrasherBase Put(PlayerManager p, string code, float x, float y, float vy = 0)
    {
        p.Shot(new Vector3(x, y, 0), new Vector3(0, vy, 0), CardLister.Demand(code));
        CrasherBase c = PlayerManager.current;
        Play.Do("wait 0.5");
        return c;
    }

    /// <summary>
    /// The press command names the hand card numbered by the count after the add, so with five
    /// cards already held the new one is Hand(Clone)#6.
    /// </summary>
    static string Pick(string code)
    {
        Me.AddHand(CardLister.MakeCard(code), false);
        return "press Hand(Clone)#" + Me.Hands.Count;
    }

    [Fact]
    public void ACpuBattleRunsToItsEndAndIsRecorded()
    {
        Battle();
        Next();
        Assert.True(Bot.LibOut);
        Assert.False(Me.LibOut);
        Empty(Me);
        Next();
        Assert.True(Me.LibOut);
        Assert.False(TotalManager.gameEnder);

        // Both players are out, so the end telop is expected to show Double Out!! and then Draw!!,
        // read by two looks 2.5 seconds apart.
        string end = Play.Output("click Decide", "wait 1", "look", "wait 2.5", "look");
        Assert.Contains("TelopLeft: Double Out!!", end);
        Assert.Contains("TelopLeft: Draw!!", end);
        Play.Do("wait 4");
        Assert.Equal("CrashTitle", Engine.ActiveScene);
        Assert.False(PhotonNetwork.InRoom);

        NCMBObject libra = null;
        // Single also checks that exactly one libra record was written; names, deck, both lives of
        // 20 and turn 2 are read from it.
        new NCMBQuery<NCMBObject>("libra").FindAsync((r, e) => libra = r.Single());
        Assert.Equal(new[] { "Ann", "CPU", "stigma", "20", "20", "2" },
            new[] { "aplayer1", "aplayer2", "deck1", "life1", "life2", "turn" }.Select(k => libra[k].ToString()));
    }

    [Fact]
    public void MemoryGrowsEachPhaseAndPaysForTheCardPlayed()
    {
        Battle();
        Assert.Contains("MyMemory: 0", Play.Output("look"));
        Next();
        Assert.Equal(new[] { 1, 1 }, new[] { Me.MaxMemory, Me.Memory });
        Assert.Contains("MyMemory: 1", Play.Output("look"));
        Me.MemWork(3);
        Assert.Equal(new[] { 4, 4 }, new[] { Me.MaxMemory, Me.Memory });
        // MaxMemory would reach 4 + 12 = 16 here but is expected to stop at 8.
        Me.MemWork(12);
        Assert.Equal(8, Me.MaxMemory);

        Me.Memory = 3;
        // A card pressed and released at once stays in the hand with nothing grabbed; only the
        // rook, dragged onto the Field, spends the 3 memory set above.
        Play.Do(Pick("knight"), "release");
        Assert.Null(Me.nowgrabcard);
        Play.Do(Pick("rook"), "release", "mouse 0 -5", "press Field", "mouse 0 -1", "release", "wait 0.5");
        Assert.Equal(0, Me.Memory);
        Assert.Equal("knight", Me.Hands.Last().myinfo.name);
        Assert.Single(CrashManager.CharaList, c => !c.OtherSide && c.mywork.name == "rook");
    }

    [Fact]
    public void PhaseMinusOneSendsThePickedCardsBackAndDrawsAsMany()
    {
        Battle();
        CardObjer[] picked = { Me.Hands[0], Me.Hands[2] };
        CardObjer kept = Me.Hands[1];
        // Hands #1 and #3 are picked; #2 is pressed twice, so it ends unpicked and is the one card
        // kept.
        Play.Do("press Hand(Clone)#1", "release", "press Hand(Clone)#3", "release", "press Hand(Clone)#2", "release", "press Hand(Clone)#2", "release");
        Next();
        Assert.True(picked.All(c => c == null));
        Assert.Equal(6, Me.Hands.Count);
        Assert.Same(kept, Me.Hands[0]);
        // The two picked cards go back and two are drawn, so the hand stays at 6 and the deck at
        // 34, which sum to 40.
        Assert.Contains("MyDeck: 34", Play.Output("look"));
    }

    [Fact]
    public void ACrasherReachingTheFarWallTakesItsPowerFromThatLife()
    {
        Battle();
        Next();
        Me.Memory = 4;
        // With 4 memory the ogre is dragged upward off the hand; after 2 seconds it must have
        // reached the far wall and cut the CPU's life from 20 to 16.
        string look = Play.Output(Pick("ogre"), "release", "mouse 0 -5", "press Field", "mouse 0 7", "release", "wait 2", "look");
        Assert.Equal(16, Bot.Life);
        Assert.Contains("EnemyLife: 16", look);

        Put(Bot, "knight", 4, 7, -30);
        Play.Do("wait 1.5");
        Assert.Equal(16, Me.Life);
        Assert.Contains("MyLife: 16", Play.Output("look"));
    }

    [Fact]
    public void StatesSentToTheOtherSideKeepEachFieldInItsRange()
    {
        Battle();
        CrasherBase hurt = Put(Me, "ogre", -4, -3), copy = Put(Me, "ogre", 4, -3);
        // 20 damage drives HP to zero or below, and the encoded states must carry that into the
        // copy within range, with atk still 4.
        hurt.Damage(20);
        object code = typeof(CrasherBase).GetMethod("EncodeStatusCode", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(hurt, null);
        copy.photonView.RPC("SyncStates", RpcTarget.All, code);
        Assert.True(copy.HP <= 0);
        Assert.Equal(4, copy.mywork.atk);
    }

    [Fact]
    public void FieldFlagsBelongToOnePlayerAndLieWhereTheOtherSideReadsThem()
    {
        Battle();
        Assert.False(Me.CheckSuper(SuperField.Barriar) || Bot.CheckSuper(SuperField.Barriar));
        Me.SetFieldFlag(SuperField.Barriar, true);
        Bot.SetFieldFlag(SuperField.nISqed, true);
        Assert.True(Me.CheckSuper(SuperField.Barriar) && Bot.CheckSuper(SuperField.nISqed));
        Assert.False(Bot.CheckSuper(SuperField.Barriar) || Me.CheckSuper(SuperField.nISqed));
        // A player's own flag sits in its owner's custom properties by plain name, while the room
        // holds the other player's under its view ID followed by the flag name.
        Assert.Equal(true, Me.photonView.Owner.CustomProperties["Barriar"]);
        Assert.Equal(true, PhotonNetwork.CurrentRoom.CustomProperties[Bot.photonView.ViewID + "nISqed"]);

        CrasherBase theirs = Put(Bot, "knight", 4, 3);
        Assert.Same(Bot, PlayerManager.MotherPlayer(theirs));
        Assert.True(theirs.Silenced);
    }

    [Fact]
    public void LowEnemyTakesTheEnemyWithTheLowestLife()
    {
        Battle();
        CrasherBase mine = Put(Me, "knight", 0, -4.5f);
        CrasherBase near = Put(Bot, "knight", 4, -1.5f), low = Put(Bot, "soul", -4, 2), far = Put(Bot, "titan", 3, 4);
        var src = new GameObject("Src").AddComponent<TargetSrc>();
        CrasherBase Take(RangeType r)
        {
            src.rangeType = r;
            return src.Calc(new TaskInfo { me = mine }).Single();
        }
        // From mine at (0, -4.5), near is 5 away, low about 7.6 and far about 9.0, so NearEnemy
        // must give near while LowEnemy and HighEnemy choose by life.
        Assert.Equal(new[] { low, far, near }, new[] { Take(RangeType.LowEnemy), Take(RangeType.HighEnemy), Take(RangeType.NearEnemy) });
    }
}
