/*
 * Card type for one-shot methods with a fixed ShotRange of 4. TaskWork starts every CardTask on
 * this object whose trigger matches, without waiting for them, and then yields for one second.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MethodCard : CardBase
{
    [SerializeField] public int methodRange;
	[SerializeField] public bool needTarget;
	[SerializeField] public bool onlyalley;
	[SerializeField] public CPUMethod cpuThink;
	public enum CPUMethod { ToEnemy,ToAllay}
    private CardTask[] tasks;

	public override float ShotRange { get { return 4; } }
    public override bool IsMethod { get { return true; } }

    public IEnumerator TaskWork(TaskTrigger kore, TaskInfo info)
    {
		// Components are read on every call, so tasks added after Start are included.
		tasks = GetComponents<CardTask>();
		foreach (var work in tasks.Where(t => t.trigger == kore))StartCoroutine(work.Task(info));
		yield return new WaitForSeconds(1);
    }
}
