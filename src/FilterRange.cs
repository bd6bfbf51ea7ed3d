/*
 * Narrows the crashers from another TargetBase to those inside a shape around a center point. Calc
 * takes the src result, then keeps each crasher whose localPosition passes the test chosen by
 * morph, using range divided by Sein.Wi and widened by the candidate's R. Circle and OppCircle
 * measure straight-line distance, while the others compare single axes or boxes; HRect and VRect
 * use a fixed 1 on their short axis. The filtering is lazy, so it runs when the caller enumerates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class FilterRange : TargetBase
{
    [SerializeField]
    public Morph morph;

    public enum Morph
    {
        Circle,
        Forward,
        Vertical,
        Cross,
        Horizontal,
        HRect,
        VRect,
        OppCircle,
    }


    [SerializeField]
    TargetBase src;

    [SerializeField]
    public float range;

    [SerializeField]
    bool pointed;
    public override IEnumerable<CrasherBase> Calc(TaskInfo info)
    {
        //範囲はscalerを自動取得する。
        var v = info.CPos;
        var scaledRange = range / Sein.Wi;
        switch(morph)
        {
            case Morph.OppCircle:
                // Same circle test as Circle, but centred on the opponent's Pos instead of
                // info.CPos.
                return src.Calc(info).Where(t => (info.opp.Pos - t.transform.localPosition).magnitude < scaledRange + t.R + info.R);
            case Morph.Circle:
                return src.Calc(info).Where(t => (v - t.transform.localPosition).magnitude < scaledRange + t.R + info.R);
            case Morph.Forward:
                // Keeps a vertical strip on the facing side: targets above the center when
                // Otherside is false, at or below it when Otherside is true.
                return src.Calc(info).Where(t => Mathf.Abs(v.x - t.transform.localPosition.x) < scaledRange + t.R && v.y < t.transform.localPosition.y ^ info.Otherside);
            case Morph.Vertical:
                return src.Calc(info).Where(t => Mathf.Abs(v.x - t.transform.localPosition.x) < scaledRange + t.R);
            case Morph.Horizontal:
                return src.Calc(info).Where(t => Mathf.Abs(v.y - t.transform.localPosition.y) < scaledRange + t.R);
                case Morph.Cross:
                return src.Calc(info).Where(t => Mathf.Abs(v.x - t.transform.localPosition.x) < scaledRange + t.R || Mathf.Abs(v.y - t.transform.localPosition.y) < scaledRange + t.R);
            case Morph.HRect:
                return src.Calc(info).Where(t => (Mathf.Abs(v.x - t.transform.localPosition.x) < t.R + 1) && (Mathf.Abs(v.y - t.transform.localPosition.y) < scaledRange + t.R));
            case Morph.VRect:
                return src.Calc(info).Where(t => (Mathf.Abs(v.x - t.transform.localPosition.x) < scaledRange + t.R) && (Mathf.Abs(v.y - t.transform.localPosition.y) < 1 + t.R));
        }
        return null;

    }
}
