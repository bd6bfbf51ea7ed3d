public enum Version
{
    V1,
    V2
}
