// The NCMB store through the game's own callers: what one start saves the next finds, and the query
// rules that NCMBStatics' deck lookup and chattest's poll rest on; a failed or empty lookup loads nothing.
using System.IO;
using System.Linq;
using NCMB;
using UnityEngine;
using Xunit;

public class StoreTests
{
    static void Save(string className, params (string, object)[] fields)
    {
        var o = new NCMBObject(className);
        // Fields are assigned in order, so a key given twice keeps its last value.
        foreach (var (k, v) in fields) o[k] = v;
        o.Save();
    }

    static void Deck(string owner, string name, params (string, object)[] more)
    {
        // Extra fields come first and the standard four after them, so an extra that repeats one
        // of the standard keys is overwritten.
        Save("Deck", more.Concat(new (string, object)[] { ("ownerId", owner), ("deckName", name), ("classNum", 0), ("data", "[]") }).ToArray());
    }

    static void Line(string text, bool silent = false)
    {
        // zuid is set to the line's text, which gives each line a distinct value.
        Save("log", ("info", false), ("autor", "Eve"), ("log", text), ("silent", silent), ("zuid", text));
    }

    [Fact]
    public void ADeckMadeInOneStartOpensInTheNext()
    {
        Play.Start();
        Play.Do("type NameField Ann", "click SignUp", "wait 1", "click Build", "wait 1", "click New", "click Class(Clone)#4",
            "type DeckName Mine", "click Make", "wait 1");
        string id = DeckTop.nowDeckObj.ObjectId;

        Play.Start(false);
        Assert.Contains(id + ": Mine", Play.Output("wait 1", "click Build", "wait 1", "look"));
        Play.Do("click " + id, "wait 1");
        Assert.Equal("Deck", Engine.ActiveScene);
        // The fourth class button in the builder stands for class number 3.
        Assert.Equal(3, ClassSelector.classNum);
    }

    [Fact]
    public void DeckLookupTakesOwnAndCommonDecksNotDeletedPastTheDefaultLimit()
    {
        Play.Start();
        Deck("me", "kept");
        Deck("me", "undeleted", ("deleted", false));
        Deck("me", "gone", ("deleted", true));
        Deck("other", "theirs");
        // 104 own decks are saved; with "gone" and the other owner's deck left out, 102 own decks
        // plus 6 common ones give the 108 expected below.
        for (int i = 0; i < 100; i++) Deck("me", "many");

        NCMBStatics.LoadDeck("me", () => { });
        var names = NCMBStatics.deckList.Select(d => d["deckName"].ToString()).ToList();
        Assert.Equal(108, names.Count);
        // Common decks come first, followed by the user's own decks in the order they were saved.
        Assert.Equal(new[] { "stigma", "nISq", "zunu", "lyco", "tre", "mold", "kept", "undeleted" }, names.Where(n => n != "many"));
    }

    [Fact]
    public void FailedOrEmptyDeckLookupsLoadNothing()
    {
        Play.Start();
        // Pointing the store at a directory instead of a file makes the lookup fail, and the
        // callback is never run.
        NCMBSettings.StorePath = Play.Dir;
        bool loaded = false;
        NCMBStatics.LoadDeck("me", () => loaded = true);
        Assert.False(loaded);

        NCMBSettings.StorePath = Path.Combine(Play.Dir, "empty.json");
        // A store file that does not exist yet holds no decks, so two picks in a row both leave
        // cpuobj null.
        NCMBStatics.PickCpuDeck();
        NCMBStatics.PickCpuDeck();
        Assert.Null(NCMBStatics.cpuobj);
        NCMBSettings.StorePath = Path.Combine(Play.Dir, "ncmb.json");
        NCMBStatics.PickCpuDeck();
        Assert.NotNull(NCMBStatics.cpuobj);
    }

    [Fact]
    public void ChatPollShowsOnlyLinesNewerThanTheLastSeenAndNotSilent()
    {
        Play.Start();
        Play.Do("type NameField Ann", "click SignUp", "wait 1");
        // The first line is saved before the restart and the others after it, so only lines newer
        // than the start can appear.
        Line("before");
        Play.Start(false);
        Line("after");
        Line("hush", true);

        string look = Play.Output("type Comment hi", "key Return", "wait 2", "look");
        Assert.Contains("ChatLine(Clone): Eve : after", look);
        Assert.Contains("ChatLine(Clone): Ann : hi", look);
        Assert.DoesNotContain("before", look);
        Assert.DoesNotContain("hush", look);
    }
}
