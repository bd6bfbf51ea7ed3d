using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine;
public class chipwork:MonoBehaviour
{
 Vector3 ff,qua;
 void Start() { qua=Random.insideUnitSphere; ff=(Random.insideUnitSphere+Vector3.up)*8; ff.y*=2; ff.z=0; ff/=2; }
 void Update()
 { if(Camera.main.transform.localEulerAngles.z>90){ transform.position+=Vector3.Scale(new Vector3(1,-1,1),ff)*Time.deltaTime; } else { transform.position+=ff*Time.deltaTime; } ff+=Vector3.down*Time.deltaTime*48; transform.Rotate(qua,Time.deltaTime*180); }
}
