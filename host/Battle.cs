// Temporary: stands in for host/Battle.cs until its helper writes it.
public static class Battle
{
    public static void Build() { }
    public static void RegisterPrefabs() { }
}
