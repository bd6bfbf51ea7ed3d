/*
 * A debris chip launched on a random upward arc with its z motion zeroed. It falls at 48 units per
 * second squared and spins 180 degrees a second about a random axis.
 */
using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine;
public class chipwork:MonoBehaviour
{
 Vector3 velocity,axis;
 void Start() { axis=Random.insideUnitSphere; velocity=(Random.insideUnitSphere+Vector3.up)*8; velocity.y*=2; velocity.z=0; velocity/=2; }
 void Update()
 { if(Camera.main.transform.localEulerAngles.z>90){ transform.position+=Vector3.Scale(new Vector3(1,-1,1),velocity)*Time.deltaTime; } else { transform.position+=velocity*Time.deltaTime; } velocity+=Vector3.down*Time.deltaTime*48; transform.Rotate(axis,Time.deltaTime*180); }
}
