public sealed class RezSE
{
  public string tag;
  public string file;
}
