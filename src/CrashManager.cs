/*
 * Tracks every CrasherBase parented under this object and resolves collisions between them each
 * frame. SetChara reparents a character here, which fires OnTransformChildrenChanged and rebuilds
 * playerList. CharaList and the other static members go through self, so they need Start to have
 * run. LateUpdate first gathers colliding pairs and only then applies damage, infection, antidote
 * and Defeat tasks, so one pair's effects do not change which pairs were found that frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CrashManager : MonoBehaviour
{	
	private struct HitPair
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
		// Rebuilt from scratch on any child change, so the list follows sibling order and removed
		// children drop out.
		playerList.Clear();
		foreach (Transform t in transform)
		{
			if (t.GetComponent<CrasherBase>()!=null) playerList.Add(t.GetComponent<CrasherBase>());
		}
	}

	public static bool SignalCheck(CrasherBase kore)
	{
		// True when kore is moving, its OtherSide flag differs from whether its V.y is positive,
		// and at least one standing opponent with an active SignalMaster lies within kore.R
		// vertically.
		return kore.Tgs == CrasherBase.CrashState.Move && kore.OtherSide != kore.V.y > 0 &&
			CharaList.Where((CrasherBase t) => t.OtherSide != kore.OtherSide && t.Tgs == CrasherBase.CrashState.Stand && 
			t.mywork.GetComponent<SignalMaster>()!=null && t.mywork.GetComponent<SignalMaster>().SignalWork && Mathf.Abs(t.Pos.y-kore.Pos.y)<kore.R).Count() > 0;
	}

    void LateUpdate()
	{
		List<HitPair> lasts = new List<HitPair>();
		for (int i = 0; i < playerList.Count; i++)
		{
			var left = playerList[i];
			if (left.NoWith) continue;
			if (left == null||left.gameObject==null||!left.gameObject.activeSelf) continue;
			// Starting j at i + 1 tests each pair once.
			for (int j = i + 1; j < playerList.Count; j++)
			{
				var right = playerList[j];
				if (right.NoWith) continue;
				if (right == null || right.gameObject == null || !right.gameObject.activeSelf) continue;
				// At least one of the pair must be moving; two standing characters never collide
				// here.
				if (right.Tgs == CrasherBase.CrashState.Move || left.Tgs == CrasherBase.CrashState.Move)
				{
					if (Mathf.Abs(left.transform.position.y) > 7f) continue;
					if (Mathf.Abs(right.transform.position.y) > 7f) continue;
					// Hits when the distance is under 0.75 times the sum of both Sizes; with Sizes
					// 0.5 and 0.5 the threshold is 0.75.
					if ((right.transform.position-left.transform.position).magnitude < (left.mywork.Size+right.mywork.Size)*1.5f/2)
					{
						// Rejects a pair only when relative velocity and the right-to-left
						// direction are more than 120 degrees apart. With equal velocities the
						// normalized difference is zero, the dot is 0, and the pair is kept.
						if (Vector3.Dot((right.V - left.V).normalized, (left.Pos - right.Pos).normalized) > -0.5f)
						{
							lasts.Add(new HitPair() { a = left, c = right});
						}
					}
				}
			}
		}
		foreach (var pair in lasts)
		{
			bool aw = pair.a.WithinWork(pair.c);
			bool cw = pair.c.WithinWork(pair.a);
			bool aout = false;
			bool cout = false;
			// Both attack values are read before either DoubleWork, so damage dealt in this pair
			// does not change the ATK used against the other side.
			int catk = pair.c.CalcATK;
			int aatk = pair.a.CalcATK;
			// A true result from a's DoubleWork starts c's Defeat tasks below with a as opp, and
			// the same holds the other way round.
			if (aw) aout = pair.a.DoubleWork(pair.c, catk);
			if (cw) cout = pair.c.DoubleWork(pair.a, aatk);
			if (pair.a.Virus) pair.c.Infected();
			if (pair.c.Virus) pair.a.Infected();
			if (pair.a.antidote) pair.c.Antidote();
			if (pair.c.antidote) pair.a.Antidote();
			if (cout) pair.a.StartCoroutine(pair.a.mywork.AllTask(new TaskInfo { me = pair.a, opp = pair.c, isMine = pair.a.MySide }, TaskTrigger.Defeat));
			if (aout) pair.c.StartCoroutine(pair.c.mywork.AllTask(new TaskInfo { me = pair.c, opp = pair.a, isMine = pair.c.MySide }, TaskTrigger.Defeat));
		}
    }
}
/// <summary>
/// Context handed to card tasks. Each property reads from me when it is set and otherwise falls
/// back to the stored field, so a task with no source character can still give a position, side and
/// ownership.
/// </summary>
public struct TaskInfo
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
