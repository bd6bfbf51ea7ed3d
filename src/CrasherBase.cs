/*
 * Drives one networked game piece on a board. It builds the piece's card data from a code, moves
 * it with a velocity that decays each frame, bounces or wraps it at the walls, detects contacts
 * and enemies entering its range, and applies damage, healing, status flags, return-to-hand and
 * death. The owning client makes the changes and pushes them to other clients through Photon RPCs:
 * the position through SyncVec, stats packed into one int through SyncStates, and dashes through
 * ImportDD. Clients replay each dash from a shared server timestamp, so every client extrapolates
 * the piece to the same spot. Update is the per-frame loop that ties state, sync, range checks and
 * motion together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using System.Linq;

public class CrasherBase : CharaCont
{
    [SerializeField]
    TextMesh myinfo;
    [SerializeField]
    private MeshRenderer myrend;
    [SerializeField]
    private GameObject assaultvis;
    [SerializeField]
    private SpriteRenderer imager;
    [SerializeField]
    private MeshRenderer master;
    [SerializeField]
    private Vector3 lag;
    [HideInInspector]
    public CrashWorks mywork;

    /// <summary>
    /// Seconds a non-owner has spent seeing this piece at HP &lt;= 0 without it being destroyed; it
    /// paces the DemandRes requests in Update.
    /// </summary>
    private float deadcall = 0;
    /// <summary>
    /// Simulated board position. Update writes it to transform.position each frame, and the contact
    /// code reads it directly on other pieces.
    /// </summary>
    private Vector3 pos = Vector3.zero;
    /// <summary>
    /// Velocity from the end of the previous Update, read by NowMove.
    /// </summary>
    private Vector3 ov = Vector3.zero;
    private Vector3 v = Vector3.zero;

    /// <summary>
    /// Each of these flags is true when the card object carries the named marker component.
    /// Silenced turns every one of them off.
    /// </summary>
    private bool CantCheck { get { return mywork.GetComponent<CantCheck>() != null && !Silenced; } }
    private bool NoBounce { get { return mywork.GetComponent<NoBounce>() != null && !Silenced; } }
    private bool NoFact { get { return mywork.GetComponent<NoFact>() != null && !Silenced; } }
    private bool NoWall { get { return mywork.GetComponent<NoWall>() != null && !Silenced; } }
    private bool NoVisible { get { return mywork.GetComponent<NoVisible>() != null && !Silenced; } }
    private bool NoWithin { get { return mywork.GetComponent<NoWithin>() != null && !Silenced; } }
    /// <summary>
    /// Set by CallChanger on the owner when a stat or flag changes. Update consumes it by sending
    /// one SyncStates RPC.
    /// </summary>
    public bool needRPC = false;
    public bool silenced = false;
    public bool infected = false;
    public bool shield = false;
    public bool antidote = false;

    /// <summary>
    /// Per-partner contact cooldowns. WithinWork adds a 0.35 s entry, and Update counts it down and
    /// drops it at zero.
    /// </summary>
    private List<HitWait> localHitWait = new List<HitWait>();
    [SerializeField]
    private CalcExer exer;
    /// <summary>
    /// Enemy pieces currently inside this piece's reach. It lets Update fire Assault only on the
    /// frame an enemy enters, not on every frame it stays.
    /// </summary>
    private List<CrasherBase> ins = new List<CrasherBase>();

    /// <summary>
    /// True in the Awake, Dead, Death and Loading states.
    /// </summary>
    public bool NoWith{
        get{ return Tgs == CrashState.Awake || Tgs == CrashState.Dead || Tgs == CrashState.Death || Tgs == CrashState.Loading; }
    }
    public enum CrashState{Loading, Awake, Wait, Move, Stand, Death, Dead}
    public bool isBot = false;
    [SerializeField]
    private CrashState tgs = CrashState.Loading;
    /// <summary>
    /// Last status code shown by DispState, so the label and texture are rebuilt only when the code
    /// changes.
    /// </summary>
    private int oldcode;
    public CrashState Tgs {
        get {
            return tgs;
        }
        // Death and Dead are sticky through this setter. Code that must leave them writes the tgs
        // field directly.
        set {
            if (tgs == CrashState.Death || tgs == CrashState.Dead)
                return;
            tgs = value; }
    }

    /// <summary>
    /// Pieces with NoFact ignore this request. Otherwise Update turns Death into Dead on the owner
    /// and broadcasts DeathTask.
    /// </summary>
    public void Destroy()
    {
        if (NoFact)
            return;
        Tgs = CrashState.Death;
    }

    /// <summary>
    /// Pressing on a piece shows its card enlarged unless CantCheck is set; releasing the press
    /// hides it again.
    /// </summary>
    private void OnMouseDown()
    {
        if (CantCheck)
        {
            Sound2.PlaySE("boing",true);
        }
        else
        {
            Sound2.PlaySE("rush",true);
            CardForm.DemandBigCard(mywork);
            CardForm.DispBig = true;
        }
    }
    private void OnMouseUp()
    {
        CardForm.DispBig = false;
    }
    public bool Silenced{
        get{
            // Either this piece's own flag or a super effect held by the player who owns the
            // piece.
            return silenced || PlayerManager.MotherPlayer(this).CheckSuper(SuperField.nISqed);
        }
    }
    public bool Hidden{
        get{
            return NoVisible && !IsMine;
        }
    }
    /// <summary>
    /// Bots always count as the second side. Other pieces count by owner: actor 1 is one side, and
    /// actors 2 and up are the other.
    /// </summary>
    public bool OtherSide
    {
        get {
            if (isBot)
                return true;
            return photonView.Owner.ActorNumber >= 2;
        }
    }
    /// <summary>
    /// Unlike IsMine, this ignores isBot and checks only Photon ownership.
    /// </summary>
    public bool MySide
    {
        get
        {
            return photonView.Owner == PhotonNetwork.LocalPlayer;
        }
    }
    public bool IsMine
    {
        get {
            if (isBot)
                return false;
            return photonView.IsMine;
        }
    }
    public Vector3 V
    {
        get { return v; }
        // Setting a velocity also marks the piece as moving, unless it is Death or Dead.
        set {
            v = value;
            Tgs = CrashState.Move;
        }
    }

    public void Ariser()
    {
        // Drives the shader's _Shine value as 1 - t for each fade step. The null checks guard
        // against the piece being destroyed mid-fade.
        MyRX.Fader(0.4f, delegate (float t) {
            if (master != null && gameObject != null)
                master.material.SetFloat("_Shine", 1 - t);
        });
    }

    /// <summary>
    /// The scale is reset every call, before the early return.
    /// </summary>
    private void DispState()
    {
        master.transform.localScale = Vector3.one * 1f;
        int code = EncodeStatusCode();
        if (code == oldcode)
            return;
        oldcode = code;
        if (mywork.mytex != null)
        {
            master.material.SetTexture("_MainTex", mywork.mytex.texture);
        }
        string set = "";
        // Negative stats display as 0; the text holds ATK and HP on one line and Speed on the
        // next.
        set += "<color=#88ffff>"+StateTexts.GuaDua(Mathf.Max(0,ATK).ToString())+"</color>";
        set += "<color=#ff88ff> "+StateTexts.GuaDua(Mathf.Max(0, HP).ToString()) + "</color>\n";
        set += "<color=#ffff88>"+StateTexts.GuaDua(Mathf.Max(0, Speed).ToString()) + "</color>";
        myinfo.text = set;
    }

    /// <summary>
    /// True when no cooldown entry exists for guy.
    /// </summary>
    private bool LocalCheck(CrasherBase guy)
    {
        return localHitWait.Where(t => t.obj == guy).Count() == 0;
    }

    [PunRPC]
    void SyncStates(int code)
    {
        DecodeStatusCode(code);
    }

    private int EncodeStatusCode()
    {
        // Packs each stat into 6 bits with an offset of +8, so values -8..55 survive and anything
        // outside is clamped. Four flags follow in bits 24-27. For example, HP 3, ATK 2, Speed 1
        // and maxhp 3 give 11 + (10<<6) + (9<<12) + (11<<18) = 11 + 640 + 36864 + 2883584. A dead
        // piece at HP -100 encodes as 0 and decodes as -8, so it still reads as dead.
        return
            Mathf.Clamp(HP+8, 0, 63)        //hp     | 6bit |      0
            + (Mathf.Clamp(ATK+8, 0, 63) << 6) //atk    | 6bit |      6
            + (Mathf.Clamp(Speed+8, 0, 63) << 12) //speed  | 6bit |     12  
            + (Mathf.Clamp(mywork.maxhp+8, 0, 63) << 18) //maxhp  | 6bit |     18
            + ((silenced?1:0) << 24)         //silence|    1 |     24
            + ((infected?1:0) << 25)         //infect |    1 |     25
            + ((shield?1:0) << 26)         //shield |    1 |     26 
            + ((antidote ? 1 : 0) << 27)       //antidot|    1 |     27
            ; //31bit
    }

    /// <summary>
    /// Inverse of EncodeStatusCode. It assigns through the property setters, which skip unchanged
    /// values.
    /// </summary>
    private void DecodeStatusCode(int code)
    {
        HP = (code & 63) - 8;
        ATK = ((code >> 6) & 63) - 8;
        Speed = ((code >> 12) & 63) - 8;
        mywork.maxhp = ((code >> 18) & 63) - 8;
        silenced = (code & (1 << 24)) != 0;
        infected = (code & (1 << 25)) != 0;
        shield = (code & (1 << 26)) != 0;
        antidote = (code & (1 << 27)) != 0;
    }
    
    /// <summary>
    /// Collision radius: half the transform scale (Size * 1.5) divided by the Sein.Wi factor also
    /// used to scale velocities.
    /// </summary>
    public float R { get { return mywork.Size/2f * 1.5f/Sein.Wi; } }

    /// <summary>
    /// Only the owner flags a resync, because non-owners receive their stats from the owner.
    /// </summary>
    void CallChanger()
    {
        if((gameObject != null) && photonView.IsMine){
                needRPC = true;
        }
    }

    /// <summary>
    /// Speed is capped at 6 for the decay formulas. A higher Speed does not slow the decay any
    /// further.
    /// </summary>
    float SemiSpeed{
        get{
            return Mathf.Min(Speed,6);
        }
    }

    int Speed{
        get {
            return mywork.speed;
        }
        // Writes go to the card object. Equal values are ignored, so no sync is flagged for them.
        set {
            if (mywork == null)
                return;
            if (mywork.speed == value)
                return;
            mywork.speed = value;
            CallChanger();
        }
    }

    /// <summary>
    /// Damage this piece deals: the card's custom calculator when present and not silenced,
    /// otherwise the raw ATK. It is never negative.
    /// </summary>
    public int CalcATK{
        get{
            if(exer!=null && !Silenced)return Mathf.Max(0,exer.AttackCalc());
            return Mathf.Max(0,ATK);
        }
    }

    int ATK{
        get {
            return mywork.atk;
        }
        set {
            if (mywork == null)
                return;
            if (mywork.atk == value)
                return;
            mywork.atk = value;
            CallChanger();
        }
    }

    public int HP{
        get {
            return mywork.hp;
        }
        set {
            if (mywork == null)
                return;
            if (mywork.hp == value)
                return;
            mywork.hp = value;
            CallChanger();
        }
    }

    /// <summary>
    /// Infection counts only when no antidote is present.
    /// </summary>
    public bool Virus
    {
        get { return infected&&!antidote; }
    }

    public void Infected()
    {
        if (infected)
            return;
        infected = true;
        CallChanger();
    }

    public void Antidote()
    {
        if (antidote)
            return;
        antidote = true;
        CallChanger();
    }

    public void Riverse()
    {
        // Negates both velocity and position, which mirrors the piece through the board origin.
        v *= -1;
        pos *= -1;
    }
    
    public void Shield(bool on = true)
    {
        if (shield == on)
            return;
        shield = on;
        CallChanger();
    }

    /// <summary>
    /// Clears every status flag. It also resets the card's stats through ResetStats when the piece
    /// still exists.
    /// </summary>
    public void Silence()
    {
        silenced = true;
        infected = false;
        antidote = false;
        shield = false;
        if (this == null || gameObject == null)
            return;
        mywork.ResetStats();
        CallChanger();
    }

    public Vector3 Pos
    {
        get { return pos; }
    }
    /// <summary>
    /// Queues the named sound task on Rez, passing 16 below 120 BPM and 8 otherwise.
    /// </summary>
    static public void RezCD(string kore)
    {
        if (Rez.BPM < 120)
            Rez.SetTask(kore, 16);
        else
            Rez.SetTask(kore,8);
    }

    /// <summary>
    /// Pieces already at HP &lt;= 0 cannot be healed. Healing is capped at maxhp: HP 2 with maxhp 5
    /// and num 4 ends at 5, while the popup still shows 4.
    /// </summary>
    public void Care(int num)
    {
        if (this == null)
            return;
        if (HP <= 0)
            return;
        RezCD("good");
        HP = Mathf.Min(mywork.maxhp, HP + num); 
        Component cp = HealEffect.Demand(Vector3.one * 2.5f);
        cp.transform.SetParent(transform);
        cp.transform.localPosition = Vector3.zero;
        DamagerX.Demand(num.ToString(), Color.green, transform.position + Vector3.back * 0.01f, DamagerX.Style.Heal);
    }

    bool CBarriar{
        get{
            if (TotalManager.myobj == null)
                return false;
            return TotalManager.myplayer.CheckSuper(SuperField.Barriar);
        }
    }

    /// <summary>
    /// NoFact pieces take no damage. The owner's Barriar super caps any hit at 1, and HP never
    /// drops below -100.
    /// </summary>
    public void Damage(int num)
    {
        if (this == null || gameObject == null)
            return;
        if (NoFact)
            return;
        if (PlayerManager.MotherPlayer(this).CheckSuper(SuperField.Barriar))
            num = Mathf.Min(1, num);
        DamagerX.Demand(num.ToString(), Color.white, transform.position + Vector3.back * 0.01f,DamagerX.Style.Damage);
        if (this == null)
            return;
        RezCD("fire5");
        HP = Mathf.Max(-100, HP - num);
    }

    /// <summary>
    /// Uses the previous frame's velocity, so it reports motion one frame late.
    /// </summary>
    public bool NowMove{
        get{
            return ov.magnitude>1;
        }
    }

    public void InitCall(string code, Vector3 to, bool other, bool isbot)
    {
        isBot = isbot;
        // AllBuffered means clients that join later also build the piece.
        photonView.RPC("InitRPC", RpcTarget.AllBuffered, code, to);
    }
    
    [PunRPC]
    void InitRPC(string code, Vector3 to, PhotonMessageInfo info)
    {
        // Spawns a copy of the card prefab for this code. The piece takes the copy's name, and the
        // copy is renamed to the code, which Revert later reads to rebuild the card.
        mywork = Instantiate(CardLister.Demand(code)).GetComponent<CrashWorks>();
        
        name = mywork.name;
        mywork.name = code;

        exer = mywork.GetComponent<CalcExer>();
        mywork.transform.SetParent(transform);
        mywork.transform.localPosition = Vector3.zero;
        mywork.transform.localScale = Vector3.one;
        mywork.gameObject.SetActive(true);
        Tgs = CrashState.Awake;
        // Pieces always enter at full health.
        mywork.hp = mywork.maxhp;

        // The entry dash starts 300 ms after the RPC was sent, from the current position.
        StartCoroutine(ShotCall(300, to, transform.position, info));
        RezCD("ose");
        RezCD("turn");
        pos = transform.position;

        if (mywork.GetComponent<Antidoted>() != null)
        {
            antidote = true;
        }
        if(mywork.GetComponent<Virused>() != null)
        {
            infected = true;
        }

        // Hidden pieces, NoVisible ones seen by a non-owner, keep their body, label and range
        // marker switched off.
        if (Hidden)
        {
            master.gameObject.SetActive(false);
            myinfo.gameObject.SetActive(false);
            assaultvis.gameObject.SetActive(false);
        }
        else
        {
            master.gameObject.SetActive(true);
            myinfo.gameObject.SetActive(true);
            Bubbler.Demand(transform.position, R * 2);
            if(mywork.rarity == Rarity.Zended || mywork.rarity == Rarity.Ruler)
            {
                if (mywork.myname != "T.R.E.")
                {
                    RezCD("air");
                    RezCD("door");
                }
            }
        }

        // Hard mode gives every bot piece +1 ATK and +1 life when it spawns.
        if(isBot && CZMenu.hardmode)
        {
            ChangeState(new ChangeState() {style= ChangeStyle.Add,life=1,power=1});
        }
    }
    /// <summary>
    /// Converts the RPC's send time plus waittime (ms) into a shared start time. All clients then
    /// compute the same dash state for the same server time, whatever their network delay.
    /// </summary>
    IEnumerator ShotCall(int waittime, Vector3 evec, Vector3 epos, PhotonMessageInfo info)
    {
        dashStartTime = info.SentServerTimestamp+ waittime;
        dashV = evec;
        dashFromPos = epos;
        yield return null;
        CheckDD();
    }
    void CheckDD()
    {
        // Seconds since the dash start, floored at -1. Before the start, the piece is parked at
        // the dash origin in Wait, and Update calls this again each frame until the start passes.
        float etime = Mathf.Max(-1,(PhotonNetwork.ServerTimestamp - dashStartTime) / 1000f);
        if (etime <= 0)
        {
            pos = transform.position = dashFromPos;
            tgs = CrashState.Wait;
            return;
        }
        if (!Hidden)
        {
            GameObject g = Duster.Demand(transform.position - Vector3.right * 0.125f, 8, 60, 30f, false);
            GameObject h = Duster.Demand(transform.position + Vector3.right * 0.125f, 8, -60, 30f, false);
            // The dust trails point opposite the current velocity.
            float rev = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg + 180;
            g.transform.localEulerAngles = Vector3.forward * rev;
            h.transform.localEulerAngles = Vector3.forward * rev;
            g.transform.localScale = Vector3.one * 0.5f * 8;
            h.transform.localScale = Vector3.one * 0.5f * 8;
        }
        CrashManager.SetChara(this);
        
        tgs = CrashState.Move;
        // Jumps straight to where the dash would be after etime seconds, which makes up for
        // network delay.
        CalcDD(dashV, dashFromPos, etime, out pos, out v);
    }

    /// <summary>
    /// Closed-form motion under the same per-frame decay as Update. The per-frame factor is f = 1 -
    /// 5/(SemiSpeed*60), so after t seconds the velocity is evec * f^(60t). The loop builds decay =
    /// f^60 (one second of decay), and the position is the integral evec * (decay^t - 1) /
    /// ln(decay). For SemiSpeed 5, f ≈ 0.9833 and decay ≈ 0.365, so about 63% of the speed is lost
    /// each second.
    /// </summary>
    void CalcDD(Vector3 evec,Vector3 epos,float etime,out Vector3 resp, out Vector3 resv)
    {
        // A zero-speed piece does not move at all.
        if(Speed == 0)
        {
            resv = Vector3.zero;
            resp = epos;
            return;
        }
        float decay = 1;
        for (int i = 0; i < 60; i++)
            decay = Mathf.Lerp(decay, 0, 1 - Mathf.Pow(1 - 5f / (SemiSpeed * 60f), 1));
        var A = Mathf.Pow(decay, etime) / Mathf.Log(decay);
        var B = Mathf.Pow(decay, 0) / Mathf.Log(decay);
        var C = A - B;
        resp = epos + evec * C / Sein.Wi;
        resv = evec * Mathf.Pow(1f - 5f / (SemiSpeed * 60f), etime * 60f);
    }

    [PunRPC]
    void ImportDD(int waittime, Vector3 evec, Vector3 epos, PhotonMessageInfo info)
    {
        // Inactive objects cannot start coroutines, so pieces hidden by Revert ignore the dash.
        if (gameObject.activeSelf)
            StartCoroutine(ShotCall(waittime,evec, epos,info));
    }

    

    [PunRPC]
    void SyncVec(Vector3 position)
    {
        // Hard-sets the position and stops the piece; the owner uses it to correct drift.
        pos = position;
        v = Vector3.zero;
    }

    public bool InMyField
    {
        get
        {
            // True when the piece is in its own half: below y = 0 for the first side, above it for
            // the other side.
            return (pos.y < 0) ^ OtherSide;
        }
    }

    /// <summary>
    /// Set writes absolute values, where -1 means leave unchanged, and life sets both maxhp and HP.
    /// Add is doubled under the DubTune super. Mul multiplies every stat, so a factor of 1 keeps
    /// it. The before and after codes are compared so the shine and sound play only on a real
    /// change, and only within the ±8..55 range that the code can hold.
    /// </summary>
    public void ChangeState(ChangeState kore)
    {
        int prev = EncodeStatusCode();
        if(kore.style == ChangeStyle.Set)
        {
            if (kore.power != -1)
                ATK = kore.power;
            if (kore.speed != -1)
                Speed = kore.speed;
            if (kore.life != -1)
                mywork.maxhp = HP = kore.life;
        }
        if (kore.style == ChangeStyle.Add)
        {
            int mul = PlayerManager.MotherPlayer(this).CheckSuper(SuperField.DubTune) ? 2 : 1;
            ATK += kore.power * mul;
            Speed += kore.speed * mul;
            mywork.maxhp += kore.life * mul;
            HP += kore.life * mul;
        }
        if (kore.style == ChangeStyle.Mul)
        {
            ATK *= kore.power;
            Speed *= kore.speed;
            mywork.maxhp *= kore.life;
            HP *= kore.life;
        }
        int after = EncodeStatusCode();
        if (prev != after)
        {
            Ariser();
            RezCD("gem");
        }
    }

    /// <summary>
    /// Handles this piece being struck by b. Damage comes from the card's calculator (using b's
    /// attack) or from calcdamage, capped at 1 by Barriar. A shield absorbs the whole hit and is
    /// used up. A survivor is knocked away from b. Returns true when this piece drops to HP &lt;= 0
    /// while b is still active.
    /// </summary>
    public bool DoubleWork(CrasherBase b, int calcdamage)
    {
        int p = 5;
        bool defeated = false;
        Vector3 bias = b.pos - pos;
        int damage = calcdamage;
        if (exer != null && !Silenced)
            damage = exer.DamageCalc(new TaskInfo() { me = this, opp = b, isMine = MySide }, b.CalcATK);
        if (PlayerManager.MotherPlayer(this).CheckSuper(SuperField.Barriar))
            damage = Mathf.Min(1, damage);
        float face = Mathf.Atan2(bias.y, bias.x) * Mathf.Rad2Deg;
        
        Sibuki s = null;
        if (!IsMine)
        {
            s = Sibuki.DemandSibuki(null, new Color(0.7529412f, 0f, 0f, 0f),
                new Color(0.7529412f, 0.627451f, 0.2509804f, 0.7529412f), 0 + face);
        }
        else
        {
            s = Sibuki.DemandSibuki(null, new Color(0f, 0.627451f, 0.7529412f, 0f),
                new Color(0.2509804f, 0.627451f, 0.7529412f, 0.7529412f), 0 + face);
        }

        // Places the hit effect at the contact point between the two circles, R/(R+b.R) of the way
        // from this piece to b.
        s.transform.position = Vector3.Lerp(pos, b.pos, R / (b.R + R));
        Squariser.Demand(Vector3.Lerp(pos, b.pos, R / (b.R + R)), 2, face);

        
        
        if (shield)
        {
            shield = false;
            RezCD("metal");
            CallChanger();
            damage = 0;
        }
        else
        {
            RezCD("fire5");
            HP = Mathf.Max(-100, HP - damage);
            DamagerX.Demand(damage.ToString(), Color.white, transform.position + Vector3.back * 0.01f, DamagerX.Style.Damage);
        }
        
        // Knockback grows with damage clamped to 2..6 and shrinks with size. For example, damage 4
        // at Size 1 gives 4*5/4*2 = 10 before dividing by Sein.Wi. Only the owner sends it, and
        // every client replays it after 200 ms.
        if (HP > 0 && photonView.IsMine)
            photonView.RPC("ImportDD", RpcTarget.All, 200,
                -bias.normalized * Mathf.Clamp(damage, 2, 6) * p / 4 * 2 / mywork.Size / Sein.Wi, pos);
        if (HP <= 0 && b.gameObject != null && b.gameObject.activeSelf)
            defeated = true;
        return defeated;
    }

    /// <summary>
    /// Handles a contact with b, at most once per 0.35 s per partner. For opposite sides it fires
    /// b's Attack tasks and returns true. For same-side pieces (unless NoWithin is set on either)
    /// it fires b's SyncPlus. If b is moving faster or against this piece, b also fires Sync and
    /// this piece is pushed off using b's attack. Otherwise this piece gets a gentle nudge away.
    /// </summary>
    public bool WithinWork(CrasherBase b)
    {
        bool hit = false;
        int p = 5;
        Vector3 bias = b.pos - pos;
        

        if(localHitWait.Where(t=>t.obj == b).Count() > 0)
        {
            return hit;
        }
        // The cooldown is recorded before the side checks, so even a contact that does nothing
        // blocks repeats for 0.35 s.
        localHitWait.Add(new HitWait() { obj = b, wait = 0.35f });
        
        if (OtherSide != b.OtherSide)
        {
            if (b.gameObject != null && b.gameObject.activeSelf)
            {
                hit = true;
                b.mywork.AllTaskS(new TaskInfo() { me = b, opp = this, isMine = b.MySide }, TaskTrigger.Attack);
            }
        }
        else
        {
            if (!b.NoWithin && !NoWithin)
            {
                if (b.gameObject.activeSelf)
                    b.mywork.AllTaskS(new TaskInfo() { me = b, opp = this, isMine = MySide }, TaskTrigger.SyncPlus);
                
                float face = Mathf.Atan2(bias.y, bias.x) * Mathf.Rad2Deg;
                Squariser.Demand(Vector3.Lerp(pos, b.pos, R / (b.R + R)), 2, face);

                if (b.tgs != CrashState.Stand
                    && (b.v.magnitude > v.magnitude || Vector3.Dot(b.v, v) < 0))
                {
                    if (b.gameObject.activeSelf)
                        b.StartCoroutine(b.mywork.AllTask(new TaskInfo() { me = b, opp = this, isMine = MySide }, TaskTrigger.Sync));
                    RezCD("saint");
                    v = Vector3.zero;
                    if (photonView.IsMine)
                        photonView.RPC("ImportDD", RpcTarget.All, 200, -bias.normalized
                            * Mathf.Clamp(b.mywork.atk, 2, 6) * p, pos);
                }
                else
                {
                    V = -bias.normalized * 1f;
                    if (photonView.IsMine)
                        photonView.RPC("ImportDD", RpcTarget.All, 0, -bias.normalized * 1f, pos);
                }
            }
        }
        return hit;
    }

    public void OtherChange()
    {
        if (TotalManager.singleMode)
        {
            isBot = !isBot;
            return;
        }
        // With two players, 3 - actor swaps the owner between actors 1 and 2. In single mode the
        // piece instead changes side by toggling isBot.
        photonView.TransferOwnership(3 - photonView.Owner.ActorNumber);
    }
    
    [PunRPC]
    void DeathTask()
    {
        RezCD("def");
        // Zended and Ruler cards get the heavier effects and shake, except the card named T.R.E.
        bool limit = mywork.rarity == Rarity.Zended || mywork.rarity == Rarity.Ruler;
        if (mywork.myname == "T.R.E.")
            limit = false;
        if (limit)
        {
            RezCD("cbreak");
            RezCD("bomblight");
        }
        Component cp = ComicSpriter.Demand(0.3f, new Color(1f, 0.5f, 0.25f, 0.5f), ComicPtn.Hit);
        cp.transform.position = transform.position;
        cp.transform.localScale = Vector3.one * R * 3;
        MainCameraWork.Quake(mywork.cost *0.1f * (limit ? 1.5f : 1f));
        StartCoroutine(DeathTaskCor());
        Back1.Pulser();
    }

    /// <summary>
    /// Ignored for destroyed or inactive pieces. It runs the card's tasks for the trigger, with
    /// aite as the opponent.
    /// </summary>
    public void DoTask(TaskTrigger kore,CrasherBase aite = null)
    {
        if (this == null || gameObject == null || !gameObject.activeSelf)
            return;
        
        StartCoroutine(mywork.AllTask(new TaskInfo() { me = this, opp = aite,isMine = MySide }, kore));
    }
    IEnumerator DeathTaskCor()
    {
        // The piece's own Death tasks finish before any other piece reacts. Then every listed
        // piece gets DeadBoth, same-side pieces get DeadAllay and opposite-side pieces get
        // DeadEnemy.
        yield return StartCoroutine(mywork.AllTask(new TaskInfo() { me = this, isMine = MySide }, TaskTrigger.Death));
        CrashManager.CharaList.ForEach(t => t.DoTask(TaskTrigger.DeadBoth,this));
        CrashManager.CharaList.Where(t => t.OtherSide == OtherSide).ToList()
            .ForEach(t => t.DoTask(TaskTrigger.DeadAllay, this));
        CrashManager.CharaList.Where(t => t.OtherSide != OtherSide).ToList()
            .ForEach(t => t.DoTask(TaskTrigger.DeadEnemy,this));
        // Only the owner draws, so the card is drawn once rather than on every client.
        if (PlayerManager.MotherPlayer(this).CheckSuper(SuperField.RequiemField) && photonView.IsMine)
            PlayerManager.MotherPlayer(this).DrawCardDef();
        for (int i = 0; i < 16; i++)
        {
            Color on = Color.Lerp(new Color(1, 0, 0),
                new Color(0, Random.Range(0, 0.5f), Random.Range(0, 0.5f)),Random.Range(0.25f,0.5f));
            BloodyWork.Demand(transform.localPosition + Vector3.forward * 0.1f, on,0.4f * R/1.5f*2f);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Periodic owner-side resync, only while the piece is standing.
    /// </summary>
    public void PDWork()
    {
        if (!photonView.IsMine)
            return;
        if (tgs == CrashState.Stand)
        {
            photonView.RPC("SyncVec", RpcTarget.Others, pos);
            photonView.RPC("SyncStates", RpcTarget.Others, EncodeStatusCode());
        }
    }

    /// <summary>
    /// Only the owner may start a dash. It is replayed on all clients 300 ms after sending.
    /// </summary>
    public void Attack(Vector3 to)
    {
        if (!photonView.IsMine)
            return;
        photonView.RPC("ImportDD", RpcTarget.All, 300, to, pos);
    }

    [PunRPC]
    void DashTask(Vector3 velocity, PhotonMessageInfo info)
    {
        StartCoroutine(DashTaskCor(velocity, info.SentServerTimestamp + 300));
    }

    /// <summary>
    /// Waits until the shared start time, then applies the velocity once.
    /// </summary>
    IEnumerator DashTaskCor(Vector3 velocity, int startTime)
    {
        while (true)
        {
            float elapsed = Mathf.Max(-1, (PhotonNetwork.ServerTimestamp - startTime) / 1000f);
            if (elapsed >= 0)
            {
                RezCD("turn");
                V = velocity;
                break;
            }
            yield return null;
        }
    }

    [PunRPC]
    void DemandRes()
    {
        photonView.RPC("SyncVec", RpcTarget.Others, pos);
        photonView.RPC("SyncStates", RpcTarget.Others, EncodeStatusCode());
    }
    [SerializeField]
    private GameObject shieldObj;
    void Update()
    {
        // Observers tint pieces by side, and players tint them by ownership.
        master.material.SetInt("_Phase", TotalManager.Observer ? (OtherSide?0:1) : (IsMine?1:0));
        master.material.SetInt("_Siren", Silenced ? 1 : 0);
        master.material.SetInt("_Virus", Virus ? 1 : 0);
        master.material.SetInt("_Antidote", antidote ? 1 : 0);
        shieldObj.SetActive(shield);
        transform.localEulerAngles = Vector3.right * 0;
        if (Tgs == CrashState.Loading)
            return;

        // A piece whose HP drops to 0 or below enters Death even without a Destroy call. The
        // direct field write skips the sticky-state setter.
        if (HP <= 0 && Tgs != CrashState.Dead)
            tgs = CrashState.Death;
        foreach(var hit in localHitWait)
        {
            hit.wait -= Time.deltaTime;
        }
        localHitWait.RemoveAll(t => t.wait <= 0);
        DispState();
        transform.localScale = Vector3.one * mywork.Size * 1.5f;
        // Only the owner moves Death to Dead and broadcasts DeathTask, so the death effects run
        // once per client.
        if (photonView.IsMine && Tgs == CrashState.Death)
        {
            tgs = CrashState.Dead;
            photonView.RPC("DeathTask", RpcTarget.All);
        }
        //死んで待ち中
        if(!TotalManager.Observer && (!photonView.IsMine) && (HP <= 0))
        {
            deadcall += Time.deltaTime;
            // Asks the owner for fresh state after 0.75 s. Subtracting 2 means the next request
            // needs about 2 more seconds.
            if(deadcall > 0.75f)
            {
                deadcall -=2;
                Debug.Log("DemandRes");
                photonView.RPC("DemandRes", photonView.Owner);
            }
        }
        else
        {
            deadcall = 0;
        }

        // Dead pieces skip syncing, range checks and movement.
        if ((HP <= 0))
            return;
        if (needRPC && !TotalManager.singleMode)
        {
            photonView.RPC("SyncStates", RpcTarget.Others, EncodeStatusCode());
            needRPC = false;
        }

        // Range checks start once the entry dash is over. An enemy is in reach when the centres
        // are within both radii plus this card's range.
        if (Tgs != CrashState.Awake)
        {
            foreach (var o in CrashManager.CharaList.Where(t => t.OtherSide != OtherSide))
            {
                Vector3 diff = o.pos - pos;
                if (diff.magnitude <= o.R + R + mywork.range)
                {
                    if (!ins.Contains(o))
                    {
                        ins.Add(o);
                        if (Tgs == CrashState.Stand)
                        {
                            Vector3 aimPos;
                            Vector3 aimV;
                            // Aims at where the enemy will be 0.5 s from now, using the same decay
                            // model.
                            o.CalcDD(o.v, o.pos, 0.5f, out aimPos, out aimV);
                            StartCoroutine(mywork.AllTask(new TaskInfo() { me = this, opp = o,pos = aimPos,isMine = MySide },
                                TaskTrigger.Assault));
                        }
                    }
                }else if (ins.Contains(o))
                {
                    ins.Remove(o);
                }
            }
        }

        master.gameObject.SetActive(!Hidden);
        myinfo.gameObject.SetActive(!Hidden);

        assaultvis.SetActive(Tgs == CrashState.Stand && !Hidden && !Silenced && mywork.range > 0);

        // The parent transform is scaled by Size * 1.5, so dividing by it makes the marker's world
        // size equal to range + R.
        assaultvis.transform.localScale = Vector3.one * (mywork.range + R)/mywork.Size / 1.5f;
        
        if (Speed == 0 && photonView.IsMine)
        {
            v = Vector3.zero;
        }

        // A moving piece counts as stopped once its speed falls below 0.1 and it has no active
        // contact cooldowns. The owner then pins the position on all clients, and the Stand tasks
        // fire.
        if (localHitWait.Count == 0 && tgs == CrashState.Move && v.magnitude < 0.1f)
        {
            if (photonView.IsMine)
            {
                photonView.RPC("SyncVec", RpcTarget.All, pos);
            }
            StartCoroutine(mywork.AllTask(new TaskInfo() { me = this, isMine = MySide }, TaskTrigger.Stand));
            Tgs = CrashState.Stand;
        }

        if (tgs == CrashState.Wait)
        {
            CheckDD();
        }

        if (Tgs != CrashState.Awake)
        {
            //壁判定
            pos += v / Sein.Wi * Time.deltaTime;
            v = Vector3.Lerp(v, Vector3.zero, 1 - Mathf.Pow(1 - 5f / (SemiSpeed * 60), Time.deltaTime * 60));
            // At a side wall the position is mirrored about the limit: with R 0.5 and x -5.7, the
            // limit is -5.5 and x becomes -5.3. NoWall instead wraps to the far side, so -5.7
            // becomes 5.3, and no Bound tasks fire.
            if (pos.x < -6 + R)
            {
                RezCD("aura");
                Bounder.Demand(new Vector3(-6.05f, pos.y, 0), 1);
                if (NoWall)
                {
                    pos.x = (6 - R) * 2f + pos.x;
                }
                else
                {
                    StartCoroutine(mywork.AllTask(new TaskInfo() { me = this, isMine = MySide }, TaskTrigger.Bound));
                    v.x = Mathf.Abs(v.x);
                    pos.x = -(6 - R) * 2f - pos.x;
                }
            }
            if (pos.x > 6 - R)
            {
                RezCD("aura");
                Bounder.Demand(new Vector3(6.05f, pos.y, 0), 1);
                if (NoWall)
                {
                    pos.x = -(6 - R) * 2f + pos.x;
                }
                else
                {
                    StartCoroutine(mywork.AllTask(new TaskInfo() { me = this, isMine = MySide }, TaskTrigger.Bound));
                    v.x = -Mathf.Abs(v.x);
                    pos.x = (6 - R) * 2f - pos.x;
                }
            }
            if (CrashManager.SignalCheck(this))
            {
                RezCD("aura");
                Debug.Log("sigmas");
                v.y *= -1;
            }
            float bw = 6f;
            // Crossing the bottom edge while moving down bounces the piece. A first-side piece
            // goes back to its owner's hand; an other-side piece hits the player, fires Bound and
            // gets an extra push back of 12/SemiSpeed.
            if (pos.y < -bw + R && (v.y < 0))
            {
                RezCD("saint");
                v.y = Mathf.Abs(v.y);
                pos.y = -(bw - R) * 2f - pos.y;
                if (!OtherSide)
                    Revert();
                if (OtherSide)
                {
                    Damaging();
                    StartCoroutine(mywork.AllTask(new TaskInfo() { me = this, isMine = MySide }, TaskTrigger.Bound));
                    v.y += 12f/SemiSpeed;
                }
            }
            // Mirror of the bottom case: the top edge returns other-side pieces and lets
            // first-side pieces deal damage.
            if (pos.y > bw - R && (v.y > 0))
            {
                RezCD("saint");
                v.y = -Mathf.Abs(v.y);
                pos.y = (bw - R) * 2f - pos.y;
                if (OtherSide)
                    Revert();
                if (!OtherSide)
                {
                    Damaging();
                    StartCoroutine(mywork.AllTask(new TaskInfo() { me = this, isMine = MySide }, TaskTrigger.Bound));
                    v.y -= 12f / SemiSpeed;
                }
            }

            transform.position = pos;
        }
        ov = v;
    }

    /// <summary>
    /// Sends the piece back to a hand as a card. NoBounce blocks this unless absolute is set, and
    /// dying pieces are never returned. The CruelFlow super replaces the card with "soul". Bots
    /// return to player2's hand. The owner adds the card to its own hand and destroys the piece
    /// over the network, while other clients only hide it until that destroy arrives.
    /// </summary>
    public void Revert(bool absolute = false)
    {
        if (!absolute && mywork != null && NoBounce)
            return;
        if (Tgs == CrashState.Death || Tgs == CrashState.Dead)
            return;
        
        if (this == null || gameObject == null)
            return;
        Bubbler.Demand(transform.position, R * 2);
        string code = mywork.name;
        if (PlayerManager.MotherPlayer(this).CheckSuper(SuperField.CruelFlow))
            code = "soul";
        if (isBot)
        {
            PlayerManager.player2.AddHand(CardLister.MakeCard(code), true);
            PhotonNetwork.Destroy(gameObject);
            return;
        }
        if (photonView.IsMine)
        {
            TotalManager.myplayer.AddHand(CardLister.MakeCard(code),true);
            PhotonNetwork.Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void Damaging()
    {
        //ダメージエフェクトとか出して
        //自分の攻撃力分相手Playerにダメージ
        int fact = CalcATK;
        if (fact == 0)
            return;
        RezCD("fire5");
        // Barriar caps the hit at 1. In single mode a player's piece checks player2's barrier;
        // otherwise the local player's barrier is checked.
        if(TotalManager.singleMode && !isBot)
        {
            if (PlayerManager.player2.CheckSuper(SuperField.Barriar))
            {
                Debug.Log("barriar");
                fact = Mathf.Min(1, fact);
            }
        }else
        if (CBarriar)
        {
            Debug.Log("barriar");
            fact = Mathf.Min(1, fact);
        }
        MainCameraWork.Quake(fact * 0.1f + 0.5f);
        Vector3 hitPos = transform.position;
        hitPos.y = (OtherSide ? -6 : 6);
        DamagerX.Demand(fact.ToString(), Color.white, hitPos + Vector3.back * 0.01f, DamagerX.Style.Damage);

        Squariser.Demand(hitPos, 2, UnityEngine.Random.Range(-45, 45) + 90);

        Sibuki s = null;
        if (!IsMine)
        {
            s = Sibuki.DemandSibuki(null, new Color(0.7529412f, 0f, 0f, 0f),
            new Color(0.7529412f, 0.627451f, 0.2509804f, 0.7529412f), 270);
        }
        else
        {
            s = Sibuki.DemandSibuki(null, new Color(0f, 0.627451f, 0.7529412f, 0f),
            new Color(0.2509804f, 0.627451f, 0.7529412f, 0.7529412f), 90);
        }

        s.transform.position = hitPos;



        if (TotalManager.Observer)
            return;
        RedHotWork(fact);
        // In multiplayer the owner shows only the effects, and the life loss is applied by the
        // other client. In single mode, player pieces hurt player2 and bots hurt the local player.
        if (photonView.IsMine && !TotalManager.singleMode)
            return;
        if (TotalManager.singleMode && !isBot)
            PlayerManager.player2.ChangeLife(-fact);
        else
            TotalManager.myplayer.ChangeLife(-fact);
    }

    /// <summary>
    /// Under the RedHot super, every piece on this piece's side takes the same damage.
    /// </summary>
    void RedHotWork(int num)
    {
        if (!PlayerManager.MotherPlayer(this).CheckSuper(SuperField.RedHot))
            return;

        RezCD("shott");
        foreach (var o in CrashManager.CharaList.Where(t=>t.OtherSide == OtherSide))
        {
            o.Damage(num);
        }
        if (!photonView.IsMine || TotalManager.singleMode)
            PlayerManager.WhichPlayer(!OtherSide).photonView.RPC("RiseTrapWork",RpcTarget.All);
    }

    class HitWait
    {
        public CrasherBase obj;
        public float wait;
    }
    /// <summary>
    /// Shared dash parameters set by ShotCall and read by CheckDD: start time in server ms, initial
    /// velocity and origin.
    /// </summary>
    int dashStartTime;
    Vector3 dashFromPos;
    Vector3 dashV;
}
