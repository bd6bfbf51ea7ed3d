using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CardTests
{
    readonly ITestOutputHelper o;
    public CardTests(ITestOutputHelper o) { this.o = o; }

    static PlayerManager Me => TotalManager.myplayer;
    static PlayerManager Bot => PlayerManager.player2;

    static void Boot()
    {
        Play.Start();
        Play.Do("type NameField Ann", "click SignUp", "wait 1", "click BattleCPU", "wait 1", "click CommonDeck(Clone)#1", "wait 2");
        while (Bot.SearchDeck(c => true) != null) { }
        Bot.Hands.Clear();
        Phase();
    }

    static void Clock(float done, float left)
    {
        int now = PhotonNetwork.ServerTimestamp;
        PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { ["oldTime"] = now - (int)(done * 1000), ["startTime"] = now + (int)(left * 1000) });
    }

    static void Phase()
    {
        Clock(1, 0);
        Play.Do("wait 0.2");
        Clock(0, 600);
    }

    static CrasherBase Put(PlayerManager p, string code, float x, float y, float vx = 0, float vy = 0)
    {
        p.Shot(new Vector3(x, y, 0), new Vector3(vx, vy, 0), CardLister.Demand(code));
        CrasherBase c = PlayerManager.current;
        Play.Do("wait 0.5");
        return c;
    }

    static void Cast(PlayerManager p, string code, CrasherBase target = null, float x = 0, float y = 0)
    {
        p.Shot(new Vector3(x, y, 0), Vector3.zero, CardLister.Demand(code), target);
        Play.Do("wait 1.2");
    }

    [Fact]
    public void Explore()
    {
        Boot();
        o.WriteLine($"mem={Me.MaxMemory} hands={Me.Hands.Count} bot={Bot.Hands.Count} chars={CrashManager.CharaList.Count}");
        var a = Put(Bot, "ogre", 3, 3);
        var b = Put(Bot, "ogre", -3, 3);
        o.WriteLine($"a={a.HP} {a.Tgs} {a.Pos} b={b.HP} chars={CrashManager.CharaList.Count}");
        Cast(Me, "spark", a);
        Cast(Me, "flare", b);
        o.WriteLine($"a={a.HP} {a.Tgs} {a.Pos} b={b.HP} chars={CrashManager.CharaList.Count}");
    }
}
