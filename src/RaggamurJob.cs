/*
 * Declares a CardSingleTask that adds nothing and keeps the base no-op Task.
 */
using UnityEngine;

public class RaggamurJob : CardSingleTask
{
    
}
