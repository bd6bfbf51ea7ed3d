// The card library (CardLister's seven groups, each card a GameObject named by its code with its ability
// components wired as a prefab would be) and the seed of a new NCMB store: CardLib records and the common decks.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using NCMB;
using UnityEngine;

public static class Cards
{
    /// <summary>
    /// The order here fixes group indexes everywhere. Index 0, "common", is shared: Seed builds
    /// decks only for indexes 1–6, and each deck mixes its own class with common. Each group's
    /// GameObject name also becomes the card's "class" in the store.
    /// </summary>
    static readonly string[] classes = { "common", "stigma", "nISq", "zunu", "lyco", "tre", "mold" };
    /// <summary>
    /// The group GameObject that Card puts new cards under. Groups reassigns it before each class
    /// block, so a card lands in whichever group was set last.
    /// </summary>
    static GameObject at;
    /// <summary>
    /// A blank 64×64 sprite shared by every card as mytex and by every crasher as face. Groups
    /// makes a new one on each call.
    /// </summary>
    static Sprite art;

    /// <summary>
    /// Builds one child per class under parent, in classes order, fills each with its cards, and
    /// returns their transforms. Battle.Build and Seed each call it, and every call makes a full
    /// new set of cards.
    /// </summary>
    public static Transform[] Groups(GameObject parent)
    {
        art = Sprite.Create(new Texture2D(64, 64) { name = "blank" }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        Transform[] g = classes.Select(n => parent.Child(n).transform).ToArray();
        TaskTrigger Stand = TaskTrigger.Stand, Attack = TaskTrigger.Attack, Method = TaskTrigger.Method;

        at = g[0].gameObject;
        // Spark: a targeted spell that deals the NumberFix of 1 on Method. A hidden "fx" child is
        // handed to a TaskFlavor that fires on FastMethod.
        CardBase c = Spell<MethodCard>("spark", "Spark", 0, "Deals 1 damage to the target.", true);
        Task<TaskDamage>(c, Method, "num", Fix(c, 1));
        GameObject fx = Child(c, "fx").gameObject;
        fx.SetActive(false);
        Task<TaskFlavor>(c, TaskTrigger.FastMethod, "kore", fx);
        c = Crash("scout", "Scout", 1, 1, 5, 2, "Gains 1 speed when it bounces off a wall.");
        // The Ifer sits on the card itself, while the TaskChangeState sits on a child named
        // "TaskChangeState". Up(0,1,0) gives +1 speed when the card bounces.
        Task<CardTaskIf>(c, TaskTrigger.Bound, "ifer", Add<Ifer>(c), "to", Sub<TaskChangeState>(c, "states", Up(0, 1, 0)));
        // A plain CardTask on Stand, plus CalcExer and TargetBase components with no fields set.
        Task<CardTask>(c, Stand);
        Add<CalcExer>(c); Add<TargetBase>(c);
        c = Crash("medic", "Medic", 2, 1, 3, 3, "Stand: heals its allies 1.");
        // Arguments run before the call, so this TargetSrc and NumberFix are extra components on
        // the card, each referenced only by the field it is passed to.
        Task<TaskCare>(c, Stand, "targets", Src(c, RangeType.AllayAll), "num", Fix(c, 1));
        c = Crash("rook", "Rook", 3, 2, 3, 4, "At its first phase: gains a shield.");
        // The TaskShield lives on a child, but its Self TargetSrc is added to the card itself,
        // because Src gets c, not the child.
        Task<TaskOncer>(c, TaskTrigger.Phase, "to", Sub<TaskShield>(c, "targets", Src(c, RangeType.Self)));
        c = Crash("ogre", "Ogre", 4, 4, 3, 5, "Death: draw a card.");
        Task<TaskDraw>(c, TaskTrigger.Death);
        c = Crash("knight", "Knight", 5, 4, 4, 5, "Sync: gains 1 power.");
        Task<TaskChangeState>(c, TaskTrigger.Sync, "targets", Src(c, RangeType.Self), "states", Up(1, 0, 0));
        c = Spell<MethodCard>("bishop", "Bishop", 6, "Destroys the target.", true);
        Task<TaskBreak>(c, Method);
        // Giant is kept so Hunter's IferTargetIs can point at it across groups. Its size is 4
        // instead of the default 2.
        var giant = Crash("giant", "Giant", 7, 6, 3, 9, "Stand: deals 2 damage to the enemies around it.", Rarity.Normal, 4);
        c = giant;
        // Damage 2 to the enemies that a circular FilterRange of radius 2 picks from all enemies.
        Task<TaskDamage>(c, Stand, "targets", Add<FilterRange>(c, "morph", FilterRange.Morph.Circle, "src", Src(c, RangeType.EnemyAll), "range", 2f), "num", Fix(c, 2));
        c = Crash("titan", "Titan", 8, 8, 3, 12, "Stand: deals each enemy 1 damage for each of its allies.", Rarity.Ruler, 4);
        // The damage number is a NumberStats: Calcer.Sum of StatsKind.One over all allies.
        Task<TaskDamage>(c, Stand, "targets", Src(c, RangeType.EnemyAll), "num", Add<NumberStats>(c, "target", Src(c, RangeType.AllayAll), "kind", StatsKind.One, "calcer", Calcer.Sum));
        // Token and Secret cards such as Soul and Relic are saved to the store but kept out of
        // Seed's decks. Relic is referenced by Reaper.
        Crash("soul", "Soul", 1, 1, 3, 1, "A bounced soul.", Rarity.Token);
        var relic = Crash("relic", "Relic", 2, 2, 3, 2, "Only a Reaper brings it.", Rarity.Secret);
        c = Spell<MethodCard>("nova", "Nova", 3, "Deals 2 damage to every enemy.");
        // Version.V2 keeps Nova out of the decks, which take only V1 cards.
        c.version = Version.V2;
        Task<TaskDamage>(c, Method, "targets", Src(c, RangeType.EnemyAll), "num", Fix(c, 2));

        at = g[1].gameObject;
        Add<StigmaJob>(Crash("stig", "Stigma", 3, 3, 4, 4, "Takes no damage while it moves."));
        Add<GockJob>(Crash("gock", "Gock", 4, 3, 3, 6, "Takes 1 less damage."));
        Add<IrefJob>(Crash("iref", "Iref", 5, 0, 3, 7, "Its power is its life."));
        c = Crash("charger", "Charger", 2, 2, 4, 3, "Assault: rushes at the enemy.");
        // Task returns the typed TaskRush, so assaultRange can be set directly. The rush vector is
        // 8 units along +x.
        Task<TaskRush>(c, TaskTrigger.Assault, "vec", Vector3.right * 8).assaultRange = 2;
        c = Crash("guardian", "Guardian", 4, 2, 3, 5, "Stand: shields its allies.");
        Task<TaskShield>(c, Stand, "targets", Src(c, RangeType.AllayAll));
        c = Spell<MethodCard>("flare", "Flare", 3, "Deals the target damage equal to its power.", true);
        Task<TaskDamage>(c, Method, "num", Add<NumberStats>(c, "target", Src(c, RangeType.Target), "kind", StatsKind.Power, "calcer", Calcer.Sum));
        // Barrier is not a TaskSetField, so Field adds a new one on the Method trigger.
        Field(Spell<MethodCard>("barrier", "Barrier", 5, "Your crashers take at most 1 damage."), Target.Self, SuperField.Barriar);
        Field(Spell<MethodCard>("redhot", "Red Hot", 6, "An enemy crasher that hits you burns the enemy's side too, and your traps wake."), Target.Target, SuperField.RedHot);
        c = Crash("vanguard", "Vanguard", 3, 3, 4, 3, "Stand in the enemy field: gains 2 power.");
        // IferField with anti set, around a child change of +2 power.
        Task<CardTaskIf>(c, Stand, "ifer", Add<IferField>(c, "anti", true), "to", Sub<TaskChangeState>(c, "states", Up(2, 0, 0)));

        at = g[2].gameObject;
        Add<ChimeraJob>(Crash("chimera", "Chimera", 4, 3, 4, 4, "Hurt only by crashers that hit it from behind."));
        Add<SimurghEx>(Crash("simurgh", "Simurgh", 6, 5, 3, 6, "Takes no damage while you have more memory."));
        Task<TaskSilence>(Spell<MethodCard>("hush", "Hush", 2, "Silences the target.", true), Method);
        Task<TaskMindChange>(Spell<MethodCard>("charm", "Charm", 7, "Takes control of the target.", true), Method);
        Task<TaskShieldBreak>(Crash("piercer", "Piercer", 3, 3, 4, 3, "Attack: breaks the shield of its foe."), Attack);
        Add<NoVisible>(Crash("shade", "Shade", 2, 2, 3, 2, "Hidden from the enemy."));
        Add<CantCheck>(Crash("phantom", "Phantom", 1, 1, 4, 2, "Cannot be looked at."));
        c = Crash("scribe", "Scribe", 3, 2, 3, 3, "Defeat: takes a copy of the defeated card.");
        // Scribe's TaskDraw takes its superBase from a Target TargetSrc on Defeat.
        Task<TaskDraw>(c, TaskTrigger.Defeat, "superBase", Src(c, RangeType.Target));
        Field(Spell<MethodCard>("jam", "Jam", 5, "Silences the enemy's crashers."), Target.Target, SuperField.nISqed);
        Field(Spell<TrapCard>("mute", "Mute", 3, "Trap: the enemy cannot use methods."), Target.Target, SuperField.Silent);
        c = Crash("hunter", "Hunter", 4, 3, 3, 4, "Attack a Giant: deals it 4 damage.");
        Task<CardTaskIf>(c, Attack, "ifer", Add<IferTargetIs>(c, "kore", giant), "to", Sub<TaskDamage>(c, "num", Fix(c, 4)));

        at = g[3].gameObject;
        // Pawn is a Token kept for Barracks, Swarm, Miser and Captain.
        var pawn = Crash("pawn", "Pawn", 1, 1, 3, 2, "A soldier.", Rarity.Token);
        c = Crash("barracks", "Barracks", 4, 1, 2, 5, "Stand: sends out a Pawn.");
        // The Pawn appears offset 1.5 up with a velocity of 4 up.
        Task<TaskSummon>(c, Stand, "kore", pawn, "offset", Vector3.up * 1.5f, "v", Vector3.up * 4);
        c = Spell<MethodCard>("swarm", "Swarm", 5, "Sends out 3 Pawns.");
        // CardTaskFor repeats its child TaskSummon the NumberFix count, here 3, with lag set.
        Task<CardTaskFor>(c, Method, "num", Fix(c, 3), "to", Sub<TaskSummon>(c, "kore", pawn, "v", Vector3.up * 6, "lag", true));
        Add<GushJob>(Crash("gush", "Gush", 3, 2, 3, 5, "Takes only 1 damage from a hit."));
        Task<RaggamurJob>(Crash("raggamur", "Raggamur", 2, 2, 3, 3, "Does nothing special."), Stand);
        c = Crash("battery", "Battery", 1, 0, 3, 2, "Phase: you gain 1 memory.");
        // Adds the NumberFix of 1 to the player's own memory each phase.
        Task<TaskSetMemory>(c, TaskTrigger.Phase, "style", ChangeStyle.Add, "target", Target.Self, "memory", Fix(c, 1));
        Task<PhenomenaTask>(Crash("phenomena", "Phenomena", 5, 2, 3, 4, "Death: plays a cost 3 crasher from your deck."), TaskTrigger.Death);
        c = Spell<MethodCard>("gate", "Gate", 6, "Sends out a copy of the target.", true);
        // Gate summons with superDest taken from the target and absolute set.
        Task<TaskSummon>(c, Method, "superDest", Src(c, RangeType.Target), "absolute", true, "v", Vector3.up * 6);
        Add<NoWithin>(Crash("loner", "Loner", 2, 3, 4, 2, "Does not sync with its allies."));
        c = Crash("miser", "Miser", 3, 2, 3, 3, "Stand with 3 memory or more: sends out a Pawn.");
        // Miser compares its memory (a1) with 3 (a2) using GreaterEqual. It summons a Pawn when
        // that holds; otherwise it runs a CardSingleTask child with nothing set.
        Task<CardTaskIf>(c, Stand, "ifer", Add<IferHikaku>(c, "a1", Add<NumberMemory>(c, "psk", NumberMemory.PlayerStateKind.Memory), "a2", Fix(c, 3), "opr", IferHikaku.Operator.GreaterEqual),
            "to", Sub<TaskSummon>(c, "kore", pawn, "v", Vector3.up * 4), "elseto", Sub<CardSingleTask>(c));
        c = Crash("captain", "Captain", 6, 3, 3, 6, "Stand: your Pawns gain 1 power, speed and life.");
        // FilterTargetIs keeps only allies that are the Pawn; Up(1,1,1) adds one each to power,
        // speed and life.
        Task<TaskChangeState>(c, Stand, "targets", Add<FilterTargetIs>(c, "kore", pawn, "src", Src(c, RangeType.AllayAll)), "states", Up(1, 1, 1));

        at = g[4].gameObject;
        Add<MemoriaJob>(Crash("memoria", "Memoria", 4, 3, 3, 5, "Double power late in the phase."));
        Add<VulgerJob>(Crash("vulger", "Vulger", 3, 4, 3, 3, "Takes no damage early in the phase."));
        Task<BlessTask>(Crash("saint", "Saint", 3, 1, 3, 4, "Stand: blessed by the allies around it."), Stand);
        c = Crash("conductor", "Conductor", 4, 2, 3, 4, "Stand: its allies sync.");
        Task<TaskRiseSync>(c, Stand, "targets", Src(c, RangeType.AllayAll));
        c = Crash("healer", "Healer", 2, 1, 3, 3, "Antidoted. Sync: cures the ally it touches.");
        Add<Antidoted>(c);
        Task<TaskAntiDote>(c, TaskTrigger.SyncPlus);
        c = Spell<MethodCard>("cure", "Cure", 2, "Your crashers get the antidote.");
        Task<TaskAntiDote>(c, Method, "targets", Src(c, RangeType.AllayAll));
        c = Spell<MethodCard>("chorus", "Chorus", 5, "Your crashers gain 1 power and 1 life.");
        Task<TaskChangeState>(c, Method, "targets", Src(c, RangeType.AllayAll), "states", Up(1, 0, 1));
        c = Spell<MethodCard>("dubtune", "Dub Tune", 6, "Your stat changes double, and a second phase call.");
        // Both entries are TaskSetField children, so Field sets their fields without adding a new
        // task. Their trigger is not set here, since only CardTaskTuple gets Method.
        Task<CardTaskTuple>(c, Method, "tasks", new CardTask[] { Field(Sub<TaskSetField>(c), Target.Self, SuperField.DubTune), Field(Sub<TaskSetField>(c), Target.Self, SuperField.DoublePhase) });
        // With both flags true, Anchor is targeted, ally-only, and gets the ToAllay CPU hint.
        c = Spell<MethodCard>("anchor", "Anchor", 3, "Your target cannot bounce and gains 1 power each phase.", true, true);
        // The "take" child holds a hidden TaskChangeState (+1 power on Phase) and a NoBounceGive.
        // Anchor's TaskTake is handed it as kore.
        var take = Task<TaskChangeState>(Child(c, "take"), TaskTrigger.Phase, "states", Up(1, 0, 0));
        take.gameObject.SetActive(false);
        take.gameObject.AddComponent<NoBounceGive>();
        Task<TaskTake>(c, Method, "kore", take);
        c = Crash("bloom", "Bloom", 4, 2, 3, 4, "Stand between allies above and below: gains 1 to all.");
        Task<CardTaskIf>(c, Stand, "ifer", Add<IferScenes>(c, "sub", ScenesSub.Nature), "to", Sub<TaskChangeState>(c, "states", Up(1, 1, 1)));
        c = Crash("lycoris", "Lycoris", 8, 5, 3, 9, "Stand: shields each ally in your field.", Rarity.Ruler, 4);
        // TaskSrcRiser gets a FilterField over all allies as src and a child TaskShield with no
        // targets as to.
        Task<TaskSrcRiser>(c, Stand, "src", Add<FilterField>(c, "src", Src(c, RangeType.AllayAll)), "to", Sub<TaskShield>(c));

        at = g[5].gameObject;
        c = Crash("mono", "Mono", 4, 1, 4, 9, "Takes no damage from hits. Stand untouched: deals the nearest enemy 3.");
        Add<MonoJob>(c);
        Task<CardTaskIf>(c, Stand, "ifer", Add<IferMono>(c), "to", Sub<TaskDamage>(c, "targets", Src(c, RangeType.NearEnemy), "num", Fix(c, 3)));
        // Mono's CrashWorks is kept for Joker's IferHaveCard check.
        var mono = c.GetComponent<CrashWorks>();
        Add<FLyingJob>(Crash("flying", "FLying", 3, 3, 5, 3, "Takes 2 less damage while infected."));
        Task<TaskCopy>(Crash("mimic", "Mimic", 3, 1, 3, 3, "Attack: copies its foe's stats."), Attack);
        Task<TaskLikeHand>(Crash("turner", "Turner", 2, 3, 2, 1, "Stand: its life takes its power, its power its speed, its speed its life."), Stand);
        c = Crash("mirror", "Mirror", 4, 1, 3, 3, "Stand: copies the stats of the strongest enemy.");
        // Mirror fires only when the enemies' summed StatsKind.One is Greater than a NumberBase
        // with no fields set. It then copies stats from the HighEnemy source.
        Task<CardTaskIf>(c, Stand, "ifer", Add<IferHikaku>(c, "a1", Add<NumberStats>(c, "target", Src(c, RangeType.EnemyAll), "kind", StatsKind.One, "calcer", Calcer.Sum), "a2", Add<NumberBase>(c), "opr", IferHikaku.Operator.Greater),
            "to", Sub<TaskStateCopy>(c, "src", Src(c, RangeType.HighEnemy)));
        Task<GroogeTask>(Crash("grooge", "Grooge", 5, 3, 3, 4, "Attack: swaps stats with its foe."), Attack);
        Task<TaskBounce>(Spell<MethodCard>("rewind", "Rewind", 3, "Returns the target to its owner's hand.", true), Method);
        Task<RiverTask>(Spell<TrapCard>("river", "River", 2, "Trap: turns back the crasher that springs it."), Method);
        Add<NoWall>(Crash("warp", "Warp", 2, 2, 4, 2, "Passes through the side walls."));
        c = Crash("signal", "Signal", 4, 1, 3, 5, "Standing, it turns back enemies crossing its line.");
        // SignalMaster gets the card's own "fumikiri" child object and the card itself as mywork.
        Add<SignalMaster>(c, "fumikiri", Child(c, "fumikiri").gameObject, "mywork", c);
        Field(Spell<TrapCard>("guadua", "GuaDua", 1, "Trap: the enemy's numbers go wild."), Target.Target, SuperField.GuaDua);
        Field(Spell<MethodCard>("cruel", "Cruel Flow", 4, "Enemy crashers that bounce back become Souls."), Target.Target, SuperField.CruelFlow);
        c = Crash("joker", "Joker", 3, 2, 3, 3, "Stand with a Mono in hand: gains 2 power.");
        Task<CardTaskIf>(c, Stand, "ifer", Add<IferHaveCard>(c, "kore", mono), "to", Sub<TaskChangeState>(c, "states", Up(2, 0, 0)));
        // T.R.E. is a Ruler of size 3 whose Trapping task deals 1 to every enemy.
        c = Crash("trex", "T.R.E.", 7, 4, 4, 6, "Comes out from your hand when your trap springs; on the field, deals each enemy 1 each time one springs.", Rarity.Ruler, 3);
        Task<TaskDamage>(c, TaskTrigger.Trapping, "targets", Src(c, RangeType.EnemyAll), "num", Fix(c, 1));

        at = g[6].gameObject;
        Add<DoomJob>(Crash("doom", "Doom", 6, 2, 3, 6, "Its power is your memory; it takes the enemy's memory as damage."));
        Add<DtoaManWork>(Crash("dtoaman", "DtoaMan", 5, 0, 3, 8, "Its power is the life it has lost."));
        Add<Virused>(Crash("carrier", "Carrier", 2, 2, 3, 3, "Starts infected."));
        Task<TaskVirus>(Crash("plague", "Plague", 3, 2, 3, 4, "Attack: infects its foe."), Attack);
        Add<NoFact>(Crash("ghost", "Ghost", 4, 2, 4, 3, "Cannot be damaged or destroyed by effects."));
        c = Crash("mourner", "Mourner", 3, 2, 3, 3, "When an ally dies: gains 1 power and 1 life.");
        Task<TaskChangeState>(c, TaskTrigger.DeadAllay, "targets", Src(c, RangeType.Self), "states", Up(1, 0, 1));
        // Reaper's TaskDraw on DeadEnemy gets the Secret Relic as baser.
        Task<TaskDraw>(Crash("reaper", "Reaper", 5, 3, 3, 5, "When an enemy dies: a Relic comes to your hand."), TaskTrigger.DeadEnemy, "baser", relic);
        c = Crash("vulture", "Vulture", 2, 1, 4, 2, "When any crasher dies: you gain 1 memory.");
        Task<TaskSetMemory>(c, TaskTrigger.DeadBoth, "style", ChangeStyle.Add, "target", Target.Self, "memory", Fix(c, 1));
        c = Spell<MethodCard>("purge", "Purge", 4, "Destroys every infected enemy.");
        Task<TaskBreak>(c, Method, "targets", Add<FilterVirus>(c, "src", Src(c, RangeType.EnemyAll)));
        c = Crash("sickle", "Sickle", 4, 3, 3, 4, "Attack: destroys an infected foe, else infects it.");
        // An IferVirus splits Sickle's Attack between a child TaskBreak and a child TaskVirus.
        Task<CardTaskIf>(c, Attack, "ifer", Add<IferVirus>(c), "to", Sub<TaskBreak>(c), "elseto", Sub<TaskVirus>(c));
        Field(Spell<MethodCard>("requiem", "Requiem", 3, "You draw when your crashers die."), Target.Self, SuperField.RequiemField);
        Add<NoBounce>(Crash("stone", "Stone", 1, 1, 2, 4, "Does not bounce back to your hand."));
        // Both Zended and Ruler rarities get a single copy per deck in Seed.
        c = Crash("lord", "Mold Lord", 8, 6, 3, 10, "Death: deals each enemy 3.", Rarity.Zended, 4);
        Task<TaskDamage>(c, TaskTrigger.Death, "targets", Src(c, RangeType.EnemyAll), "num", Fix(c, 3));
        return g;
    }

    /// <summary>
    /// Gets a child of at named by the code and fills the fields every card shares. The code lives
    /// on only as the GameObject name, which Seed saves as "code".
    /// </summary>
    static T Card<T>(string code, string name, int cost, string text, Rarity rarity) where T : CardBase
    {
        var c = at.Child<T>(code);
        c.myname = name; c.cost = cost; c.describe = text; c.rarity = rarity; c.mytex = art;
        return c;
    }

    static CrashWorks Crash(string code, string name, int cost, int atk, int speed, int hp, string text, Rarity rarity = Rarity.Normal, float size = 2)
    {
        var c = Card<CrashWorks>(code, name, cost, text, rarity);
        // Starting and maximum life are both set from hp.
        c.atk = atk; c.speed = speed; c.maxhp = c.hp = hp; c.size = size; c.face = art;
        return c;
    }

    /// <summary>
    /// Spell rarity is always Normal. The CPU hint follows only the ally flag, so a targeted spell
    /// without it gets ToEnemy.
    /// </summary>
    static T Spell<T>(string code, string name, int cost, string text, bool target = false, bool ally = false) where T : MethodCard
    {
        var c = Card<T>(code, name, cost, text, Rarity.Normal);
        c.needTarget = target; c.onlyalley = ally; c.cpuThink = ally ? MethodCard.CPUMethod.ToAllay : MethodCard.CPUMethod.ToEnemy;
        return c;
    }

    /// <summary>
    /// Reads f as name/value pairs: f[0] names the field for f[1], and so on. An odd count fails at
    /// f[i+1], and a non-string name fails its cast. An empty f adds the component with nothing
    /// set.
    /// </summary>
    static T Add<T>(Component on, params object[] f) where T : Component
    {
        var a = on.gameObject.AddComponent<T>();
        for (int i = 0; i < f.Length; i += 2) a.Set((string)f[i], f[i + 1]);
        return a;
    }

    /// <summary>
    /// The trigger is set after the fields, and the task is returned typed so callers can set more,
    /// as Charger does.
    /// </summary>
    static T Task<T>(Component on, TaskTrigger trigger, params object[] f) where T : CardTask
    {
        var t = Add<T>(on, f);
        t.trigger = trigger;
        return t;
    }

    static Transform Child(Component on, string name) { return on.gameObject.Child(name).transform; }
    /// <summary>
    /// The child is named after the type, so Sub&lt;TaskDamage&gt; makes or uses a child called
    /// "TaskDamage". Fields still come from the same pairs as Add.
    /// </summary>
    static T Sub<T>(Component on, params object[] f) where T : Component { return Add<T>(Child(on, typeof(T).Name), f); }
    static NumberFix Fix(Component on, int n) { return Add<NumberFix>(on, "num", n); }
    static TargetSrc Src(Component on, RangeType r) { return Add<TargetSrc>(on, "rangeType", r); }
    /// <summary>
    /// Builds an additive change; for example, Up(1,0,1) means +1 power and +1 life.
    /// </summary>
    static ChangeState Up(int power, int speed, int life) { return new ChangeState { style = ChangeStyle.Add, power = power, speed = speed, life = life }; }

    /// <summary>
    /// Reuses on when it is already a TaskSetField; otherwise adds one on Method. Either way, the
    /// target, next = true and the field kind are set.
    /// </summary>
    static TaskSetField Field(Component on, Target target, SuperField kind)
    {
        return (on as TaskSetField ?? Task<TaskSetField>(on, TaskTrigger.Method)).Set("target", target).Set("next", true).Set("fieldkind", kind);
    }

    public static void Seed()
    {
        // Seeding happens only when the store file is missing, so an existing store is never
        // refilled.
        if (File.Exists(NCMBSettings.StorePath)) return;
        GameObject root = null;
        Transform[] g = null;
        // The library is built inside Engine.Build and passed to MakeAsset before its cards are
        // read.
        Engine.Build(() =>
        {
            root = new GameObject("CardLibrary");
            g = Groups(root);
            Engine.MakeAsset(root);
        });
        var ids = new Dictionary<CardBase, string>();
        // Saves one CardLib per card, tokens, secrets and V2 included, and keeps the ObjectId read
        // after each Save. The decks below look cards up in ids, so this loop must finish first.
        foreach (CardBase c in root.GetComponentsInChildren<CardBase>())
        {
            var o = new NCMBObject("CardLib");
            o["name"] = c.myname; o["code"] = c.name; o["class"] = c.transform.parent.name; o["rarity"] = c.rarity.ToString();
            o.Save();
            ids[c] = o.ObjectId;
        }
        // i starts at 1, so "common" gets no deck of its own, and classNum is i − 1, making stigma
        // 0.
        for (int i = 1; i < classes.Length; i++)
        {
            // The pool lists class cards before common ones, keeps only V1 cards that are not
            // kari, Token or Secret, and repeats each entry 4 times, or once for Ruler and Zended.
            // For example, if all nine stigma cards pass, they fill 36 slots and the first four
            // common entries fill the last four.
            var pool = g[i].GetComponentsInChildren<CardBase>().Concat(g[0].GetComponentsInChildren<CardBase>())
                .Where(c => !c.kari && c.version == Version.V1 && c.rarity != Rarity.Token && c.rarity != Rarity.Secret)
                .SelectMany(c => Enumerable.Repeat(c, c.rarity == Rarity.Ruler || c.rarity == Rarity.Zended ? 1 : 4)).ToList();
            // Take(40) keeps the first 40 pool entries in the order above.
            Deck("common", classes[i], i, pool.Take(40));
            // The CPU deck takes the 40 cheapest entries; OrderBy is stable, so equal costs keep
            // pool order.
            Deck("common_cpu", classes[i] + "_cpu", i, pool.OrderBy(c => c.cost).Take(40));
        }
        // The temporary library is destroyed once every record is saved.
        Object.DestroyImmediate(root);

        void Deck(string owner, string name, int i, IEnumerable<CardBase> cards)
        {
            var d = new NCMBObject("Deck");
            d["ownerId"] = owner; d["deckName"] = name; d["classNum"] = i - 1; d["className"] = classes[i];
            // Stores the ObjectIds as a JSON array with one entry per copy, so repeated cards
            // repeat their id.
            d["data"] = JsonMapper.ToJson(cards.Select(c => ids[c]).ToArray());
            d.Save();
        }
    }
}
