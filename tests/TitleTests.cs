// The title, the deck builder and the deck editor driven as typed commands drive the host: sign-up,
// rename, choosing a deck for battle, a new deck, editing, saving and deleting it, volumes and chat;
// a sign-up or a save that the store refuses leaves the user where they were.
using System.IO;
using System.Linq;
using NCMB;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    static void SignUp()
    {
        Play.Do("type NameField Ann", "click SignUp", "wait 1");
    }

    static void NewDeck(string name)
    {
        Play.Do("click Build", "wait 1", "click New", "type DeckName " + name, "click Make", "wait 1");
    }

    static string[] Decks(string look)
    {
        // CommonDeck and Deck entries both contain "Deck(Clone): ", so this keeps every deck row
        // plus the page counter, trimmed.
        return look.Split('\n').Where(l => l.Contains("Deck(Clone): ") || l.StartsWith("Page: ")).Select(l => l.Trim()).ToArray();
    }

    [Fact]
    public void SignUpRefusesAnEmptyNameAndLaterStartsOpenTheTitleAsThatUser()
    {
        Play.Start();
        // Signing up with an empty name leaves the name field empty and shows no user line.
        string look = Play.Output("click SignUp", "wait 1", "look");
        Assert.Contains("NameField []", look);
        Assert.DoesNotContain("User:", look);
        // A directory as the store path makes the store refuse the sign-up, so the typed name
        // stays in the field and no user is created.
        NCMBSettings.StorePath = Play.Dir;
        Assert.Contains("NameField [Ann]", Play.Output("type NameField Ann", "click SignUp", "wait 1", "look"));
        NCMBSettings.StorePath = Path.Combine(Play.Dir, "ncmb.json");
        SignUp();
        Assert.Contains("User: user:Ann(0)", Play.Output("look"));

        // After a restart, the title opens as the saved user without asking for a name again.
        Play.Start(false);
        look = Play.Output("wait 1", "look");
        Assert.Contains("User: user:Ann(0)", look);
        Assert.DoesNotContain("NameField", look);
    }

    [Fact]
    public void RenameRefusesAnEmptyNameAndSavesTheNewOne()
    {
        Play.Start();
        SignUp();
        // RenameOK with empty text keeps the rename field open and its text empty.
        Assert.Contains("RenameField []", Play.Output("click Rename", "type RenameField", "click RenameOK", "look"));
        string look = Play.Output("type RenameField Bob", "click RenameOK", "look");
        Assert.Contains("User: user:Bob(0)", look);
        Assert.DoesNotContain("RenameField", look);

        Play.Start(false);
        Assert.Contains("User: user:Bob(0)", Play.Output("wait 1", "look"));
        Assert.Equal("Bob", CZMenu.myobj["name"].ToString());
    }

    [Fact]
    public void BattleDecksArePagedCommonFirstAndOnePicksTheDeck()
    {
        Play.Start();
        SignUp();
        // Eleven own decks are saved straight to the store under the user's key, one more than the
        // first page shows after the common decks.
        for (int i = 0; i < 11; i++)
        {
            var d = new NCMBObject("Deck");
            d["ownerId"] = UserNameUtil.MyKey;
            d["deckName"] = "Mine" + i;
            d["classNum"] = 0;
            d["data"] = "[\"a\",\"b\"]";
            d.Save();
        }
        Play.Start(false);
        // Battle leaves single mode off, and BattleCPU turns it on.
        Play.Do("wait 1", "click Battle");
        Assert.False(TotalManager.singleMode);
        Play.Do("click Back", "click BattleCPU");
        Assert.True(TotalManager.singleMode);

        string[] common = { "stigma", "nISq", "zunu", "lyco", "tre", "mold" };
        // Page 1 holds the six common decks and ten own decks, and Mine10 moves to page 2.
        Assert.Equal(common.Select(n => "CommonDeck(Clone): " + n).Concat(Enumerable.Range(0, 10).Select(i => "Deck(Clone): Mine" + i)).Append("Page: 1/2"),
            Decks(Play.Output("look")));
        Assert.Equal(new[] { "Deck(Clone): Mine10", "Page: 2/2" }, Decks(Play.Output("click DeckNext", "look")));

        // The second common deck is nISq, and choosing it sets class number 1 and loads the main
        // scene.
        Play.Do("click DeckPrev", "click CommonDeck(Clone)#2", "wait 2");
        Assert.Equal("CrashMain", Engine.ActiveScene);
        Assert.Equal("nISq", CZMenu.nowDeckObj["deckName"].ToString());
        Assert.Equal(1, ClassSelector.classNum);
    }

    [Fact]
    public void NewDeckNeedsANameAndTakesItsClass()
    {
        Play.Start();
        SignUp();
        // The third class button gives class number 2 and the class name zunu, checked below.
        string look = Play.Output("click Build", "wait 1", "click New", "click Class(Clone)#3", "look");
        Assert.Contains("ClassText: ≪創造者≫ズヌ", look);
        // Make with no deck name stays on DeckTop.
        Play.Do("click Make", "wait 1");
        Assert.Equal("DeckTop", Engine.ActiveScene);

        look = Play.Output("type DeckName Army", "click Make", "wait 1", "look");
        Assert.Equal("Deck", Engine.ActiveScene);
        NCMBObject deck = DeckTop.nowDeckObj;
        Assert.Equal(new[] { UserNameUtil.MyKey, "Army", "2", "zunu", "[]" },
            new[] { "ownerId", "deckName", "classNum", "className", "data" }.Select(k => deck[k].ToString()));
        Assert.Contains("CardName: Captain", look);
        Assert.Contains("CardName: Spark", look);
        Assert.DoesNotContain("CardName: Stigma", look);
    }

    [Fact]
    public void EditorSavesFortyCardsAndRefusesFewer()
    {
        Play.Start();
        SignUp();
        NewDeck("Mine");
        // Pressing and releasing cards 1 to 39 adds each of them once, one short of a full deck.
        Play.Do(Enumerable.Range(1, 39).SelectMany(i => new[] { "press Card(Clone)#" + i, "release" }).ToArray());
        string look = Play.Output("click Save", "wait 1", "look");
        Assert.Equal("Deck", Engine.ActiveScene);
        Assert.Contains("Count: 39/40", look);
        Assert.Contains("Explain: デッキが40枚ではありません。", look);

        Play.Do("press Card(Clone)#40", "release");
        // The store refuses this save, so the editor stays open with the 40 cards still in place.
        NCMBSettings.StorePath = Play.Dir;
        Assert.Contains("Count: 40/40", Play.Output("click Save", "wait 1", "look"));
        Assert.Equal("Deck", Engine.ActiveScene);
        NCMBSettings.StorePath = Path.Combine(Play.Dir, "ncmb.json");
        Play.Do("click Save", "wait 1");
        Assert.Equal("DeckTop", Engine.ActiveScene);
        string id = DeckTop.nowDeckObj.ObjectId;
        Assert.Contains(id + ": Mine", Play.Output("look"));
        Assert.Contains("Count: 40/40", Play.Output("click " + id, "wait 1", "look"));
    }

    [Fact]
    public void EditorJumpsByCostScrollsAndShowsAHeldCardBig()
    {
        Play.Start();
        SignUp();
        NewDeck("Mine");
        Transform hand = Host.Find("Hand").transform;
        // Choosing cost 4 slides the hand left by more than one unit.
        Play.Do("press Cost(Clone)#4", "release", "wait 2");
        float jumped = hand.localPosition.x;
        Assert.True(jumped < -1);
        // A 100-pixel drag to the right is expected to move the hand back by 4 units.
        Play.Do("mouse 0 0", "press Editor", "mouse 100 0", "wait 2", "release");
        Assert.Equal(jumped + 4, hand.localPosition.x, 1);

        // Holding a card for half a second shows the big card; a release after that hold adds
        // nothing and hides the big card again.
        Play.Do("press Card(Clone)#1", "wait 0.5");
        GameObject big = Host.Find("BigCard(Clone)");
        Assert.Contains("Count: 0/40", Play.Output("release", "look"));
        Assert.False(big.activeInHierarchy);
    }

    [Fact]
    public void DeleteTakesASecondClickAfterItsConfirmation()
    {
        Play.Start();
        SignUp();
        NewDeck("Gone");
        Assert.Contains("Explain: デッキを削除してしまいますか？", Play.Output("click Delete", "look"));
        // NoDelete cancels the first request, so the next Delete only asks again and the deck
        // stays open.
        Play.Do("click NoDelete", "click Delete", "wait 1");
        Assert.Equal("Deck", Engine.ActiveScene);

        Play.Do("click Delete", "wait 1");
        Assert.Equal("DeckTop", Engine.ActiveScene);
        Assert.DoesNotContain("Gone", Play.Output("look"));
    }

    [Fact]
    public void VolumesAreKeptAcrossStarts()
    {
        Play.Start();
        // Both volumes are kept in the prefs file, so a restart must show them again and pass the
        // effects volume on to Sound2.
        Play.Do("slide BGMSlider 0.3", "slide SESlider 0.5");
        Play.Start(false);
        Assert.Equal(0.3f, Host.Find("BGMSlider").GetComponent<Slider>().value);
        Assert.Equal(0.5f, Host.Find("SESlider").GetComponent<Slider>().value);
        Assert.Equal(0.5f, Sound2.SEVolume);
    }

    [Fact]
    public void ChatLineSentWithEnterIsShownWithTheLoginInfo()
    {
        Play.Start();
        SignUp();
        // Return sends the comment and clears its field; signing in also posted a login info line,
        // which the chat shows.
        string look = Play.Output("type Comment hi", "key Return", "wait 1", "look");
        Assert.Contains("Comment []", look);
        Assert.Contains("ChatLine(Clone): Ann : hi", look);
        Assert.Contains("InfoLine(Clone): info : Annさんがログインしました。", look);
    }
}
