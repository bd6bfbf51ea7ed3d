/*
 * Keeps one persistent "Sound" object, made on first use, that plays music through its own
 * AudioSource and effects through clones of a template object. While logging, each effect played
 * is stored with its start time on a clock that advances 1/30 s per frame. EndLog mixes these and
 * an optional looping music clip into one stereo 44100 Hz clip. It then writes that clip as a
 * 16-bit PCM WAV file through MakeFile, as WriteClip and WriteTestTone also do.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public sealed class Sound2 : MonoBehaviour {
    static AudioClip masterClip;
    static List<ALog> alog = new List<ALog>();
    /// <summary>
    /// One logged effect: the clip and its start time in seconds on the frame clock.
    /// </summary>
    class ALog {
        public AudioClip audio;
        public float time;
	}

	static bool logging;

    static float bgmv = 1;

    public static float BGMVolume {
        get {
            return bgmv;
        }
        set {
            bgmv = value;
        }
    }

    public static void SetBGMVolume(float volume) {
        if (self == null) {
			MakeMe ();
		}
        bgmv = volume;
		self.bgmSource.volume = volume;
    }

	static float mytime;

	void Update(){
		// Fixed step rather than Time.deltaTime, so under a 30 fps capture frame rate the log
		// times match the recorded video.
		mytime += 1f / 30f;
	}

	void AddLog(AudioClip kore){
		if (!logging) {
			return;
		}
		alog.Add (new ALog () { audio = kore,time = mytime});
	}

	public static void StartLog(){
		alog.Clear ();
        mytime = 0;
        logging = true;
	}

    public static void EndLog(AudioClip addBGM,float volume) {
        logging = false;
        // Length is the logged time in samples: 10 s gives 441000 frames, with twice as many
        // floats in datal for the interleaved channels.
        masterClip = AudioClip.Create ("tt", (int)(mytime * 44100), 2, 44100, false);

		float[] datal = new float[(int)(mytime * 44100 * 2)];

		foreach (var log in alog) {

			var clip = log.audio;
			float delay = log.time;

			// Source sample i fills the output frames from i*t up to (i+1)*t, t = 44100 / its rate;
			// a 22050 Hz clip gives t = 2, so sample i fills frames 2i and 2i+1, and a 48000 Hz
			// clip skips a sample now and then.
			float t = 44100f / clip.frequency;

			var data = new float[clip.samples*clip.channels];
			clip.GetData(data,0);
			int chan = clip.channels;

            for (int i = 0; i < clip.samples; i++) {
                for (int j = (int)(i * t); j < (int)((i + 1) * t); j++) {
                    // Index into the interleaved output: a clip logged at 1.5 s starts at
                    // (int)(1.5*44100)*2 = 132300, always on a whole stereo frame.
                    int index = (int)(delay * 44100) * 2 + j * 2;
                    if (index + 1 >= datal.Length || (i * chan) >= data.Length) {
                        break;
                    }
                    if (chan == 1) {
                        datal[index] += data[i];
                        datal[index + 1] += data[i];
                    }
                    if (chan == 2) {
                        datal[index] += data[i * 2];
                        datal[index + 1] += data[i * 2 + 1];
                    }
                }
            }
		}

		for (int i = 0 ; i < datal.Length - 2; i+=2) {
			datal [i] *= .84f;
			datal [i+1] *= .84f;
		}

        if (addBGM != null) {
            float[] bgmData = new float[addBGM.samples * addBGM.channels];
            addBGM.GetData(bgmData,0);
            // The music is read by index modulo its length, so it loops over the whole mix; volume
            // scales only the music.
            for (int loop = 0 ; loop < datal.Length - 2 ; loop+=2 ) {
                datal[loop] += volume * bgmData[loop%bgmData.Length];
                datal[loop+1] += volume * bgmData[(loop + 1)%bgmData.Length];
            }
		}

        // Ramps the first and last 88200 floats, one second of stereo (or the whole mix when it is
        // shorter), linearly: at i = 44100 both ends are halved.
        for (int i = 0 ; i < 44100*2 && i < datal.Length ; i++ ) {
            datal[i] *= i/(44100f*2f);
            datal[datal.Length-i-1] *= i/(44100f*2f);
        }

        masterClip.SetData (datal, 0);

        MakeFile("test.wav");
	}

	public static void WriteTestTone () {
		masterClip = AudioClip.Create ("tt", 44100*2, 2, 44100, false);
		Kakidasi ();
	}

    /// <summary>
    /// Fills only the even, left-channel slots with a 220 Hz sine that rises from silence toward
    /// full level over two seconds; the right channel stays zero.
    /// </summary>
    static void  Kakidasi() {
		float[] datal = new float[44100 * 2 * 2];
        for (int i = 0; i < 44100*2; i++ ) {
            for(int j = 0;j < 1;j++){
                datal[i*2 + j] = Mathf.Sin(440 * i * Mathf.PI/44100) * i/(44100f*2f);
            }
		}
        masterClip.SetData (datal, 0);

		MakeFile ("test.wav");
	}

    public static void WriteClip(AudioClip kore,string name) {
        masterClip = kore;
        MakeFile(name);
    }
    /// <summary>
    /// Header first, then samples; both read masterClip, so it must be set before this call.
    /// </summary>
    static void MakeFile(string name){
		System.IO.FileStream fs = new System.IO.FileStream (name,System.IO.FileMode.Create);

		HeaderWrite (fs);
		DataWrite (fs);

        fs.Close ();
    }

	static void HeaderWrite(System.IO.FileStream stream){
		int size = masterClip.samples;
		int freq = masterClip.frequency;
		int ch = masterClip.channels;
		int bit = 16;
		// Byte count of the sample data: samples × channels × 2 bytes, so 441000 stereo frames
		// give 1764000.
		int dsize = size * ch * bit / 8;

		//riff
		stream.WriteByte ((byte)'R');
		stream.WriteByte ((byte)'I');
		stream.WriteByte ((byte)'F');
		stream.WriteByte ((byte)'F');
		for (int i = 0; i < 4; i++) {
			// RIFF size is the data size plus the 36 header bytes after this field, written
			// little-endian, lowest byte first.
			stream.WriteByte ((byte)(((dsize + 36 ) >> (i * 8)) % 0x100));
		}

		//fmt
		stream.WriteByte ((byte)'W');
		stream.WriteByte ((byte)'A');
		stream.WriteByte ((byte)'V');
		stream.WriteByte ((byte)'E');
		stream.WriteByte ((byte)'f');
		stream.WriteByte ((byte)'m');
		stream.WriteByte ((byte)'t');
		stream.WriteByte ((byte)' ');

		stream.WriteByte ((byte)16);
		stream.WriteByte ((byte)0);
		stream.WriteByte ((byte)0);
		stream.WriteByte ((byte)0);

		stream.WriteByte ((byte)1);
		stream.WriteByte ((byte)0);

		stream.WriteByte ((byte)ch);
		stream.WriteByte ((byte)0);

		//FREQUENCY
		for (int i = 0; i < 4; i++) {
			stream.WriteByte ((byte)(((freq)>>(i*8)) % 0x100));
		}

		//BYTEPERSEC
		for (int i = 0; i < 4; i++) {
			// Bytes per second: 44100 × 16 × 2 / 8 = 176400 for stereo; the next field, bytes per
			// frame, is 4.
			stream.WriteByte ((byte)((( (freq * bit * ch / 8)>>(i*8))) % 0x100));
		}

		stream.WriteByte ((byte)(bit*ch/8));
		stream.WriteByte ((byte)0);

		stream.WriteByte ((byte)bit);
		stream.WriteByte ((byte)0);

		//data
		stream.WriteByte ((byte)'d');
		stream.WriteByte ((byte)'a');
		stream.WriteByte ((byte)'t');
		stream.WriteByte ((byte)'a');
		for (int i = 0; i < 4; i++) {
			stream.WriteByte ((byte)(((dsize)>>(i*8)) % 0x100));
		}
	}

	static void DataWrite(System.IO.FileStream stream){
		int size = masterClip.samples;
		float[] datal = new float[size*masterClip.channels];
		masterClip.GetData (datal, 0);
		for (int i = 0; i < datal.Length; i++) {
			// Converts a float to 16-bit: -0.5 gives -16384, clamped to ±32767, then offset by
			// 65536 to 49152, so the bytes written, low first, are 0x00 and 0xC0, its two's
			// complement form.
			int sample = (int)(datal [i] * 65536 / 2.0f);
			if (sample > 32767) {
				sample = 32767;
			} 
			if (sample < -32767) {
				sample = -32767;
			}
			if (sample < 0)
				sample += 65536;
			stream.WriteByte ((byte)(sample % 0x100));
			stream.WriteByte ((byte)((sample >> 8) % 0x100));
		}
	}

	static Sound2 self;
	GameObject audioObj;
	/// <summary>
	/// Cache of clips loaded from Resources by name; failed loads are not stored, so they are
	/// retried on each call.
	/// </summary>
	Dictionary<string,AudioClip> seList = new Dictionary<string, AudioClip> ();
    public static float SEVolume = 1f;

    public static void PreLoad(string seName) {
        if (self == null) {
			MakeMe ();
		}
        self.LoadSE(seName);
    }

    public static GameObject PlaySEBGMed(AudioClip kore,bool beyond = true,float volume = 1f) {
		if (self == null) {
			MakeMe ();
		}
		return self._PlaySE (kore, false, Vector3.zero, beyond, volume, true);
	}


    public static GameObject PlaySE(AudioClip kore, bool beyond = true, float volume = 1f) {
        if (self == null) {
			MakeMe ();
        }
        return self._PlaySE(kore, false, Vector3.zero, beyond, volume);
	}


	public static GameObject PlaySE(string seName,bool beyond = true,float volume = 1f) {
		if (self == null) {
			MakeMe ();
		}
		return self._PlaySE (seName,false, Vector3.zero,beyond,volume);
	}
	public static GameObject PlaySE3D(string seName,Vector3 pos,float volume = 1f) {
		if (self == null) {
			MakeMe ();
		}
        return self._PlaySE(seName, true, pos, false, volume);
	}

    public static void PlayBGM(AudioClip clip,float fadein = 0,int db = 0) {
		if (self == null) {
			MakeMe ();
		}
		self._PlayBGM (clip, fadein, db);
	}

	public static void PlayBGM(string bgmName,float fadein = 0,int db = 0) {
		if (self == null) {
			MakeMe ();
		}
		self._PlayBGM (bgmName,fadein, db);
	}

	/// <summary>
	/// Lowers the music linearly from its current volume to zero over fadeout seconds, then stops
	/// it and clears nowBGM so the same track can start again. With fadeout 0 it stops at once, and
	/// it ends at once if no music was ever played. The caller must run it as a coroutine.
	/// </summary>
	public static IEnumerator FadeOutBGM(float fadeout = 1f) {
		if (self == null) {
			yield break;
		}
		if (self.bgmClip == null) {
			yield break;
		}
		float stvolume = self.bgmSource.volume;
		for (float delta = 0; delta < fadeout; delta += Time.deltaTime) {
			self.bgmSource.volume = (1f - delta / fadeout) * stvolume;
			yield return null;
		}
		self.bgmSource.Stop ();
		self.nowBGM = "";
	}

	string nowBGM;

	/// <summary>
	/// Called by every static entry point that plays sound; the object survives scene loads, and
	/// its first AudioSource is kept for music.
	/// </summary>
	static void MakeMe() {
		var soundObj = new GameObject ();
		soundObj.name = "Sound";
		soundObj.AddComponent<Sound2> ();
		self = soundObj.GetComponent<Sound2> ();
		DontDestroyOnLoad (soundObj);

		self.bgmSource = soundObj.AddComponent<AudioSource> ();
        if (self.audioObj == null) {
			self.LoadPrefab ();
        }
    }

	/// <summary>
	/// Builds the template cloned for each effect: linear rolloff reaching silence at 4 units,
	/// parented under the Sound object.
	/// </summary>
	void LoadPrefab() {
		audioObj = new GameObject ();
		audioObj.AddComponent<AudioSource> ();
		audioObj.AddComponent<OneShotSrc2> ();
		DontDestroyOnLoad(audioObj);
		audioObj.GetComponent<AudioSource> ().maxDistance = 16;
		audioObj.GetComponent<AudioSource> ().maxDistance = 4;
		audioObj.GetComponent<AudioSource> ().minDistance = 0;
		audioObj.GetComponent<AudioSource> ().rolloffMode = AudioRolloffMode.Linear;

		audioObj.transform.SetParent (transform);
	}

    private void LoadSE(string seName) {
        if (!seList.ContainsKey(seName)) {
            AudioClip se = Resources.Load("Sounds/" + seName) as AudioClip;
            if(se == null) {
                return;
            }
            seList.Add(seName,se);
        }
    }


	/// <summary>
	/// Loads and caches the clip on first use; if it cannot be found, returns null without logging
	/// or playing. The clone is hidden in the hierarchy, survives scene loads only when beyond is
	/// set, and plays at SEVolume × volume.
	/// </summary>
	GameObject _PlaySE(string seName,bool is3d, Vector3 pos,bool beyond,float volume = 1f,bool bgmed = false){
		LoadSE (seName);
		if (!seList.ContainsKey (seName)) {
			return null;
		}
		GameObject oneShot = Instantiate<GameObject>(audioObj, pos, Quaternion.identity);
		oneShot.hideFlags = HideFlags.HideInHierarchy;
		if(beyond)DontDestroyOnLoad(oneShot);
		AddLog (seList [seName]);
		oneShot.GetComponent<OneShotSrc2>().PlaySE(seList[seName],is3d,SEVolume * volume,bgmed);
		return oneShot;
	}

	GameObject _PlaySE(AudioClip kore,bool is3d, Vector3 pos,bool beyond,float volume = 1f,bool bgmed = false) {
		GameObject oneShot = Instantiate<GameObject>(audioObj, pos, Quaternion.identity);
		if (beyond) DontDestroyOnLoad(oneShot);
		oneShot.hideFlags = HideFlags.HideInHierarchy;
		AddLog(kore);
        oneShot.GetComponent<OneShotSrc2>().PlaySE(kore,is3d, SEVolume * volume, bgmed);
        return oneShot;
	}



    /// <summary>
    /// A null clip fades the music out using fadein as the duration; a clip with the current
    /// track's name is ignored so it does not restart.
    /// </summary>
    void _PlayBGM(AudioClip clip,float fadein,int db) {
        if (clip == null) {
			StartCoroutine (FadeOutBGM (fadein));
			return;
        }
        if ((clip != null) && (nowBGM == clip.name)) {
            return;
        }
        if (bgmClip != null) {
			bgmSource.Stop ();
        }

		nowBGM = clip.name;
		bgmClip = clip;

		bgmSource.loop = true;
		bgmSource.clip = bgmClip;

        if(fadein == 0) {
			// Turns db into gain as a doubling every 6: db = -6 gives 0.5, 0 gives 1, 12 gives 4.
			bgmSource.volume = Mathf.Pow (2, db / 6f);
            bgmSource.Play();
        }
        else {
			StartCoroutine (FadeInBGM (fadein, Mathf.Pow (2, db / 6f)));
		}

    }

	AudioSource bgmSource;
	AudioClip bgmClip;

	void _PlayBGM(string bgmName,float fadein,int db) {
		if (nowBGM == bgmName) {
			return;
		}
		var clip = Resources.Load<AudioClip> ("Sounds/BGM/" + bgmName);
		if (clip == null) {
			Debug.Log ("cannot find BGM:" + bgmName);
			return;
		}
		_PlayBGM (clip,fadein,db);
	}

	/// <summary>
	/// Starts playback at zero and raises the volume linearly to maxx over fadein seconds, setting
	/// maxx exactly at the end.
	/// </summary>
	IEnumerator FadeInBGM(float fadein,float maxx) {
		bgmSource.volume = 0;
		bgmSource.Play ();
		for (float delta = 0; delta < fadein; delta += Time.deltaTime) {
			bgmSource.volume = delta / fadein * maxx;
			yield return null;
		}
		bgmSource.volume = maxx;
	}

    
}
