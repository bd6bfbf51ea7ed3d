/*
 * Keeps one chat object alive across scene loads; any later copy of this caller destroys itself in
 * Awake.
 */
using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine;
public class ChatCaller:MonoBehaviour
{
 [SerializeField]chattest src; static chattest dest;
 void Awake() { if(dest==null){ dest=src; FaderWork.self=GetComponentInChildren<FaderWork>(); dest.gameObject.SetActive(true); DontDestroyOnLoad(gameObject); } else { Destroy(gameObject); } }
}
