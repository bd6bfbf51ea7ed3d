/*
 * Passes a click on this object to DeckManager.JumpCost with its cost label.
 */
using UnityEngine;

public class CosterDown : MonoBehaviour
{
	[SerializeField]private TextMesh txx;
	[SerializeField]private DeckManager mother;
	private void OnMouseDown(){
		mother.JumpCost(txx);
	}
}
