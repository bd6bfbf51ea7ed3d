/*
 * Describes one skin texture file that the character loaders read.
 */
using UnityEngine;

public class CharaTex{
	public string kind;
	public string file;
	public int split;
}
