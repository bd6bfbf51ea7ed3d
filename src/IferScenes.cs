using UnityEngine;
using System.Linq;
public class IferScenes : Ifer
{
    [SerializeField]
    ScenesSub sub;

    public override bool Task(ASS info)
    {
        CrasherBase[] tar = CrashManager.CharaList.Where(t => t.OtherSide == info.Otherside).ToArray();
        switch (sub)
        {
            case ScenesSub.Bloody:
                return tar.Where(t => t.Pos.x < info.me.Pos.x).Count() > 0 && tar.Where(t => t.Pos.x > info.me.Pos.x).Count() > 0;
            case ScenesSub.Nature:
                return tar.Where(t => t.Pos.y < info.me.Pos.y).Count() > 0 && tar.Where(t => t.Pos.y > info.me.Pos.y).Count() > 0;
            case ScenesSub.HellsBell:
                return info.me.Tgs == CrasherBase.CrashState.Stand;
        }
        return true;
    }
}
