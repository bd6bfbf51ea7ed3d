using UnityEngine;

public class IIR
{
  private IIR1d x;
  private IIR1d y;
  private IIR1d z;

  public IIR(float hz)
  {
    x = new IIR1d(hz);
    y = new IIR1d(hz);
    z = new IIR1d(hz);
  }

  public void SetHz(float hz)
  {
    x.SetHz(hz);
    y.SetHz(hz);
    z.SetHz(hz);
  }

  public Vector3 Put(Vector3 data)
  {
    return new Vector3(x.Put(data.x), y.Put(data.y), z.Put(data.z));
  }
}
