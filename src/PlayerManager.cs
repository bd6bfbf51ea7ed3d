using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;

public class PlayerManager : CharaCont
{
    public static PlayerManager player1;
    public static PlayerManager player2;
    public static CrasherBase current;
    public static float COT;

    [SerializeField] private Transform handbase = default;
    [SerializeField] private string crasherPrefab = "Crasher";
    [SerializeField] private string methodPrefab = "Method";
    [SerializeField] private string trapPrefab = "Trap";

    public bool isBot = false;
    [HideInInspector] public CardObjer nowgrabcard;
    [HideInInspector] public List<CardObjer> Hands = new List<CardObjer>();
    public int MaxMemory { get; private set; }

    List<CardBase> deck = new List<CardBase>();
    List<CardObjer> backs = new List<CardObjer>();
    bool pressing;
    Vector3 presspos;
    CardObjer shotcard;
    CardObjer lastgrab;

    public override bool IsNPC
    {
        get { return isBot; }
    }

    bool OtherSide
    {
        get { return isBot || photonView.Owner.ActorNumber >= 2; }
    }

    public static PlayerManager WhichPlayer(bool otherside)
    {
        return otherside ? player2 : player1;
    }

    public static PlayerManager MotherPlayer(CrasherBase kore)
    {
        return WhichPlayer(kore.OtherSide);
    }

    public static PlayerManager HavePlayer(CrasherBase kore)
    {
        return kore.photonView.OwnerActorNr == player1.photonView.OwnerActorNr ? player1 : player2;
    }

    public bool Decider
    {
        get { return CustomBool("decide"); }
        set { SetBool("decide", value); }
    }
    public bool Initter { get { return CustomBool("init"); } }
    public int Memory
    {
        get { return CustomInt("memory"); }
        set { SetInt("memory", value); }
    }
    public int Life { get { return CustomInt("life"); } }
    public bool LibOut
    {
        get { return CustomBool("libout"); }
        private set { SetBool("libout", value); }
    }
    public int Rating { get { return CustomInt("rating"); } }
    public string DeckName
    {
        get { return CustomString("deckName"); }
        set { SetString("deckName", value); }
    }

    void Start()
    {
        if (OtherSide) player2 = this;
        else player1 = this;
        if (!photonView.IsMine) return;
        if (isBot) SetInt("life", 20);
        foreach (SuperField f in System.Enum.GetValues(typeof(SuperField))) SetBool(f.ToString(), false);
    }

    public bool CheckSuper(SuperField kore)
    {
        return CustomBool(kore.ToString());
    }

    public void SetFieldFlag(SuperField kore, bool on)
    {
        SetBool(kore.ToString(), on);
    }

    public void ChangeLife(int num)
    {
        SetInt("life", Life + num);
    }

    void Shuffle()
    {
        deck = deck.OrderBy(t => Random.Range(0f, 1f)).ToList();
    }

    public void MakeDeckOrRandom(List<string> codes)
    {
        deck = new List<CardBase>();
        if (codes == null)
        {
            for (int i = 0; i < 40; i++) deck.Add(CardLister.RandomDemand(ClassSelector.classNum));
        }
        else
        {
            foreach (var c in codes) deck.Add(CardLister.Demand(c));
        }
        Shuffle();
        SetBool("init", true);
    }

    public IEnumerator StartWork()
    {
        for (int i = 0; i < 5; i++)
        {
            DrawCardDef();
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void DrawCardDef()
    {
        if (deck.Count == 0)
        {
            LibOut = true;
            return;
        }
        CardBase c = deck[0];
        deck.RemoveAt(0);
        AddHand(CardLister.MakeCard(c), true);
    }

    public void AddHand(CardObjer kore, bool se)
    {
        Hands.Add(kore);
        if (isBot)
        {
            kore.gameObject.SetActive(false);
            return;
        }
        kore.transform.SetParent(handbase);
        if (se) Sound2.PlaySE("cardse");
    }

    public CardBase SearchDeck(System.Func<CardBase, bool> kore)
    {
        CardBase a = deck.FirstOrDefault(kore);
        if (a != null) deck.Remove(a);
        return a;
    }

    public void Forcer()
    {
        Disp();
    }

    public void EndPhaseWork()
    {
        nowgrabcard = null;
        int n = backs.Count;
        foreach (var c in backs)
        {
            Hands.Remove(c);
            deck.Add(c.myinfo);
            Destroy(c.gameObject);
        }
        backs.Clear();
        if (n == 0) return;
        Shuffle();
        for (int i = 0; i < n; i++) DrawCardDef();
    }

    public void MemWork(int tc)
    {
        MaxMemory = Mathf.Clamp(tc + 1, 0, 8);
        Memory = MaxMemory;
    }

    public void TurnWork(int tc)
    {
        if (tc >= 0) DrawCardDef();
        if (isBot) StartCoroutine(CpuWork());
    }

    public void SearchHandSP()
    {
        if (!photonView.IsMine) return;
        foreach (var c in Hands.Where(t => t.myinfo.GetComponents<CardTask>().Any(k => k.trigger == TaskTrigger.Trapping)).ToList())
        {
            Hands.Remove(c);
            Destroy(c.gameObject);
            Shot(new Vector3(0, OtherSide ? 7 : -7, 0), new Vector3(0, OtherSide ? -10 : 10, 0), c.myinfo);
        }
    }

    [PunRPC]
    void RiseTrapWork()
    {
        SearchHandSP();
        CrashManager.CharaList.Where(t => t.OtherSide == OtherSide).ToList().ForEach(t => t.DoTask(TaskTrigger.Trapping, null));
    }

    public void Shot(Vector3 position, Vector3 v, CardBase kore, CrasherBase target = null)
    {
        CrasherBase.RezCD("shott");
        if (kore is TrapCard)
        {
            PhotonNetwork.Instantiate(trapPrefab, position, Quaternion.identity).GetComponent<TrapObje>().InitCall(kore.name, position, OtherSide, 0, isBot);
        }
        else if (kore is MethodCard)
        {
            PhotonNetwork.Instantiate(methodPrefab, position, Quaternion.identity).GetComponent<MethodObj>()
                .InitCall(kore.name, position, OtherSide, target != null ? target.photonView.ViewID : 0, isBot);
        }
        else
        {
            current = PhotonNetwork.Instantiate(crasherPrefab, position, Quaternion.identity).GetComponent<CrasherBase>();
            current.InitCall(kore.name, v, OtherSide, isBot);
        }
    }

    void PlayHand(CardObjer kore, Vector3 position, Vector3 v, CrasherBase target)
    {
        if (Memory < kore.myinfo.cost) return;
        Memory -= kore.myinfo.cost;
        Hands.Remove(kore);
        Destroy(kore.gameObject);
        nowgrabcard = null;
        Shot(position, v, kore.myinfo, target);
    }

    void MouseShot(Vector3 a, Vector3 b)
    {
        if ((b - a).magnitude < 0.5f) return;
        CrasherBase target = CrashManager.CharaList.FirstOrDefault(t => (t.Pos - a).magnitude < t.R);
        var m = nowgrabcard.myinfo as MethodCard;
        if (m == null)
        {
            PlayHand(nowgrabcard, new Vector3(Mathf.Clamp(a.x, -5, 5), OtherSide ? 7 : -7, 0), (b - a) * 3, null);
            return;
        }
        if (m.needTarget && (target == null || (m.onlyalley && target.OtherSide != OtherSide))) return;
        PlayHand(nowgrabcard, a, Vector3.zero, target);
    }

    IEnumerator CpuWork()
    {
        yield return new WaitForSeconds(1f);
        float dir = OtherSide ? -1 : 1;
        foreach (var c in Hands.OrderByDescending(t => t.myinfo.cost).ToList())
        {
            if (TotalManager.gameEnder || MaxMemory == 0) break;
            if (Memory < c.myinfo.cost || (c.myinfo.IsMethod && CheckSuper(SuperField.Silent))) continue;
            var m = c.myinfo as MethodCard;
            if (m == null)
            {
                PlayHand(c, new Vector3(Random.Range(-4f, 4f), -7 * dir, 0),
                    new Vector3(Random.Range(-0.3f, 0.3f), dir, 0).normalized * Random.Range(40f, 80f) / Mathf.Clamp(((CrashWorks)c.myinfo).speed, 1, 6), null);
            }
            else
            {
                var pool = CrashManager.CharaList.Where(t => (t.OtherSide == OtherSide) == (m.onlyalley || m.cpuThink == MethodCard.CPUMethod.ToAllay)).ToList();
                if (m.needTarget && pool.Count == 0) continue;
                CrasherBase target = pool.Count > 0 ? pool[Random.Range(0, pool.Count)] : null;
                PlayHand(c, target != null ? target.Pos : new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), 0), Vector3.zero, target);
            }
            yield return new WaitForSeconds(0.5f);
        }
        Decider = true;
    }

    void Disp()
    {
        bool mine = TotalManager.Observer ? this == player1 : this == TotalManager.myplayer;
        (mine ? StateTexts._1Life : StateTexts._2Life).text = Life.ToString();
        (mine ? StateTexts.MMM : StateTexts.EMM).transform.localScale = new Vector3(Mathf.Max(0, Memory) / 8f, 1, 1);
        StateTexts.SetStringer(mine, Memory.ToString());
        (mine ? StateTexts.DMT : StateTexts.DOT).text = CustomInt("deck").ToString();
    }

    void Update()
    {
        Disp();
        if (!photonView.IsMine) return;
        SetInt("deck", deck.Count);
        if (isBot) return;
        for (int i = 0; i < Hands.Count; i++)
        {
            Hands[i].transform.localPosition = new Vector3((i - (Hands.Count - 1) / 2f) * 1.5f, backs.Contains(Hands[i]) ? 0.5f : 0, 0);
        }
        if (TotalManager.gameEnder) return;
        if (MaxMemory == 0 && nowgrabcard != null)
        {
            if (!backs.Remove(nowgrabcard)) backs.Add(nowgrabcard);
            nowgrabcard = null;
        }
        if (Input.GetMouseButton(0))
        {
            if (!pressing)
            {
                pressing = true;
                presspos = Input.mousePosition;
                shotcard = nowgrabcard == lastgrab ? nowgrabcard : null;
            }
        }
        else if (pressing)
        {
            pressing = false;
            if (shotcard != null && shotcard == nowgrabcard) MouseShot(presspos, Input.mousePosition);
        }
        lastgrab = nowgrabcard;
    }
}
