public enum Calcer
{
    Sum,
    Max
}
