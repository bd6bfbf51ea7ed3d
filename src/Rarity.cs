public enum Rarity
{
    Normal,
    Ruler,
    Secret,
    Token,
    Zended
}
