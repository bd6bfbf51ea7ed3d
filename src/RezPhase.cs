public sealed class RezPhase
{
  public int firstSeq;
  public int secondSeq;
  public string firstStr;
  public string secondStr;
  public string changeStr;
  public bool autoPhase;
}
