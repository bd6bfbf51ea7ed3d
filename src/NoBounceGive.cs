/*
 * Adds a NoBounce component to the parent object on start.
 */
using UnityEngine;
using UnityEngine.Events;
using ExitGames.Client.Photon;
using naichilab;
using DG.Tweening;
using UnityEngine.UI;
public class NoBounceGive:MonoBehaviour{
  private void Start(){
    transform.parent.gameObject.AddComponent<NoBounce>();
  }
}
