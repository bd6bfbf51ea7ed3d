/*
 * Scene-dependent condition over allies, meaning the crashers whose OtherSide matches
 * info.Otherside.
 */
using UnityEngine;
using System.Linq;
public class IferScenes : Ifer
{
    [SerializeField]
    ScenesSub sub;

    public override bool Task(TaskInfo info)
    {
        CrasherBase[] allies = CrashManager.CharaList.Where(t => t.OtherSide == info.Otherside).ToArray();
        switch (sub)
        {
            case ScenesSub.Bloody:
                // Bloody needs one ally strictly left and another strictly right of me, and Nature
                // does the same on y; me never counts, since the comparisons are strict. HellsBell
                // only checks that me is in Stand.
                return allies.Where(t => t.Pos.x < info.me.Pos.x).Count() > 0 && allies.Where(t => t.Pos.x > info.me.Pos.x).Count() > 0;
            case ScenesSub.Nature:
                return allies.Where(t => t.Pos.y < info.me.Pos.y).Count() > 0 && allies.Where(t => t.Pos.y > info.me.Pos.y).Count() > 0;
            case ScenesSub.HellsBell:
                return info.me.Tgs == CrasherBase.CrashState.Stand;
        }
        return true;
    }
}
