/*
 * Static switch for recording. StartCapture locks the frame rate to 30, so each frame is 1/30 s of
 * game time, matching Sound2's clock, and starts the sound log. StopCapture restores real time and
 * has Sound2 mix the log into a WAV file. Both need an instance that has run Awake.
 */
using UnityEngine;

public class SimpleCapture : MonoBehaviour {
	static SimpleCapture self;

	[SerializeField]
	AudioClip addBGM;
	[SerializeField]
    float volume;

	int counter;

	bool cc;

	bool cap;

    public static bool NowCapt {
        get {
			return self != null && self.cap;
        }
    }

	void Awake(){
		self = this;
	}

	void Update(){
    }

	public static void StartCapture () {
		Time.captureFramerate = 30;

		self.cap = true;
		self.counter = 0;
		Sound2.StartLog();
		Debug.Log ("rec start");
	}

	public static void StopCapture () {
		Time.captureFramerate = 0;
		self.cap = false;

		Sound2.EndLog (self.addBGM,self.volume);
		Debug.Log ("rec end : " + self.counter);
	}
}
