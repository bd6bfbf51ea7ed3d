public enum StatsKind
{
    All,
    AntiLife,
    Cost,
    Power,
    Speed,
    Life,
    One
}
