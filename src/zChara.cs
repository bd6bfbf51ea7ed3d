/*
 * Drives several kinds of SimpleBoneBase characters: a single-body slime, a slime with two hands,
 * a humanoid, and a lizard. Each part object is animated by writing to its fields or calling its
 * Sets. The MainMethod loop calls MyUpdate on every part, then waits uframe seconds. SetMotion
 * stops whatever coroutine is stored in motionCor, resets uframe to 0.1, and then either starts a
 * new motion coroutine or writes a held pose directly. SwitchTex sends each CharaTex to the part
 * whose name matches its kind string, through that part's Make.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using uui;
using UnityEngine.Networking;

/// <summary>
/// Animates one TexAnlSlime body by writing its ykk, phaser, nobinobi, xbi and ybi fields from
/// motion coroutines.
/// </summary>
public class SBFlow : SimpleBoneBase
{
	[SerializeField]
	private TexAnlSlime body;

	protected override IEnumerator MainMethod()
	{
		// The loop never ends on its own. uframe is read again on every pass, so a motion that
		// changes it alters the redraw rate from the next wait.
		while (true)
		{
			body.MyUpdate();
			yield return new WaitForSeconds(uframe);
		}
	}



	protected override void SwitchTex(CharaTex data, Texture2D tex)
	{
		if (data.kind == "body")
		{
			body.Make(data, tex);
		}
	}

	private IEnumerator DamageMotion()
	{
		// Motions halve the update interval while they run and put it back to 0.1 at the end. If
		// SetMotion stops a motion early, SetMotion resets uframe itself.
		uframe = 0.05f;
		// ratio grows by frame time over 0.5, so this lasts about half a second. ykk traces a sine
		// arch from 0 up to 1 at ratio 0.5 and back to 0.
		for (float ratio = 0f; ratio < 1f; ratio += Time.deltaTime / 0.5f)
		{
			body.ykk = Mathf.Sin(ratio * Mathf.PI);
			yield return null;
		}
		body.ykk = 0f;
		uframe = 0.1f;
	}
	private IEnumerator AttackMotion()
	{
		uframe = 0.05f;
		for (float ratio = 0f; ratio < 1f; ratio += Time.deltaTime / 1f)
		{
			// The two minus signs cancel, leaving 5·sin(3πr)·sin(πr): three wobbles inside one
			// arch. At r=1/6 this gives 5·1·0.5 = 2.5.
			body.ykk = -Mathf.Sin(ratio * Mathf.PI * 3) * Mathf.Sin(ratio * Mathf.PI) * -5f;
			yield return null;
		}
		body.ykk = 0f;
		uframe = 0.1f;
	}
	private IEnumerator JumpMotion()
	{
		uframe = 0.05f;
		var ppos = transform.localPosition;
		// Steps are fixed at 0.1 with 0.035 s waits, so the jump's length does not depend on frame
		// rate.
		for (float ratio = 0f; ratio < 1f; ratio += 0.1f)
		{
			// Parabola that is 0 at the ends and 1 at ratio 0.5. At ratio 0.2, height = 1 − 4·0.09
			// = 0.64.
			var height = (1 - 4 * (ratio - 0.5f) * (ratio - 0.5f));
			transform.localPosition = ppos + Vector3.up * height;
			// phaser reaches 1 once ratio passes about 0.91 and is clamped there.
			body.phaser = Mathf.Clamp01(ratio * 1.1f);
			yield return new WaitForSeconds(0.035f);
		}
		body.phaser = 0;
		transform.localPosition = ppos;
		uframe = 0.1f;
	}
	private IEnumerator DJMotion()
	{
		uframe = 0.05f;
		var ppos = transform.localPosition;
		// Two hops, each in steps of 0.2, at a quarter of the single jump's height.
		for (int i = 0; i < 2; ++i)
			for (float ratio = 0f; ratio < 1f; ratio += 0.2f)
			{
				var height = (1 - 4 * (ratio - 0.5f) * (ratio - 0.5f)) * 0.25f;
				transform.localPosition = ppos + Vector3.up * height;
				body.phaser = Mathf.Clamp01(ratio * 1.1f);
				yield return new WaitForSeconds(0.035f);
			}
		body.phaser = 0;
		transform.localPosition = ppos;
		uframe = 0.1f;
	}
	private IEnumerator ThinkMotion()
	{
		uframe = 0.05f;
		for (float ratio = 0f; ratio < 1f; ratio += Time.deltaTime / 0.5f)
		{
			// Only a quarter sine wave is used, so ykk rises to 0.75 and stays there. The line
			// after the loop holds that lean.
			body.ykk = Mathf.Sin(ratio * 0.5f * Mathf.PI) * 0.75f;
			yield return null;
		}
		body.ykk = 0.75f;
		uframe = 0.1f;
	}
	private IEnumerator TalkMotion()
	{
		uframe = 0.05f;
		// ratio advances by raw frame time, so this lasts about one second.
		for (float ratio = 0f; ratio < 1f; ratio += Time.deltaTime)
		{
			// nobinobi goes 1 → 2 at mid-motion → 1. ykk makes three full sine cycles under a
			// 0→1→0 envelope scaled by 0.75.
			body.nobinobi = 1.5f - 0.5f * Mathf.Cos(ratio * Mathf.PI * 2f);
			body.ykk = Mathf.Sin(6 * ratio * Mathf.PI) * 0.75f * (0.5f - 0.5f * Mathf.Cos(ratio * Mathf.PI * 2f));
			yield return null;
		}
		body.nobinobi = 1f;

		uframe = 0.1f;
	}

	private IEnumerator BackMotion()
	{
		uframe = 0.1f;
		for (float ratio = 0f; ratio < 1f; ratio += Time.deltaTime)
		{
			// Eases ykk from wherever the previous motion left it toward 0 for about a second. For
			// example, it starts from 0.75 after think.
			body.ykk = Mathf.Lerp(body.ykk, 0f, Time.deltaTime * 5f);
			yield return null;
		}
		body.ykk = 0f;
		uframe = 0.1f;
	}

	public override void SetMotion(string kore)
	{
		// A numeric motion string selects a body pattern. No switch case matches a number, so only
		// the resets below apply.
		if (int.TryParse(kore, out int ps))
		{
			body.SetPattern(ps);
		}
		uframe = 0.1f;
		// Stopping the running coroutine first keeps two motions from writing body fields at once.
		if (motionCor != null)
		{
			StopCoroutine(motionCor);
			motionCor = null;
		}
		// The squash from "down" is undone by any later SetMotion call because both ratios are
		// reset here.
		body.xbi = 1f;
		body.ybi = 1f;
		switch (kore)
		{
			case "back":
			case "handsup":
				motionCor = StartCoroutine(BackMotion());
				break;
			case "down":
				uframe = 0.1f;
				body.xbi = 1.25f;
				body.ybi = 0.5f;
				break;
			case "stand":
				uframe = 0.1f;
				body.ykk = 0f;
				break;
			case "walk":
			case "run":
				uframe = 0.1f;
				body.ykk = 0f;
				break;
			case "damage":
				motionCor = StartCoroutine(DamageMotion());
				break;
			case "attack":
			case "attack2":
				motionCor = StartCoroutine(AttackMotion());
				break;
			case "jump":
				motionCor = StartCoroutine(JumpMotion());
				break;
			case "doublejump":
				motionCor = StartCoroutine(DJMotion());
				break;
			case "talk":
				motionCor = StartCoroutine(TalkMotion());
				break;
			case "think":
				motionCor = StartCoroutine(ThinkMotion());
				break;
		}
	}

	public override void SetBox(GameObject src)
	{
		// The flag passed is true whenever moveStyle is anything other than None.
		body.SetBox(src, 2f, moveStyle != MoveStyle.None);
	}
}


/// <summary>
/// Slime body with two TexAnlCyr hands posed through lgh, lg1 and lg2, plus an optional weapon.
/// </summary>
public class SBHands : SimpleBoneBase
{
	[SerializeField]
	private TexAnlSlime body;
	[SerializeField]
	private TexAnlCyr frontHand;
	[SerializeField]
	private TexAnlCyr backHand;
	[SerializeField]
	private TexAnlNormal weapon;
	protected override IEnumerator MainMethod()
	{
		while (true)
		{
			body.MyUpdate();
			frontHand.MyUpdate();
			backHand.MyUpdate();
			// The weapon may be unassigned here. In that case only body and hands update.
			if (weapon != null)
				weapon.MyUpdate();
			// When unscaled, waiting counts Time.unscaledDeltaTime, so parts keep updating while
			// Time.timeScale is 0. WaitForSeconds uses scaled time.
			if (unscaled)
			{
				for (float ratio = 0f; ratio < uframe; ratio += Time.unscaledDeltaTime)
				{
					yield return null;
				}
			}
			else
			{
				yield return new WaitForSeconds(uframe);
			}
		}
	}



	public override void SetBox(GameObject src)
	{
		body.SetBox(src, 2f, moveStyle != MoveStyle.None);
	}

	protected override void SwitchTex(CharaTex data, Texture2D tex)
	{
		//body frontHand backHand weapon
		switch (data.kind)
		{
			case "body":
				body.Make(data, tex);
				break;
			case "frontHand":
				frontHand.Make(data, tex);
				break;
			case "backHand":
				backHand.Make(data, tex);
				break;
			case "weapon":
				weapon.Make(data, tex);
				break;
		}
	}

	private IEnumerator DamageMotion()
	{
		uframe = 0.025f;
		frontHand.lgh = 0.25f;
		backHand.lgh = 0.25f;
		frontHand.lg1 = -135;
		backHand.lg1 = -135;
		frontHand.lg2 = 45;
		backHand.lg2 = 45;
		uframe = 0.05f;
		for (float ratio = 0f; ratio < 1f; ratio += Time.deltaTime / 0.5f)
		{
			body.ykk = Mathf.Sin(ratio * Mathf.PI);
			yield return null;
		}
		body.ykk = 0f;
		uframe = 0.1f;
	}
	/// <summary>
	/// Both hands pull back to lgh −0.25 for 0.5 s, then extend to ngs for 0.5 s. SetMotion passes
	/// 2.5 for attack3 and 1.5 for attack2.
	/// </summary>
	private IEnumerator AttackMotion2(float ngs = 1.5f)
	{
		uframe = 0.05f;
		frontHand.lgh = -0.25f;
		backHand.lgh = -0.25f;
		frontHand.lg1 = 0;
		backHand.lg1 = 0;
		frontHand.lg2 = 0;
		backHand.lg2 = 0;
		yield return new WaitForSeconds(0.5f);
		frontHand.lgh = ngs;
		backHand.lgh = ngs;
		frontHand.lg1 = 0;
		backHand.lg1 = 0;
		frontHand.lg2 = 0;
		backHand.lg2 = 0;
		yield return new WaitForSeconds(0.5f);
		SetNeutral();
	}
	private IEnumerator AttackMotion()
	{
		uframe = 0.05f;
		frontHand.lgh = 0.5f;
		backHand.lgh = 0.5f;
		frontHand.lg1 = -120;
		backHand.lg1 = -120;
		frontHand.lg2 = 45;
		backHand.lg2 = 45;
		// The 0.5 s wind-up follows the same scaled/unscaled rule as MainMethod, so attacks also
		// play while time is paused.
		if (unscaled)
		{
			for (float ratio = 0f; ratio < 1f / 2f; ratio += Time.unscaledDeltaTime)
			{
				yield return null;
			}
		}
		else
			yield return new WaitForSeconds(0.5f);
		frontHand.lgh = 1.25f;
		backHand.lgh = 1.25f;
		frontHand.lg1 = 15;
		backHand.lg1 = 15;
		frontHand.lg2 = 15;
		backHand.lg2 = 15;
		if (unscaled)
		{
			for (float ratio = 0f; ratio < 1f / 2f; ratio += Time.unscaledDeltaTime)
			{
				yield return null;
			}
		}
		else
			yield return new WaitForSeconds(0.5f);
		SetNeutral();
	}

	/// <summary>
	/// Rest pose, used at the end of attacks and for stand, walk, run and flatline.
	/// </summary>
	private void SetNeutral()
	{
		uframe = 0.1f;
		body.ykk = 0;
		frontHand.lg1 = 90f;
		backHand.lg1 = 90f;
		frontHand.lg2 = -90f;
		backHand.lg2 = -90f;
		frontHand.lgh = 0.125f;
		backHand.lgh = 0.125f;
	}

	public override void SetMotion(string kore)
	{
		uframe = 0.1f;
		if (motionCor != null)
		{
			StopCoroutine(motionCor);
			motionCor = null;
		}
		switch (kore)
		{
			case "damage":
				motionCor = StartCoroutine(DamageMotion());
				break;
			case "stand":
			case "walk":
			case "run":
			case "flatline":
				SetNeutral();
				break;
			case "attack3":
				motionCor = StartCoroutine(AttackMotion2(2.5f));
				break;
			case "attack2":
				motionCor = StartCoroutine(AttackMotion2(1.5f));
				break;
			case "attack":
				motionCor = StartCoroutine(AttackMotion());
				break;
			// Held with no coroutine until the next SetMotion call.
			case "grab":
				frontHand.lgh = 1.5f;
				backHand.lgh = 1.5f;
				frontHand.lg1 = 0f;
				backHand.lg1 = 0f;
				frontHand.lg2 = 0f;
				backHand.lg2 = 0f;
				break;
			// uframe stays at 0.05 until another SetMotion call resets it.
			case "handsup":
				uframe = 0.05f;
				frontHand.lgh = 1f;
				backHand.lgh = 1f;
				frontHand.lg1 = -36;
				backHand.lg1 = -36;
				frontHand.lg2 = 30;
				backHand.lg2 = 30;
				break;
		}
	}
}
/// <summary>
/// All behaviour comes from SBHumanoidBase.
/// </summary>
public class SBHumanoid : SBHumanoidBase
{

}
/// <summary>
/// Humanoid with body, neck, two hands and two legs posed through Sets. tolop is a body offset that
/// MainMethod applies to the transform position.
/// </summary>
public class SBHumanoidBase : SimpleBoneBase
{
	[SerializeField]
	private TexAnlNormal weapon;
	[SerializeField]
	private TexAnlPillerMinus body;
	[SerializeField]
	private TexAnlPiller neck;
	[SerializeField]
	private TexAnlPiller hand;
	[SerializeField]
	private TexAnlPiller hand2;
	[SerializeField]
	private TexAnlPiller leg;
	[SerializeField]
	private TexAnlPiller leg2;

	private IEnumerator AttackMotion()
	{
		uframe = 0.05f;
		// Raises the back hand for 0.5 s, then swings it while body and legs lunge at the faster
		// 0.025 interval, then zeroes the pose.
		hand2.Sets(-150, 0, 1);
		yield return new WaitForSeconds(0.5f);
		uframe = 0.025f;
		hand2.Sets(-45, 0, 1);
		body.Sets(15, 15, 1);
		leg.Sets(30, 0, 1);
		leg2.Sets(-30, 30, 1);
		yield return new WaitForSeconds(0.5f);
		hand2.Sets(0, 0, 1);
		body.Sets(0, 0, 1);
		leg.Sets(0, 0, 1);
		leg2.Sets(0, 0, 1);
		uframe = 0.1f;
		tolop = Vector3.right * 0f;
	}
	private IEnumerator AttackMotion2()
	{
		uframe = 0.05f;
		leg.Sets(0, 0, 1);
		leg2.Sets(30, 30, 1);
		yield return new WaitForSeconds(0.5f);
		// The kick lunges forward by 0.75 along x during its second half.
		tolop = Vector3.right * 0.75f;
		leg.Sets(30, 0, 1);
		leg2.Sets(-90, 0, 1);
		yield return new WaitForSeconds(0.5f);
		leg.Sets(0, 0, 1);
		leg2.Sets(0, 0, 1);
		uframe = 0.1f;
		tolop = Vector3.right * 0f;
	}
	private IEnumerator DamageMotion()
	{
		uframe = 0.05f;
		body.Sets(-30, 15, 1);
		leg2.Sets(-30, 30, 1);
		leg.Sets(30, 30, 1);
		// Knocks the body back 0.5 along x for half a second.
		tolop = Vector3.right * -0.5f;
		yield return new WaitForSeconds(0.5f);
		body.Sets(0, 0, 1);
		leg.Sets(0, 0, 1);
		leg2.Sets(0, 0, 1);
		tolop = Vector3.right * 0f;
		uframe = 0.1f;
	}
	/// <summary>
	/// Eight-pose cycle. The last four poses repeat the first four with hand/hand2 and leg/leg2
	/// swapped. speed divides both the pose time and uframe: walk (1) gives 0.3 s per pose and a
	/// 2.4 s cycle; run (2) gives 0.15 s and 1.2 s.
	/// </summary>
	private IEnumerator Walk(float speed)
	{
		// shift is added to the first Sets argument of every limb in every pose.
		int shift = 15;
		float poseTime = 0.3f / speed;
		uframe = 0.1f / speed;
		while (true)
		{
			hand.Sets(shift, 0, 1);
			hand2.Sets(-20 + shift, -10, 1);
			leg.Sets(-42 + shift, 10, 1);
			leg2.Sets(9 + shift, 6, 1);
			yield return new WaitForSeconds(poseTime);
			hand.Sets(-5 + shift, 0, 1);
			hand2.Sets(-40 + shift, -10, 1);
			leg.Sets(-30 + shift, 15, 1);
			leg2.Sets(-6 + shift, 60, 1);
			yield return new WaitForSeconds(poseTime);
			hand.Sets(shift, 0, 1);
			hand2.Sets(-20 + shift, -5, 1);
			leg.Sets(-15 + shift, 0, 1);
			leg2.Sets(-30 + shift, 90, 1);
			yield return new WaitForSeconds(poseTime);
			hand.Sets(10 + shift, 5, 1);
			hand2.Sets(-10 + shift, 0, 1);
			leg.Sets(-3 + shift, 15, 1);
			leg2.Sets(-36 + shift, 20, 1);
			yield return new WaitForSeconds(poseTime);
			hand2.Sets(shift, 0, 1);
			hand.Sets(-20 + shift, -10, 1);
			leg2.Sets(-42 + shift, 10, 1);
			leg.Sets(9 + shift, 6, 1);
			yield return new WaitForSeconds(poseTime);
			hand2.Sets(-5 + shift, 0, 1);
			hand.Sets(-40 + shift, -10, 1);
			leg2.Sets(-30 + shift, 15, 1);
			leg.Sets(-6 + shift, 60, 1);
			yield return new WaitForSeconds(poseTime);
			hand2.Sets(shift, 0, 1);
			hand.Sets(-20 + shift, -5, 1);
			leg2.Sets(-15 + shift, 0, 1);
			leg.Sets(-30 + shift, 90, 1);
			yield return new WaitForSeconds(poseTime);
			hand2.Sets(10 + shift, 5, 1);
			hand.Sets(-10 + shift, 0, 1);
			leg2.Sets(-3 + shift, 15, 1);
			leg.Sets(-36 + shift, 20, 1);
			yield return new WaitForSeconds(poseTime);
		}
	}
	private void SetNeutral()
	{
		uframe = 0.1f;
		// Zero vector, clearing any lunge or squat offset.
		tolop = Vector3.down * 0f;
		body.Sets(0, 0, 1);
		hand.Sets(0, 0, 1);
		hand2.Sets(0, 0, 1);
		leg.Sets(0, 0, 1);
		leg2.Sets(0, 0, 1);
	}
	public override void SetMotion(string kore)
	{
		uframe = 0.1f;
		if (motionCor != null)
		{
			StopCoroutine(motionCor);
			motionCor = null;
		}
		switch (kore)
		{
			case "squat":
				uframe = 0.05f;
				tolop = Vector3.down * 0.5f;
				body.Sets(15, 15, 1);
				leg2.Sets(-60, 150, 1);
				leg.Sets(-60, 150, 1);
				break;
			case "stand":
			// Any motion name not listed falls through to the neutral pose.
			default:
				SetNeutral();
				break;
			case "run":
				// Walk never touches body or tolop, so SetNeutral zeroes them first.
				SetNeutral();
				motionCor = StartCoroutine(Walk(2f));
				break;
			case "walk":
				SetNeutral();
				motionCor = StartCoroutine(Walk(1f));
				break;
			case "damage":
				motionCor = StartCoroutine(DamageMotion());
				break;
			case "attack2":
				motionCor = StartCoroutine(AttackMotion2());
				break;
			// Charge pose is held with no coroutine until the next SetMotion call.
			case "charge":
				body.Sets(30, 0, 1);
				leg2.Sets(-30, 90, 1);
				leg.Sets(30, 15, 1);
				hand2.Sets(-150, 0, 1);
				break;
			case "attack":
				motionCor = StartCoroutine(AttackMotion());
				break;
		}

	}
	protected override void SwitchTex(CharaTex data, Texture2D tex)
	{
        //body neck frontHand backHand frontLeg backLeg weapon
        switch (data.kind)
		{
			case "body":
				body.Make(data, tex);
				break;
			case "neck":
				neck.Make(data, tex);
				break;
			case "frontHand":
				hand.Make(data, tex);
				break;
			case "backHand":
				hand2.Make(data, tex);
				break;
			case "frontLeg":
				leg.Make(data, tex);
				break;
			case "backLeg":
				leg2.Make(data, tex);
				break;
			case "weapon":
				weapon.Make(data, tex);
				break;
		}
	}

	public override void SetBox(GameObject src)
	{
		body.SetBox(src, 2f);
	}

	protected override IEnumerator MainMethod()
	{
		while (true)
		{
			// Overwrites localPosition on every update. The x component returned by tolopiir.Put
			// is kept when localScale.x is negative and negated otherwise, so the offset follows
			// the facing direction.
			transform.localPosition = Vector3.Scale(tolopiir.Put(tolop), new Vector3(transform.localScale.x < 0 ? 1 : -1, 1, 1));
			body.MyUpdate();
			neck.MyUpdate();
			hand.MyUpdate();
			hand2.MyUpdate();
			leg.MyUpdate();
			leg2.MyUpdate();
			weapon.MyUpdate();
			yield return new WaitForSeconds(uframe);
		}
	}
}

/// <summary>
/// All behaviour comes from SBHumanoidBase.
/// </summary>
public class SBHumanoidH : SBHumanoidBase
{

}
/// <summary>
/// Lizard with body, neck and two legs. Its walk also bobs the body through tolop.
/// </summary>
public class SBLizard : SimpleBoneBase
{
	[SerializeField]
	private TexAnlPillerMinus body;
	[SerializeField]
	private TexAnlCyr neck;
	[SerializeField]
	private TexAnlPiller leg;
	[SerializeField]
	private TexAnlPiller leg2;
	/// <summary>
	/// Name of the last motion requested, used to avoid restarting looping motions.
	/// </summary>
	private string now;
	protected override IEnumerator MainMethod()
	{
		while (true)
		{
			transform.localPosition = Vector3.Scale(tolopiir.Put(tolop), new Vector3(transform.localScale.x < 0 ? 1 : -1, 1, 1));
			body.MyUpdate();
			neck.MyUpdate();
			leg.MyUpdate();
			leg2.MyUpdate();
			yield return new WaitForSeconds(uframe);
		}
	}


	public override void SetBox(GameObject src)
	{
		body.SetBox(src, 2f);
	}

	protected override void SwitchTex(CharaTex data, Texture2D tex)
	{
		//body neck frontLeg backLeg
		switch (data.kind)
		{
			case "body":
				body.Make(data, tex);
				break;
			case "neck":
				neck.Make(data, tex);
				break;
			case "frontLeg":
				leg.Make(data, tex);
				break;
			case "backLeg":
				leg2.Make(data, tex);
				break;
		}
	}
	private IEnumerator Walk(float speed)
	{
		int shift = 15;
		uframe = 0.1f / speed;
		float poseTime = 0.3f / speed;
		while (true)
		{
			leg.Sets(-42 + shift, 10, 1);
			leg2.Sets(9 + shift, 6, 1);
			yield return new WaitForSeconds(poseTime);
			leg.Sets(-30 + shift, 15, 1);
			leg2.Sets(-6 + shift, 60, 1);
			// The body lifts 0.1 on the second and sixth poses and drops back on the fourth and
			// eighth.
			tolop = Vector3.up * 0.1f;
			yield return new WaitForSeconds(poseTime);
			leg.Sets(-15 + shift, 0, 1);
			leg2.Sets(-30 + shift, 90, 1);
			yield return new WaitForSeconds(poseTime);
			leg.Sets(-3 + shift, 15, 1);
			leg2.Sets(-36 + shift, 20, 1);
			tolop = Vector3.up * 0f;
			yield return new WaitForSeconds(poseTime);
			leg2.Sets(-42 + shift, 10, 1);
			leg.Sets(9 + shift, 6, 1);
			yield return new WaitForSeconds(poseTime);
			leg2.Sets(-30 + shift, 15, 1);
			leg.Sets(-6 + shift, 60, 1);
			tolop = Vector3.up * 0.1f;
			yield return new WaitForSeconds(poseTime);
			leg2.Sets(-15 + shift, 0, 1);
			leg.Sets(-30 + shift, 90, 1);
			yield return new WaitForSeconds(poseTime);
			leg2.Sets(-3 + shift, 15, 1);
			leg.Sets(-36 + shift, 20, 1);
			tolop = Vector3.up * 0f;
			yield return new WaitForSeconds(poseTime);
		}
	}
	private void SetNeutral()
	{
		uframe = 0.1f;
		body.Sets(0f, 0f, 1f);
		neck.Sets(0f, 0f, 1f);
		leg.Sets(0f, 0f, 1f);
		leg2.Sets(0f, 0f, 1f);
	}
	private IEnumerator DamageMotion()
	{
		uframe = 0.05f;
		tolop = Vector3.right * 0f;
		neck.Sets(0f, 0f, 1f);
		// Dips the body slightly for half a second, then straightens it.
		body.Sets(-6, 0, 1);
		leg.Sets(0, 0, 1);
		leg2.Sets(0, 0, 1);
		yield return new WaitForSeconds(0.5f);
		body.Sets(0, 0, 1);
		leg.Sets(0, 0, 1);
		leg2.Sets(0, 0, 1);
		uframe = 0.1f;
	}
	private IEnumerator AttackMotion2()
	{
		tolop = Vector3.right * 0f;
		uframe = 0.05f;
		leg.Sets(0, 0, 1);
		leg2.Sets(0, 0, 1);
		body.Sets(45, 0, 1);
		yield return new WaitForSeconds(0.35f);
		// The body stays at −30 after the coroutine ends, until the next SetMotion call.
		body.Sets(-30, 0, 1);
		yield return new WaitForSeconds(0.5f);
		uframe = 0.1f;
	}
	private IEnumerator AttackMotion()
	{
		tolop = Vector3.right * 0f;
		uframe = 0.05f;
		body.Sets(-15, 0, 1);
		yield return new WaitForSeconds(0.5f);
		body.Sets(30, 0, 1);
		yield return new WaitForSeconds(0.5f);
		uframe = 0.1f;
		tolop = Vector3.right * 0f;
	}

	public override void SetMotion(string kore)
	{
		// Repeating walk, run or dash is ignored so the Walk cycle is not restarted from its first
		// pose. Any other motion restarts even when repeated.
		if (kore == now && (kore == "walk" || kore == "run" || kore == "dash")) return;
		now = kore;
		uframe = 0.1f;
		if (motionCor != null)
		{
			StopCoroutine(motionCor);
			motionCor = null;
		}
		switch (kore)
		{
			case "damage":
				motionCor = StartCoroutine(DamageMotion());
				break;
			case "stand":
				SetNeutral();
				break;
			case "run":
				motionCor = StartCoroutine(Walk(2f));
				break;
			case "walk":
				motionCor = StartCoroutine(Walk(1f));
				break;
			case "dash":
				SetNeutral();
				uframe = 0.05f;
				body.Sets(30, 0, 1);
				// Walk(0.1) gives 3 s per pose and a 24 s cycle. StartCoroutine runs Walk up to
				// its first yield at once, so uframe becomes 1 s, replacing the 0.05 set above.
				motionCor = StartCoroutine(Walk(0.1f));
				break;
			// Only stops the current motion and resets uframe. The current pose is left as it is.
			case "charge":
				break;
			case "attack":
				motionCor = StartCoroutine(AttackMotion());
				break;
			case "attack2":
				motionCor = StartCoroutine(AttackMotion2());
				break;
		}

	}
}
