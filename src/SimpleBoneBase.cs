/*
 * Base for a character component. Run starts the subclass's MainMethod coroutine and caches every
 * TexAnlBase in its children. The Vis methods then forward each effect call to all of them.
 * SetTexes and SetTexesFromAB load skins and hand each texture to the SwitchTex hook, which
 * subclasses override.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class SimpleBoneBase : MonoBehaviour {
	[SerializeField]
	bool autoRun;
	[SerializeField]
    public MoveStyle moveStyle;
    protected bool unscaled;

    public bool Unscaled {
        set {
            unscaled = value;
        }
    }

    protected Vector3 tolop = Vector3.zero;
    protected IIR tolopiir = new IIR(.1f);
    protected float uframe = .1f;

    protected Coroutine motionCor;

	/// <summary>
	/// With autoRun set, Run comes first because it fills rends, which the Calcs and CylCalc passes
	/// loop over.
	/// </summary>
	void Start () {
		if (autoRun) {
			Run ();
			foreach (var rend in rends) {
				rend.Calcs ();
			}
			CalcMothers ();
        }
	}

	public void Run(){
		StartCoroutine(MainMethod ());
		rends = GetComponentsInChildren<TexAnlBase> ();
	}

	/// <summary>
	/// Null until Run is called, so the Vis methods and CalcMothers need Run first.
	/// </summary>
	TexAnlBase[] rends;

	public void DamageVis(bool a){
		foreach (var rend in rends) {
			rend.Damage (a);
		}
	}
	public void ShineVis(bool a){
		foreach (var rend in rends) {
			rend.Shine (a);
		}
	}

	public void EnderVis(float a){
		foreach (var rend in rends) {
			rend._Ender (a);
		}
	}

	public void PhaseVis(float a){
		foreach (var rend in rends) {
			rend._Phase (a);
		}
	}

	public IEnumerator SetTexes(string code,CharaTex[] texes){
		foreach (var charaTex in texes) {
			string path = ResManager.masterPath + "Actors/" + code + "/" + charaTex.file;

			// If the first lookup returns null, waits one frame and tries once more; the second
			// result is passed on even if still null.
			var tex = ResManager.GetTex (path, true);
			if (tex == null) {
				yield return null;
				tex = ResManager.GetTex (path, true);
			}
			SwitchTex (charaTex, tex);
		}
	}

	public IEnumerator SetTexesFromAB(AssetBundle ab,string code,CharaTex[] texes){
		foreach (var charaTex in texes) {
			// The asset name is the file name minus its last four characters, so "body.png" loads
			// "body".
			var tex = ab.LoadAsset<Texture2D> ( charaTex.file.Substring(0, charaTex.file.Length - 4));
			SwitchTex (charaTex, tex);
		}
		yield break;
	}

	public void CalcMothers(){
		foreach (var rend in rends) {
			rend.CylCalc ();
		}
	}

	public enum MoveStyle{
        Normal,
        Fly,
        Flow,
        None,
        StayPlane
    }

    protected abstract IEnumerator MainMethod();

    public virtual void SetBox(GameObject src) {

    }

	protected virtual void SwitchTex(CharaTex s,Texture2D tex){

	}

    public virtual void SetMotion(string kore) {

    }
}
