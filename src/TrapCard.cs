/*
 * Makes a method card with a fixed shot range of 2.0.
 */
using UnityEngine;

public class TrapCard : MethodCard
{
    public override float ShotRange => 2.0f;
}
