/*
 * Positions the camera each frame and adds a decaying shake set through the static Quake.
 */
using UnityEngine;

public class MainCameraWork : MonoBehaviour
{
	IIR1d aiir = new IIR1d(1);

	private static MainCameraWork self;
	private float quake;

	void Start()
	{
		self = this;
	}

	public static void Quake(float power)
	{
		// Taking the maximum keeps a weaker call from cutting a stronger shake short.
		self.quake = Mathf.Max(power, self.quake);
	}

	void Update()
	{
		aiir.SetHz(Time.deltaTime * 1.5f);
		var cot = aiir.Put(PlayerManager.COT);
		// Decays by 1 per second, so a power of 0.5 ends after 0.5 seconds.
		quake = Mathf.Max(0, quake - Time.deltaTime);
		// Ends 20 units back, plus in-plane jitter of radius up to half the current quake.
		transform.localPosition = Vector3.right * 4.5f * 0 - Vector3.up * cot * -0 +Vector3.back * 20+ Vector3.Scale(new Vector3(1, 1, 0),Random.insideUnitSphere * quake * 0.5f);
	}
}
