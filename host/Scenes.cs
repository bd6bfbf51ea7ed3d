// The scenes that the scripts load, built in code: just the objects and references that each scene's
// scripts look up or bind, with the buttons wired as the scene did. CrashMain is built by Battle.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("CrashTitle", Title);
        Engine.RegisterScene("DeckTop", Top);
        Engine.RegisterScene("Deck", Editor);
        Engine.RegisterScene("CrashMain", Battle.Build);
        Battle.RegisterPrefabs();
    }

    static Button Button(GameObject parent, string name, Object target, string method, object arg = null)
    {
        var b = parent.Child<Button>(name);
        b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    static Button DeckButton(GameObject parent, string name, Object target)
    {
        var b = parent.Child<Button>(name);
        b.gameObject.AddComponent<Text>();
        b.onClick.AddPersistentListener(target, "SelDeck", b);
        b.gameObject.SetActive(false);
        return b;
    }

    static Image Lit(GameObject parent, string name)
    {
        var i = parent.Child<Image>(name);
        i.material = new Material();
        return i;
    }

    static void Explain()
    {
        var g = new GameObject("Explain");
        g.AddComponent<Explainer>().Set("text", g.AddComponent<Text>());
    }

    static CardViser Viser(GameObject parent, string name)
    {
        var v = parent.Child<CardViser>(name);
        GameObject g = v.gameObject;
        v.Set("myname", g.Child<TextMesh>("CardName")).Set("cost", g.Child<TextMesh>("CardCost")).Set("atk", g.Child<TextMesh>("CardAtk"))
            .Set("speed", g.Child<TextMesh>("CardSpeed")).Set("life", g.Child<TextMesh>("CardLife"))
            .Set("explain", g.Child<TextMesh>("CardText")).Set("maingaz", g.Child<SpriteRenderer>("CardArt"));
        g.SetActive(false);
        return v;
    }

    static void Title()
    {
        var caller = new GameObject("Chat").AddComponent<ChatCaller>();
        var chat = caller.gameObject.Child<chattest>("ChatLog");
        chat.Set("commentlayer", chat.gameObject.Child<InputField>("Comment"));
        chat.gameObject.SetActive(false);
        caller.Set("src", chat);
        Lit(caller.gameObject, "Fader").gameObject.AddComponent<FaderWork>();

        var menu = new GameObject("Menu").AddComponent<CZMenu>();
        GameObject m = menu.gameObject;
        GameObject init = m.Child("InitLayer"), title = m.Child("TitleLayer"), sel = m.Child("SelectLayer"), rename = m.Child("RenameLayer");
        sel.SetActive(false);
        rename.SetActive(false);
        Button(init, "SignUp", menu, "DecideMyName");
        Button(title, "Battle", menu, "GoSelDeck", false);
        Button(title, "BattleCPU", menu, "GoSelDeck", true);
        Button(title, "Build", menu, "GoBuildDeck");
        Button(title, "Rename", menu, "GoRename");
        Button(title, "Tweet", menu, "Tweet");
        Button(title, "Rank", menu, "ViewRank");
        Image watch = Lit(title, "Watch");
        watch.gameObject.SetActive(false);
        watch.gameObject.AddComponent<Button>().onClick.AddPersistentListener(menu, "GoObserver");
        GameObject decks = sel.Child("Decks");
        Button(sel, "DeckPrev", menu, "ChangePage", -1);
        Button(sel, "DeckNext", menu, "ChangePage", 1);
        Button(sel, "Back", menu, "BackMenu");
        Button(rename, "RenameOK", menu, "Rename");
        Button(rename, "RenameBack", menu, "BackMenu");
        menu.Set("initLayer", init).Set("titleLayer", title).Set("selLayer", sel).Set("renameLayer", rename)
            .Set("myfield", init.Child<InputField>("NameField")).Set("renameField", rename.Child<InputField>("RenameField"))
            .Set("deckerSrc", DeckButton(decks, "Deck", menu)).Set("deckerSrcCm", DeckButton(decks, "CommonDeck", menu))
            .Set("pagetex", sel.Child<Text>("Page")).Set("username", title.Child<Text>("User"))
            .Set("onliner", Lit(title, "Online")).Set("watchbutton", watch);

        var comments = new GameObject("Comments").AddComponent<CommentWork>();
        Text line = comments.gameObject.Child<Text>("ChatLine"), info = comments.gameObject.Child<Text>("InfoLine");
        line.gameObject.SetActive(false);
        info.gameObject.SetActive(false);
        comments.Set("src", line.gameObject).Set("srctx", line).Set("infosrc", info.gameObject).Set("infotx", info);

        Explain();

        var bgm = new GameObject("Volume").AddComponent<BGMManager>();
        Slider sl = bgm.gameObject.Child<Slider>("BGMSlider"), sel2 = bgm.gameObject.Child<Slider>("SESlider");
        sl.onValueChanged.AddPersistentListener(bgm, "SLC");
        sel2.onValueChanged.AddPersistentListener(bgm, "SEC");
        bgm.Set("sl", sl).Set("sel", sel2).Set("bgm", bgm.gameObject.Child<AudioSource>("Music"));

        var players = new GameObject("Players");
        players.AddComponent<TotalMachine>().Set("info", players.AddComponent<Text>());
    }

    static void Top()
    {
        var top = new GameObject("DeckTop").AddComponent<DeckTop>();
        GameObject t = top.gameObject, list = t.Child("Decks"), layer = t.Child("NewLayer");
        Button(list, "DeckPrev", top, "ChangePage", -1);
        Button(list, "DeckNext", top, "ChangePage", 1);
        Button(list, "New", top, "NewBuild");
        Button(t, "Title", top, "GoTitle");
        Button(layer, "Make", top, "GoGo");
        top.Set("pagetex", list.Child<Text>("Page")).Set("newLayer", layer).Set("deckerSrc", DeckButton(list, "Deck", top))
            .Set("namer", layer.Child<InputField>("DeckName"));

        var classes = layer.Child<ClassSelector>("Classes");
        var btn = classes.gameObject.Child<Image>("Class");
        var click = btn.gameObject.AddComponent<Button>().onClick;
        click.AddPersistentListener(classes, "SelectClass", btn);
        click.AddPersistentListener(classes, "EnterClass", btn);
        btn.gameObject.SetActive(false);
        classes.Set("btnSrc", btn.gameObject).Set("classesbase", new Sprite[6]).Set("classexpl", classes.gameObject.Child<Text>("ClassText"));
        layer.SetActive(false);

        Explain();
    }

    static void Editor()
    {
        var deck = new GameObject("Editor").AddComponent<DeckManager>();
        GameObject d = deck.gameObject;
        var cost = d.Child("Costs").Child<TextMesh>("Cost");
        cost.gameObject.AddComponent<CosterDown>().Set("txx", cost).Set("mother", deck);
        CardViser card = Viser(d, "Card");
        var lister = new GameObject("Cards").AddComponent<CardLister>();
        Transform[] g = Cards.Groups(lister.gameObject);
        lister.Set("cms", g[0]).Set("sts", g[1]).Set("nis", g[2]).Set("zns", g[3]).Set("lys", g[4]).Set("trs", g[5]).Set("mos", g[6]);
        deck.Set("tefudaBase", d.Child("Hand").transform).Set("clib", lister).Set("costnumber", cost).Set("maisu", d.Child<TextMesh>("Count"))
            .Set("objer", card.gameObject.AddComponent<DeckCarder>().Set("viser", card));
        Button(d, "Save", deck, "Decider");
        Button(d, "Delete", deck, "Deleter");
        Button(d, "NoDelete", deck, "DeleterNone");
        Button(d, "Cancel", deck, "Canceler");

        var form = new GameObject("CardForm").AddComponent<CardForm>();
        form.Set("objer", Viser(form.gameObject, "BigCard"));

        Explain();
    }
}
