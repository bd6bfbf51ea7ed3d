public enum Target
{
    Both,
    Self,
    Target
}
