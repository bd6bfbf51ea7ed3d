// Boots a CPU battle and plays the card library's cards with the players' own Shot, then checks what
// each family of abilities changes on the field.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using NCMB;
using Photon.Pun;
using UnityEngine;
using Xunit;

public class CardTests
{
    static PlayerManager Me => TotalManager.myplayer;
    static PlayerManager Bot => PlayerManager.player2;

    /// <summary>
    /// Every test but the first starts here; the Phase call makes one phase pass right after the
    /// battle starts and then holds the clock.
    /// </summary>
    static void Boot()
    {
        Play.CpuBattle(5);
        Phase();
    }

    /// <summary>
    /// Sets the room's oldTime to done seconds ago and startTime to left seconds ahead, in server
    /// milliseconds; Clock(80, 20) puts oldTime 80000 before now and startTime 20000 after it.
    /// </summary>
    static void Clock(float done, float left)
    {
        int now = PhotonNetwork.ServerTimestamp;
        PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { ["oldTime"] = now - (int)(done * 1000), ["startTime"] = now + (int)(left * 1000) });
    }

    /// <summary>
    /// Clock(1, 0) puts the phase end at now, the 0.6-second wait lets that phase pass, and
    /// Clock(0, 600) then moves the next end 600 seconds away so no phase passes on its own during
    /// a test.
    /// </summary>
    static void Phase()
    {
        Clock(1, 0);
        Play.Do("wait 0.6");
        Clock(0, 600);
    }

    static void Clear()
    {
        // A copy of CharaList is walked so the list may change while its crashers are destroyed;
        // the short wait lets play run before the next setup.
        foreach (CrasherBase c in CrashManager.CharaList.ToList()) UnityEngine.Object.Destroy(c.gameObject);
        Play.Do("wait 0.1");
    }

    static CrasherBase Put(PlayerManager p, string code, float x, float y, float vx = 0, float vy = 0, float wait = 0.5f)
    {
        // vx and vy give the starting motion, and wait is how long play runs before the crasher is
        // returned; PlayerManager.current is read before that wait.
        p.Shot(new Vector3(x, y, 0), new Vector3(vx, vy, 0), CardLister.Demand(code));
        CrasherBase c = PlayerManager.current;
        Play.Do("wait " + wait);
        return c;
    }

    static void Cast(PlayerManager p, string code, CrasherBase target = null, float x = 0, float y = 0)
    {
        // The card is shot in place with no motion and an optional target; the 1.2-second wait
        // lets it resolve before the test reads the field.
        p.Shot(new Vector3(x, y, 0), Vector3.zero, CardLister.Demand(code), target);
        Play.Do("wait 1.2");
    }

    /// <summary>
    /// Gives atk/speed/HP, so "3/3/4" means atk 3, speed 3 and HP 4.
    /// </summary>
    static string Stats(CrasherBase c) { return c.mywork.atk + "/" + c.mywork.speed + "/" + c.HP; }
    /// <summary>
    /// bot true counts the CPU's side, whose crashers have OtherSide set.
    /// </summary>
    static int Count(bool bot, string code) { return CrashManager.CharaList.Count(c => c.OtherSide == bot && c.mywork.name == code); }
    static bool Gone(CrasherBase c) { return !CrashManager.CharaList.Contains(c); }
    static string Last(PlayerManager p) { return p.Hands.Last().myinfo.name; }

    [Fact]
    public void EveryAbilityComponentSitsOnACard()
    {
        Play.Start();
        GameObject root = null;
        Engine.Build(() =>
        {
            root = new GameObject("Library");
            Cards.Groups(root);
            Engine.MakeAsset(root);
        });
        Type[] families = { typeof(CardTask), typeof(TargetBase), typeof(NumberBase), typeof(Ifer), typeof(CalcExer) };
        Type[] markers = { typeof(CantCheck), typeof(NoBounce), typeof(NoBounceGive), typeof(NoFact), typeof(NoVisible), typeof(NoWall),
            typeof(NoWithin), typeof(Antidoted), typeof(Virused), typeof(SignalMaster) };
        // Inactive children are included, so every component anywhere under the library counts as
        // used.
        var used = root.GetComponentsInChildren<Component>(true).Select(c => c.GetType()).ToHashSet();
        // Keeps each type in the game's assembly that is a task, target, number, condition or
        // calculator, or is one of the markers, and that no card carries; a failure names them.
        var missing = typeof(CardTask).Assembly.GetTypes().Where(t => families.Any(f => f.IsAssignableFrom(t)) || markers.Contains(t)).Where(t => !used.Contains(t));
        Assert.Empty(missing.Select(t => t.Name));
        // For each calculator subclass and each RaggamurJob, the type name must start with its
        // card's myname.
        foreach (Component job in root.GetComponentsInChildren<Component>(true).Where(j => j is CalcExer && j.GetType() != typeof(CalcExer) || j is RaggamurJob))
            Assert.StartsWith(job.GetComponent<CardBase>().myname, job.GetType().Name);
        UnityEngine.Object.DestroyImmediate(root);
    }

    [Fact]
    public void EachClassCommonDeckLoadsFortyCardsOfItsClass()
    {
        Boot();
        List<NCMBObject> decks = null;
        var q = new NCMBQuery<NCMBObject>("Deck");
        q.WhereContainedIn("ownerId", new[] { "common", "common_cpu" });
        q.FindAsync((r, e) => decks = r);
        MethodInfo make = typeof(TotalManager).GetMethod("MakeDeckCard", BindingFlags.NonPublic | BindingFlags.Instance);
        var total = UnityEngine.Object.FindObjectOfType<TotalManager>();
        // Twelve common and CPU decks are expected; each must give 40 codes, all from the class
        // its classNum names, and set Me's DeckName to its deckName.
        Assert.Equal(12, decks.Count);
        foreach (NCMBObject d in decks)
        {
            // MakeDeckCard is private, so it is called by reflection on the scene's TotalManager
            // with Me and the deck record.
            var codes = (List<string>)make.Invoke(total, new object[] { Me, d });
            var lib = UnityEngine.Object.FindObjectOfType<CardLister>().DemandAll(int.Parse(d["classNum"].ToString())).Select(c => c.name);
            Assert.Equal(40, codes.Count);
            Assert.All(codes, c => Assert.Contains(c, lib));
            Assert.Equal(d["deckName"].ToString(), Me.DeckName);
        }
    }

    [Fact]
    public void DamageCardsHitWhatTheyName()
    {
        Boot();
        CrasherBase a = Put(Bot, "ogre", -4, 4), b = Put(Bot, "ogre", 4, 4);
        // Each spell names its ogre through Shot, so only that one should lose HP, leaving 4 and
        // 1.
        Cast(Me, "spark", a);
        Cast(Me, "flare", b);
        Assert.Equal(new[] { 4, 1 }, new[] { a.HP, b.HP });

        Clear();
        a = Put(Bot, "ogre", -4, 4); b = Put(Bot, "ogre", 4, 4);
        // giant, knight and titan are placed on Me's side with no motion, so their abilities alone
        // must bring the left ogre to 0 and the right to 2.
        Put(Me, "giant", -4, 0.5f);
        Put(Me, "knight", 4, -4);
        Put(Me, "titan", 0, -3);
        Assert.Equal(new[] { 0, 2 }, new[] { a.HP, b.HP });

        Clear();
        CrasherBase giant = Put(Bot, "giant", -3, 1), ogre = Put(Bot, "ogre", 3, 1);
        // Each hunter is shot straight up at 8 from y -4 under a target at y 1 and given 1.5
        // seconds to reach it.
        Put(Me, "hunter", -3, -4, 0, 8, 1.5f);
        Put(Me, "hunter", 3, -4, 0, 8, 1.5f);
        Assert.Equal(new[] { 2, 2 }, new[] { giant.HP, ogre.HP });

        Clear();
        a = Put(Bot, "ogre", 4, 4);
        Put(Me, "mono", -4, -4);
        Assert.Equal(2, a.HP);

        Clear();
        a = Put(Bot, "ogre", 4, 4);
        Put(Me, "trex", -4, -4);
        // A second trex goes into Me's hand before guadua and the CPU's gock, shot down at 6,
        // meet; the test expects that trex to leave the hand for the field, so two stand.
        Me.AddHand(CardLister.MakeCard("trex"), false);
        Put(Me, "guadua", -3.5f, 1);
        Put(Bot, "gock", -3.5f, 4.5f, 0, -6, 1.5f);
        Assert.Equal(4, a.HP);
        Assert.NotEqual("trex", Last(Me));
        Assert.Equal(2, Count(false, "trex"));

        Clear();
        a = Put(Bot, "ogre", 4, 4);
        Put(Me, "trex", -4, -4);
        Put(Me, "guadua", 0, 1);
        // Two souls land at once just either side of guadua at (0, 1), and the ogre must still
        // keep 4 HP.
        Bot.Shot(new Vector3(-0.5f, 1, 0), Vector3.zero, CardLister.Demand("soul"));
        Bot.Shot(new Vector3(0.5f, 1, 0), Vector3.zero, CardLister.Demand("soul"));
        Play.Do("wait 1.5");
        Assert.Equal(4, a.HP);

        Clear();
        a = Put(Bot, "ogre", -4, 4); b = Put(Bot, "ogre", 4, 4);
        CrasherBase lord = Put(Me, "lord", 0, -3);
        // The CPU's bishop on lord must take lord off the field, and both ogres are expected at 2
        // HP afterwards.
        Cast(Bot, "bishop", lord);
        Assert.Equal(new[] { 2, 2 }, new[] { a.HP, b.HP });
        Assert.True(Gone(lord));
    }

    [Fact]
    public void CareAndShieldsGuardAndPiercerBreaks()
    {
        Boot();
        CrasherBase hurt = Put(Me, "knight", -4, -3), whole = Put(Me, "knight", 4, -3);
        // Only hurt is hit by flare before medic comes in, so the two knights show what medic does
        // to a hurt and to a whole one.
        Cast(Bot, "flare", hurt);
        Put(Me, "medic", 0, -4);
        Assert.Equal(new[] { 2, 5 }, new[] { hurt.HP, whole.HP });

        Clear();
        CrasherBase ally = Put(Me, "knight", -4, -1), guard = Put(Me, "guardian", 0, -4);
        Assert.True(ally.shield && guard.shield);
        // The ogre is shot down at 8 onto ally at (-4, -1); the shield must be used up while HP
        // stays 5.
        Put(Bot, "ogre", -4, 4, 0, -8, 1.5f);
        Assert.False(ally.shield);
        Assert.Equal(5, ally.HP);

        Clear();
        CrasherBase foe = Put(Bot, "knight", 0, 1);
        Put(Bot, "guardian", 4, 4);
        Assert.True(foe.shield);
        // piercer, shot up at 8 under the shielded foe, must break the shield and still bring HP
        // to 2.
        Put(Me, "piercer", 0, -4, 0, 8, 1.5f);
        Assert.False(foe.shield);
        Assert.Equal(2, foe.HP);

        Clear();
        CrasherBase rook = Put(Me, "rook", 0, -3);
        Assert.False(rook.shield);
        // rook's shield comes only with a phase; after Shield(false), the next phase must not
        // bring it back.
        Phase();
        Assert.True(rook.shield);
        rook.Shield(false);
        Phase();
        Assert.False(rook.shield);

        Clear();
        CrasherBase home = Put(Me, "knight", -4, -3), away = Put(Me, "knight", -4, 3);
        // The two knights differ only in y, and lycoris at (3, -3) must shield the one at y -3 but
        // not the one at y 3.
        Put(Me, "lycoris", 3, -3);
        Assert.True(home.shield);
        Assert.False(away.shield);

        Clear();
        Put(Me, "knight", -3, 0);
        CrasherBase saint = Put(Me, "saint", 0, -3);
        Assert.Equal("3/3/4", Stats(saint));
        Assert.True(saint.shield);
    }

    [Fact]
    public void SilenceStopsAbilities()
    {
        Boot();
        CrasherBase guard = Put(Bot, "guardian", 0, 3);
        Assert.True(guard.shield);
        // hush on the guardian must silence it and take its shield away.
        Cast(Me, "hush", guard);
        Assert.True(guard.Silenced);
        Assert.False(guard.shield);

        CrasherBase mine = Put(Me, "knight", -4, -3), theirs = Put(Bot, "knight", 4, 3);
        // jam, cast with no target, sets nISqed on Bot: Bot's knight is silenced, Me's is not, and
        // the CPU's titan placed next must leave mine at 5 HP.
        Cast(Me, "jam");
        Assert.True(Bot.CheckSuper(SuperField.nISqed));
        Assert.True(theirs.Silenced);
        Assert.False(mine.Silenced);
        Put(Bot, "titan", -3, 3);
        Assert.Equal(5, mine.HP);
    }

    [Fact]
    public void VirusSpreadsAndAntidoteCures()
    {
        Boot();
        CrasherBase carrier = Put(Bot, "carrier", -4, 1), g1 = Put(Bot, "gush", 0, 1), g2 = Put(Bot, "gush", 4, 1);
        Assert.True(carrier.Virus);
        // plague and sickle shot up at 8 into the gush row must infect both gush; a sickle at 12
        // from y -3 then removes g2.
        Put(Me, "plague", 0, -4, 0, 8, 1.5f);
        Put(Me, "sickle", 4, -4, 0, 8, 1.5f);
        Assert.True(g1.Virus && g2.Virus);
        Put(Me, "sickle", 4, -3, 0, 12, 1.5f);
        Assert.True(Gone(g2));

        CrasherBase clean = Put(Bot, "knight", -4, 4);
        // purge with no target must remove the infected carrier and g1 while the clean knight
        // stays.
        Cast(Me, "purge");
        Assert.True(Gone(carrier) && Gone(g1));
        Assert.False(Gone(clean));

        Clear();
        CrasherBase sick = Put(Me, "knight", -4, 0), touched = Put(Me, "knight", 4, 0);
        // sick is infected directly; healer shot into touched gives it an antidote but leaves sick
        // infected until cure.
        sick.Infected();
        Put(Me, "healer", 4, -4, 0, 8, 1.5f);
        Assert.True(touched.antidote);
        Assert.True(sick.Virus);
        Cast(Me, "cure");
        Assert.False(sick.Virus);
    }

    [Fact]
    public void DrawCardsFillTheHand()
    {
        Boot();
        int hand = Me.Hands.Count;
        CrasherBase ogre = Put(Me, "ogre", -4, -3);
        Cast(Bot, "bishop", ogre);
        // The CPU's bishop on Me's ogre must add one card to Me's hand.
        Assert.Equal(hand + 1, Me.Hands.Count);

        Put(Me, "reaper", 0, -3);
        Cast(Me, "bishop", Put(Bot, "knight", 4, 3));
        // With reaper on the field, Me's bishop removing a CPU knight must put relic last in Me's
        // hand.
        Assert.Equal("relic", Last(Me));

        Clear();
        Put(Bot, "soul", 0, 1);
        Put(Me, "scribe", 0, -4, 0, 8, 1.5f);
        Assert.Equal("soul", Last(Me));
        // scribe, shot up into the soul, must add soul, making three cards over the starting hand.
        Assert.Equal(hand + 3, Me.Hands.Count);
    }

    [Fact]
    public void SummonCardsSendOutCrashers()
    {
        Boot();
        Put(Me, "barracks", -4, -4, 0, 0, 1);
        // barracks is given 1 second and must bring out one pawn.
        Assert.Equal(1, Count(false, "pawn"));

        Clear();
        Cast(Me, "swarm");
        Play.Do("wait 0.5");
        Assert.Equal(3, Count(false, "pawn"));

        Clear();
        Me.Memory = 2;
        // miser brings no pawn with 2 memory and one with 3.
        Put(Me, "miser", -4, -4, 0, 0, 1);
        Assert.Equal(0, Count(false, "pawn"));
        Me.Memory = 3;
        Put(Me, "miser", 4, -4, 0, 0, 1);
        Assert.Equal(1, Count(false, "pawn"));

        Clear();
        // gate on the CPU's ogre must bring an ogre to Me's side.
        Cast(Me, "gate", Put(Bot, "ogre", 0, 3));
        Play.Do("wait 0.5");
        Assert.Equal(1, Count(false, "ogre"));

        Clear();
        Cast(Bot, "bishop", Put(Me, "phenomena", 0, -3));
        Play.Do("wait 0.5");
        // phenomena removed by the CPU's bishop must leave exactly one crasher of cost 3 on Me's
        // side.
        Assert.Single(CrashManager.CharaList.Where(c => !c.OtherSide && c.mywork.cost == 3));

        Clear();
        CrasherBase pawn = Put(Me, "pawn", -4, -4), knight = Put(Me, "knight", 4, -4);
        // captain at (0, -2) must raise the pawn to 2/4/3 and the knight to 4/4/5.
        Put(Me, "captain", 0, -2);
        Assert.Equal("2/4/3", Stats(pawn));
        Assert.Equal("4/4/5", Stats(knight));
    }

    [Fact]
    public void ChargerRushesAtAnEnemyComingNear()
    {
        Boot();
        CrasherBase charger = Put(Me, "charger", -3, -3);
        // The knight lands 3 from charger and is given 1.5 seconds; charger must have moved off x
        // -3, and the knight end at 3 HP.
        CrasherBase foe = Put(Bot, "knight", 0, -3, 0, 0, 1.5f);
        Assert.NotEqual(-3, charger.Pos.x);
        Assert.Equal(3, foe.HP);
    }

    [Fact]
    public void BounceCardsReturnCrashersOrKeepThem()
    {
        Boot();
        // rewind must send the CPU's ogre off the field and into the CPU's hand.
        Cast(Me, "rewind", Put(Bot, "ogre", 4, 3));
        Assert.Equal(0, Count(true, "ogre"));
        Assert.Equal("ogre", Last(Bot));

        int hand = Me.Hands.Count;
        // knight and stone both move down at 8; Me's hand must gain one card while stone stays on
        // the field.
        Put(Me, "knight", -4, -3, 0, -8);
        CrasherBase stone = Put(Me, "stone", 0, -3, 0, -8, 1.5f);
        Assert.Equal(hand + 1, Me.Hands.Count);
        Assert.False(Gone(stone));

        CrasherBase anchored = Put(Me, "knight", 4, -2);
        // anchored is sent down at 8 after anchor; it must stay on the field, and its atk after
        // the next phase is 5.
        Cast(Me, "anchor", anchored);
        anchored.Attack(new Vector3(0, -8, 0));
        Play.Do("wait 1.5");
        Assert.False(Gone(anchored));
        Phase();
        Assert.Equal(5, anchored.mywork.atk);

        Cast(Me, "cruel");
        // After cruel sets CruelFlow on Bot, rewind on a new ogre must put soul, not ogre, into
        // Bot's hand.
        Assert.True(Bot.CheckSuper(SuperField.CruelFlow));
        Cast(Me, "rewind", Put(Bot, "ogre", 4, 3));
        Assert.Equal("soul", Last(Bot));
    }

    [Fact]
    public void RiverTurnsBackAndCharmTakesControl()
    {
        Boot();
        Put(Me, "river", 0, 1);
        CrasherBase foe = Put(Bot, "knight", 0, 4, 0, -6, 1);
        // river at (0, 1) must turn the CPU's knight, shot down at 6 from y 4, so its y velocity
        // ends positive.
        Assert.True(foe.V.y > 0);

        CrasherBase ogre = Put(Bot, "ogre", 4, 3);
        Cast(Me, "charm", ogre);
        // charm must move the ogre to Me's side, clearing OtherSide.
        Assert.False(ogre.OtherSide);
    }

    [Fact]
    public void MemoryCardsAddMemory()
    {
        Boot();
        Put(Me, "battery", -4, -3);
        Phase();
        // After battery and one phase, Memory must be one above MaxMemory.
        Assert.Equal(Me.MaxMemory + 1, Me.Memory);

        Put(Me, "vulture", 0, -3);
        Me.Memory = 0;
        Cast(Me, "bishop", Put(Bot, "knight", 4, 3));
        // With vulture on the field and Memory at 0, Me's bishop removing a CPU knight must bring
        // Memory to 1.
        Assert.Equal(1, Me.Memory);
    }

    [Fact]
    public void FieldFlagsChangeTheRules()
    {
        Boot();
        Cast(Me, "redhot");
        CrasherBase mate = Put(Bot, "knight", 4, 3);
        // Under redhot the CPU's ogre, shot down at 8, must cost Me 4 life and also leave the
        // CPU's own knight at 1 HP.
        Put(Bot, "ogre", -4, -3, 0, -8, 1.5f);
        Assert.Equal(16, Me.Life);
        Assert.Equal(1, mate.HP);

        Clear();
        Cast(Me, "barrier");
        Cast(Bot, "flare", Put(Me, "ogre", -4, -3));
        // Under Me's barrier the CPU's flare must leave Me's ogre at 4, while Me's flare still
        // brings the CPU's ogre to 1.
        Assert.Equal(4, CrashManager.CharaList.Single().HP);
        Cast(Me, "flare", Put(Bot, "ogre", 4, 3));
        Assert.Equal(1, CrashManager.CharaList.Single(c => c.OtherSide).HP);
        Clear();
        Put(Me, "ogre", -4, 3, 0, 8, 1.5f);
        Assert.Equal(16, Bot.Life);
        Cast(Bot, "barrier");
        Put(Me, "ogre", 4, 3, 0, 8, 1.5f);
        // Me's ogre reaching the far wall costs Bot 4, from 20 to 16; after Bot's barrier the next
        // costs only 1, to 15.
        Assert.Equal(15, Bot.Life);

        Clear();
        Put(Me, "mute", -4, 1);
        Put(Me, "guadua", 4, 1);
        Put(Bot, "soul", -4, 4, 0, -6);
        Put(Bot, "soul", 4, 4, 0, -6, 1);
        // Two CPU souls shot down at 6 onto mute and guadua must set Silent and GuaDua on Bot.
        Assert.True(Bot.CheckSuper(SuperField.Silent) && Bot.CheckSuper(SuperField.GuaDua));

        Clear();
        Cast(Me, "dubtune");
        CrasherBase knight = Put(Me, "knight", -4, -3);
        Cast(Me, "chorus");
        Assert.Equal("6/4/7", Stats(knight));
        Put(Me, "battery", 4, -3);
        Phase();
        // After battery and a phase, Clock(6, 4) shifts the clock by 10 seconds and lets 0.1
        // seconds run; with dubtune Memory must end two above MaxMemory.
        Clock(6, 4);
        Play.Do("wait 0.1");
        Clock(0, 600);
        Assert.Equal(Me.MaxMemory + 2, Me.Memory);

        Clear();
        Cast(Me, "requiem");
        int hand = Me.Hands.Count;
        Cast(Bot, "bishop", Put(Me, "knight", 0, -3));
        // Under requiem Me's knight removed by the CPU's bishop must add one card to Me's hand.
        Assert.Equal(hand + 1, Me.Hands.Count);
    }

    [Fact]
    public void StatCardsRaiseWhenTheirConditionHolds()
    {
        Boot();
        CrasherBase knight = Put(Me, "knight", -4, -4);
        Put(Me, "conductor", 0, -4);
        // conductor must raise the knight's atk to 5.
        Assert.Equal(5, knight.mywork.atk);

        // scout, moving sideways at 8, must have speed 6.
        CrasherBase scout = Put(Me, "scout", 4, -1, 8, 0, 1);
        Assert.Equal(6, scout.mywork.speed);

        Clear();
        CrasherBase front = Put(Me, "vanguard", -4, 2), back = Put(Me, "vanguard", 4, -2);
        // vanguard at y 2 must have atk 5 and the one at y -2 atk 3.
        Assert.Equal(new[] { 5, 3 }, new[] { front.mywork.atk, back.mywork.atk });

        Clear();
        Put(Me, "knight", -3, -4.5f);
        Put(Me, "knight", -3, 0);
        // bloom, placed with two knights on Me's side, must come out 3/4/5.
        Assert.Equal("3/4/5", Stats(Put(Me, "bloom", 2, -2)));

        Clear();
        CrasherBase plain = Put(Me, "joker", -4, -3);
        Me.AddHand(CardLister.MakeCard("mono"), false);
        CrasherBase joker = Put(Me, "joker", 4, -3);
        // joker with no card in hand besides those dealt has atk 2; with mono added it has 4.
        Assert.Equal(new[] { 2, 4 }, new[] { plain.mywork.atk, joker.mywork.atk });

        Clear();
        CrasherBase mourner = Put(Me, "mourner", -4, -3);
        Cast(Bot, "bishop", Put(Me, "knight", 4, -3));
        // After an ally is removed by the CPU's bishop mourner is 3/3/4; chorus makes it 4/3/5.
        Assert.Equal("3/3/4", Stats(mourner));
        Cast(Me, "chorus");
        Assert.Equal("4/3/5", Stats(mourner));
    }

    [Fact]
    public void ConditionsNumbersAndShapesFollowTheirSettings()
    {
        Boot();
        var rules = new GameObject("Rules");
        var power = rules.AddComponent<NumberStats>().Set("target", rules.AddComponent<TargetSrc>().Set("rangeType", RangeType.EnemyAll))
            .Set("kind", StatsKind.Power).Set("calcer", Calcer.Max);
        // The largest power over an EnemyAll source must be 0 while no crasher stands on the
        // field.
        Assert.Equal(0, power.Num(new TaskInfo { otherside = true }));

        CrasherBase sick = Put(Bot, "knight", -4, 4), well = Put(Bot, "knight", 4, 4);
        sick.Infected();
        var virus = rules.AddComponent<IferVirus>().Set("anti", true);
        // IferVirus with anti set must be false for the infected knight and true for the other.
        Assert.Equal(new[] { false, true }, new[] { virus.Task(new TaskInfo { opp = sick }), virus.Task(new TaskInfo { opp = well }) });

        Me.Memory = 2;
        Bot.Memory = 5;
        var theirs = rules.AddComponent<NumberMemory>().Set("psk", NumberMemory.PlayerStateKind.Memory).Set("otherside", true);
        // With otherside set, NumberMemory must read Bot's 5, not Me's 2.
        Assert.Equal(5, theirs.Num(new TaskInfo()));

        var cross = rules.AddComponent<FilterRange>().Set("morph", FilterRange.Morph.Cross).Set("range", 1f)
            .Set("src", rules.AddComponent<TargetSrc>().Set("rangeType", RangeType.All));
        // A Cross of range 1 at (-4, 1) must take sick at (-4, 4), which shares its x, and not
        // well at (4, 4).
        Assert.Equal(new[] { sick }, cross.Calc(new TaskInfo { pos = new Vector3(-4, 1, 0) }));
    }

    [Fact]
    public void CopyCardsTakeOtherStats()
    {
        Boot();
        Assert.Equal("2/1/3", Stats(Put(Me, "turner", -4, -4)));
        // Alone on the field, turner is 2/1/3 and mirror 1/3/3.
        Assert.Equal("1/3/3", Stats(Put(Me, "mirror", 4, -4)));

        Clear();
        Put(Bot, "ogre", -4, 3);
        Put(Bot, "soul", 4, 3);
        CrasherBase mirror = Put(Me, "mirror", 0, -4);
        // With the CPU's ogre and soul on the field, mirror must come out 4/3/5.
        Assert.Equal("4/3/5", Stats(mirror));

        Clear();
        CrasherBase ogre = Put(Bot, "ogre", -3, 1);
        CrasherBase mimic = Put(Me, "mimic", -3, -4, 0, 8, 1.5f);
        // mimic, shot up into the ogre, takes atk 4 and maxhp 5; grooge does the same and leaves
        // the foe at atk 3 and maxhp 4.
        Assert.Equal(new[] { 4, 5 }, new[] { mimic.mywork.atk, mimic.mywork.maxhp });
        CrasherBase foe = Put(Bot, "ogre", 3, 1);
        CrasherBase grooge = Put(Me, "grooge", 3, -4, 0, 8, 1.5f);
        Assert.Equal(new[] { 4, 5, 3, 4 }, new[] { grooge.mywork.atk, grooge.mywork.maxhp, foe.mywork.atk, foe.mywork.maxhp });
    }

    [Fact]
    public void MarkersChangeHowCrashersAreTreated()
    {
        Boot();
        CrasherBase ghost = Put(Bot, "ghost", -4, 4), shade = Put(Bot, "shade", 4, 4);
        Cast(Me, "spark", ghost);
        Cast(Me, "bishop", ghost);
        // spark and bishop on ghost must leave it at 3 HP and still on the field.
        Assert.Equal(3, ghost.HP);
        Assert.False(Gone(ghost));
        // The CPU's shade is hidden, Me's is not, and a look while pressing Me's shade shows
        // Shade.
        Assert.True(shade.Hidden);
        Assert.False(Put(Me, "shade", 4, -4).Hidden);
        Assert.Contains("Shade", Play.Output("press shade(Clone)#2", "look", "release"));
        Put(Me, "phantom", -4, -4);
        // A look while pressing phantom must not show Phantom.
        Assert.DoesNotContain("Phantom", Play.Output("press phantom(Clone)", "look", "release"));

        Clear();
        CrasherBase warp = Put(Me, "warp", 4, -4, 4, 0, 1.5f), scout = Put(Me, "scout", 4, -1, 4, 0, 1.5f);
        // warp and scout both start at x 4 moving right at 4; warp must end left of 0 and scout
        // right of it.
        Assert.True(warp.Pos.x < 0 && scout.Pos.x > 0);

        Clear();
        CrasherBase mate = Put(Me, "knight", 0, -1), loner = Put(Me, "loner", 0, -4, 0, 8, 1.5f);
        Assert.Equal(-1, mate.Pos.y);
        // loner, shot up at 8 through mate's column, must pass beyond y 0 while mate stays at y
        // -1.
        Assert.True(loner.Pos.y > 0);

        Clear();
        Put(Me, "signal", -4, -1);
        // With signal on Me's side, the CPU's knight shot down at 8 must still be above y 0 after
        // 1.5 seconds.
        Assert.True(Put(Bot, "knight", 4, 3, 0, -8, 1.5f).Pos.y > 0);
    }

    [Fact]
    public void DamageCalculatorsChangeHitsTakenAndDealt()
    {
        Boot();
        var got = new List<string>();
        // With from 0, the CPU's knight stands at (0, 1) and job is shot up at 8 from y -4 after
        // setup, which then gets null; otherwise job stands at (0, -1) and the knight comes from y
        // from, moving down at 8 if from is above 0 and up at 8 if below, so -5 strikes from
        // behind.
        void Taken(string code, float from, Action<CrasherBase> setup = null)
        {
            Clear();
            CrasherBase job = from == 0 ? null : Put(Me, code, 0, -1);
            if (from == 0) Put(Bot, "knight", 0, 1);
            setup?.Invoke(job);
            if (from == 0) job = Put(Me, code, 0, -4, 0, 8, 1.5f);
            else Put(Bot, "knight", 0, from, 0, from > 0 ? -8 : 8, 1.5f);
            // Records code and job's HP after the hit; Clock(0, 600) undoes any clock set in
            // setup.
            got.Add(code + " " + job.HP);
            Clock(0, 600);
        }
        // job at (0, -4) attacks up at 8 into a titan at (0, 1.5); damage dealt is read as 12
        // minus the titan's HP, so "iref 7" means it was left at 5.
        void Dealt(string code, Action<CrasherBase> setup = null)
        {
            Clear();
            CrasherBase bag = Put(Bot, "titan", 0, 1.5f);
            CrasherBase job = Put(Me, code, 0, -4);
            setup?.Invoke(job);
            job.Attack(new Vector3(0, 8, 0));
            Play.Do("wait 1");
            got.Add(code + " " + (12 - bag.HP));
            Clock(0, 600);
        }
        Taken("gock", 3);
        Taken("gush", 3);
        Taken("mono", 3);
        Taken("flying", 3, j => j.Infected());
        Taken("chimera", 3);
        Taken("chimera", -5);
        Taken("vulger", 3);
        Taken("vulger", 3, j => Clock(80, 20));
        Taken("simurgh", 3, j => { Me.Memory = 5; Bot.Memory = 1; });
        Taken("doom", 3, j => Bot.Memory = 2);
        Taken("stig", 3);
        Taken("stig", 0);
        Dealt("iref");
        Dealt("memoria");
        Dealt("memoria", j => Clock(80, 20));
        Dealt("dtoaman", j => { Cast(Bot, "spark", j); Cast(Bot, "spark", j); });
        Dealt("doom", j => Me.Memory = 3);
        // The entries follow the call order: twelve from Taken, then five from Dealt.
        Assert.Equal(new[] { "gock 3", "gush 4", "mono 9", "flying 1", "chimera 4", "chimera 0", "vulger 3", "vulger -1", "simurgh 6", "doom 4",
            "stig 0", "stig 4", "iref 7", "memoria 3", "memoria 6", "dtoaman 2", "doom 3" }, got);
    }
}
