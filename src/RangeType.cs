public enum RangeType
{
    Target,
    Self,
    Both,
    AllayAll,
    EnemyAll,
    Current,
    All,
    NearAllay,
    NearEnemy,
    LowEnemy,
    HighEnemy,
    AllNotMe
}
