/*
 * Shows each side's status through scene Text, TextMesh and Image references set in the Inspector,
 * and exposes them through static members. Start stores the instance in a static field, and every
 * static accessor and SetStringer reads through it, so they need a started StateTexts in the
 * scene. GuaDua is separate: it scrambles the digits of a string while the local player has a
 * certain super active.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateTexts : MonoBehaviour
{
    [SerializeField]
    Text dmt;
    [SerializeField]
    Text dot;
    /// <summary>
    /// Shared instance for the static members, assigned in Start; before that the accessors
    /// dereference null.
    /// </summary>
    static StateTexts self;
    /// <summary>
    /// Returns src unchanged unless TotalManager.myplayer exists and has SuperField.GuaDua.
    /// Otherwise each digit becomes a random digit from 0 to 9 (the upper bound of Random.Range is
    /// exclusive), and other characters stay, so "HP 120" may come out as "HP 857".
    /// </summary>
    public static string GuaDua(string src)
    {
        if(TotalManager.myplayer==null || !TotalManager.myplayer.CheckSuper(SuperField.GuaDua))
        {
            return src;
        }

        var a = src.ToCharArray();
        for (int i = 0; i < a.Length; i++)
        {
            if(a[i] >= '0' && a[i] <= '9')
            {
                a[i] = (char)(Random.Range(0, 10) + '0');
            }
        }
        return new string(a);
    }
    private void Start()
    {
        self = this;
    }
    /// <summary>
    /// A side of true writes to tm/tmj and false to to/toj. Because time1 is always true, the first
    /// text of the pair is cleared and the j text gets kore.
    /// </summary>
    public static void SetStringer(bool side,string kore)
    {
        bool time1 = true;
        if (side)
        {
            self.tm.text = time1 ? "" : kore;
            self.tmj.text = !time1 ? "" : kore;

        }
        else
        {
            self.to.text = time1 ? "" : kore;
            self.toj.text = !time1 ? "" : kore;
        }
    }

    [SerializeField]
    Text tm;
    [SerializeField]
    Text to;

    [SerializeField]
    Text tmj;
    [SerializeField]
    Text toj;

    public static Text DMT { get { return self.dmt; } }
    public static Text DOT { get { return self.dot; } }

    [SerializeField]
    TextMesh tml;
    [SerializeField]
    TextMesh tel;
    [SerializeField]
    Image mmm;
    [SerializeField]
    Image emm;

    public static Image MMM { get { return self.mmm; } }
    public static Image EMM { get { return self.emm; } }
    public static TextMesh _1Life { get { return self.tml; }}
    public static TextMesh _2Life { get { return self.tel; }}
}
