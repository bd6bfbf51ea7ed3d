/// <summary>
/// True only when info.me's CrashWorks has exactly atk 1, speed 4 and hp 9.
/// </summary>
public class IferMono : Ifer
{
    public override bool Task(TaskInfo info)
    {
        return info.me.mywork.atk == 1 && info.me.mywork.speed == 4 && info.me.mywork.hp == 9;
    }
}
