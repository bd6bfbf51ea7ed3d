/*
 * Shared settings for slime meshes: a row count of 12 and the factors ykk, ybi and xbi.
 */
using UnityEngine;

public abstract class TexAnlSlimeBase : TexAnlBase
{
	protected const int tate = 12;

	public float phaser;

	[HideInInspector]
	public float ykk;

	public float nobinobi = 1f;

	[HideInInspector]
	public float ybi = 1f;

	[HideInInspector]
	public float xbi = 1f;
}
