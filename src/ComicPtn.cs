public enum ComicPtn
{
    Hit,
    Slash,
    SlashUp,
    Fire,
    Thunder,
    Thrust
}
