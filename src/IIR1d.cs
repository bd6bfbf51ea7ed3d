/*
 * Smooths a stream of floats with a second-order low-pass filter whose coefficients come from
 * SetHz, where each Put call is one sample, so the cut-off is in cycles per call. The first Put
 * fills the history with its input so the output starts there instead of rising from zero, and
 * setting Z makes Put pass the input straight through.
 */
using UnityEngine;

public class IIR1d
{
  private float[] inq = new float[3];
  private float[] outq = new float[2];

  public bool Z;
  private bool zero;

  private float a1;
  private float a2;
  private float b1;
  private float b2;
  private float b3;

  public IIR1d(float hz = 1)
  {
    SetHz(hz);
    zero = true;
  }

  public void Hack(float k)
  {
    inq[0] = k;
    inq[1] = k;
    inq[2] = k;
    outq[0] = k;
    outq[1] = k;
  }

  public void SetHz(float hz)
  {
    float w0 = 2.0f * Mathf.PI * hz;
    float w2 = Mathf.Pow(w0, 2);

    float w1 = Mathf.Sqrt(2.0f) * w0;
    float o1 = 4.0f + 2 * w1 + w2;
    a1 = -(-8.0f + 2 * w2) / o1;
    a2 = -(4.0f - 2 * w1 + w2) / o1;
    // With hz 0.1: w0 ≈ 0.628, o1 ≈ 6.17, b1 ≈ 0.064, a1 ≈ 1.168, a2 ≈ -0.424; b1+b2+b3+a1+a2 = 1,
    // so a constant input comes out unchanged.
    b1 = b3 = w2 / o1;
    b2 = 2 * b1;
  }

  public float Put(float data)
  {
    if (Z)
    {
      Hack(data);
      return data;
    }
    if (zero)
    {
      for (int i = 0; i < 3; i++) { inq[i] = data; }
      for (int i = 0; i < 2; i++) { outq[i] = data; }
      zero = false;
    }
    float oi = outq[1] * a1 + outq[0] * a2
               + (inq[2] * b1 + inq[1] * b2 + inq[0] * b3);

    inq[0] = inq[1]; inq[1] = inq[2]; inq[2] = data;
    outq[0] = outq[1]; outq[1] = oi;

    return oi;
  }
}
