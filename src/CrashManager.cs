using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CrashManager : MonoBehaviour
{	
	private struct TP
	{
		public CrasherBase a;
		public CrasherBase c;
	}
	private List<CrasherBase> playerList = new List<CrasherBase>();
	private static CrashManager self;
	public static List<CrasherBase> CharaList
	{
		get
		{
			return self.playerList;
		}
	}

    void Start()
    {
		self = this;
    }

	public static void SetChara(CrasherBase kore)
	{
		kore.transform.SetParent(self.transform);
	}

	void OnTransformChildrenChanged()
	{
		playerList.Clear();
		foreach (Transform t in transform)
		{
			if (t.GetComponent<CrasherBase>()!=null) playerList.Add(t.GetComponent<CrasherBase>());
		}
	}

	public static bool SignalCheck(CrasherBase kore)
	{
		return kore.Tgs == CrasherBase.CrashState.Move && kore.OtherSide != kore.V.y > 0 &&
			CharaList.Where((CrasherBase t) => t.OtherSide != kore.OtherSide && t.Tgs == CrasherBase.CrashState.Stand && 
			t.mywork.GetComponent<SignalMaster>()!=null && t.mywork.GetComponent<SignalMaster>().SignalWork && Mathf.Abs(t.Pos.y-kore.Pos.y)<kore.R).Count() > 0;
	}

    void LateUpdate()
	{
		List<TP> lasts = new List<TP>();
		for (int i = 0; i < playerList.Count; i++)
		{
			var left = playerList[i];
			if (left.NoWith) continue;
			if (left == null||left.gameObject==null||!left.gameObject.activeSelf) continue;
			for (int j = i + 1; j < playerList.Count; j++)
			{
				var right = playerList[j];
				if (right.NoWith) continue;
				if (right == null || right.gameObject == null || !right.gameObject.activeSelf) continue;
				if (right.Tgs == CrasherBase.CrashState.Move || left.Tgs == CrasherBase.CrashState.Move)
				{
					if (Mathf.Abs(left.transform.position.y) > 7f) continue;
					if (Mathf.Abs(right.transform.position.y) > 7f) continue;
					if ((right.transform.position-left.transform.position).magnitude < (left.mywork.Size+right.mywork.Size)*1.5f/2)
					{
						if (Vector3.Dot((right.V - left.V).normalized, (left.Pos - right.Pos).normalized) > -0.5f)
						{
							lasts.Add(new TP() { a = left, c = right});
						}
					}
				}
			}
		}
		foreach (var kore in lasts)
		{
			bool aw = kore.a.WithinWork(kore.c);
			bool cw = kore.c.WithinWork(kore.a);
			bool aout = false;
			bool cout = false;
			int catk = kore.c.CalcATK;
			int aatk = kore.a.CalcATK;
			if (aw) aout = kore.a.DoubleWork(kore.c, catk);
			if (cw) cout = kore.c.DoubleWork(kore.a, aatk);
			if (kore.a.Virus) kore.c.Infected();
			if (kore.c.Virus) kore.a.Infected();
			if (kore.a.antidote) kore.c.Antidote();
			if (kore.c.antidote) kore.a.Antidote();
			if (cout) kore.a.StartCoroutine(kore.a.mywork.AllTask(new ASS { me = kore.a, opp = kore.c, isMine = kore.a.MySide }, TaskTrigger.Defeat));
			if (aout) kore.c.StartCoroutine(kore.c.mywork.AllTask(new ASS { me = kore.c, opp = kore.a, isMine = kore.c.MySide }, TaskTrigger.Defeat));
		}
    }
}
public struct ASS
{
	public CrasherBase me;
	public CrasherBase opp;
	public Vector3 pos;//target
	public bool otherside;
	public bool isMine;
	public float R
	{
		get
		{
			if (me != null) return me.R;
			return 0;
		}
	}
	public Vector3 CPos
	{
		get
		{
			if (me != null) return me.transform.position;
			return pos;
		}
	}
	public bool Otherside
	{
		get
		{
			if (me != null) return me.OtherSide;
			return otherside;
		}
	}
	public bool IsMine
	{
		get
		{
			if (me != null) return me.photonView.IsMine;
			return isMine;
		}
	}
}
