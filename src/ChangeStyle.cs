public enum ChangeStyle
{
    Set,
    Add,
    Mul,
    Sub,
    Fix = Set
}
