public enum ScenesSub
{
    Bloody,
    Nature,
    HellsBell
}
