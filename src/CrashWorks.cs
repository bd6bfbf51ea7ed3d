/*
 * Holds a character card's speed, attack, HP and the CardTask components that run when their
 * trigger fires. Start packs the base stats into statssave so ResetStats can restore them, and
 * gathers the tasks on this object; AddTask appends more later. TaskWork runs every matching task
 * in parallel. AllTask waits for that run, while AllTaskS starts it without waiting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CrashWorks : CardBase
{
	[SerializeField] public int speed;
	List<CardTask> tasks = new List<CardTask>();
	[SerializeField] public int atk;
	[SerializeField] public int maxhp;
	[SerializeField] public Sprite face;
	[HideInInspector] public int hp;
	int statssave;

	public override float ShotRange { get { return speed; } }
	
	[SerializeField] public float size=2;

	public float range
	{
		get
		{
			// 0 with no tasks; otherwise the largest assaultRange scaled by Sein.Wi.
			return tasks.Count == 0 ? 0 : (tasks.Max((CardTask t) => t.assaultRange) / Sein.Wi);
		}
	}
	public float Size
	{
		get
		{
			return size / 2 / Sein.Wi;
		}
	}

	public void ResetStats()
	{
		// Each stat occupies 4 bits, so the packing keeps values 0 to 15; atk 3, speed 5 and maxhp
		// 7 pack to 3 + 80 + 1792 = 1875.
		atk = statssave & 15;
		speed = statssave >> 4 & 15;
		maxhp = statssave >> 8 & 15;
		// Keeps current hp within the restored maximum.
		hp = Mathf.Min(hp, maxhp);
	}

	void Start()
	{
		statssave = atk + (speed << 4) + (maxhp << 8);
		tasks = GetComponents<CardTask>().ToList();
	}

	public void AddTask(CardTask[] korera)
	{
		tasks.AddRange(korera);
	}

	public IEnumerator TaskWork(TaskTrigger kore, TaskInfo info)
	{
		// A silenced character runs no tasks at all.
		if (info.me.Silenced) yield break;
		List<Coroutine> coroutines = new List<Coroutine>();
		foreach (var work in tasks.Where((t) => t.trigger == kore))
		{
			Coroutine co = StartCoroutine(work.Task(info));
			coroutines.Add(co);
		}
		// Waits for each started task, so TaskWork ends only when every matching task has
		// finished.
		foreach (var co in coroutines) yield return co;
	}

	public void AllTaskS (TaskInfo info, TaskTrigger kore)
	{
		StartCoroutine(TaskWork(kore, info));
	}
	
	public virtual IEnumerator AllTask(TaskInfo info,TaskTrigger kore)
	{
		yield return StartCoroutine(TaskWork(kore, info));
	}

}
