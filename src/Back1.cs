/*
 * Builds a scrolling tunnel background. Back1 spawns a BackChip at z 100 every 0.1/Speed seconds,
 * each one turned 10 degrees further than the last and numbered from cc; each chip flies toward
 * the camera and is destroyed after 5 seconds. Pulser starts a pulse that walks forward through
 * the chip numbers, and a BackChip lights its shader while Check finds a pulse at its number.
 * PhaseWork throws a burst of 18 faster BackChip2 objects. All static calls go through self, so
 * Back1's Start must have run first.
 */
using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine; public class Back1:MonoBehaviour
{
 class Pulse { public int a,c; } public static float pulse=1,speed=1; [SerializeField]BackChip2 b2;static Back1 self; int pulsenum,cc; List<Pulse> pulses=new List<Pulse>();
 public static void PhaseWork() { self.StartCoroutine(self.PhaseWorkCor()); }
 IEnumerator PhaseWorkCor()
 {
  for(int i = 0; i < 18; i++)
  { var b = Instantiate(b2).gameObject; b.SetActive(true); b.transform.localEulerAngles = Vector3.forward * Random.Range(0, 360); b.transform.localPosition = Vector3.forward * 100 + (Vector3)(Random.insideUnitCircle * 12); b.transform.SetParent(transform); b.hideFlags = HideFlags.HideInHierarchy; yield return new WaitForSeconds(0.025f); }
 }
 /// <summary>
 /// A speed of 1 gives 2^0.375, about 1.3; a speed of 8 gives 2^3 = 8.
 /// </summary>
 public static float Speed=>Mathf.Pow(2,speed*3/8);
 void Update()
 {
  if(Rez.GetPulse(2)){ pulse=1.1f; }
  // A Rez pulse bumps pulse to 1.1, and it then eases back toward 1.
  pulse=Mathf.Lerp(pulse,1,Time.deltaTime*10);
  transform.position+=Time.deltaTime*(Vector3.right*Mathf.Sin(Speed*Time.time*Mathf.PI/3)*1.5f+Vector3.up*Mathf.Sin(Speed*Time.time*Mathf.PI/4)*1.5f+Vector3.forward*Mathf.Sin(Speed*Time.time*Mathf.PI/5)*1.5f);
  transform.localEulerAngles+=Vector3.forward*Time.deltaTime*(Mathf.Sin(Speed*Time.time*Mathf.PI/8)*10+Mathf.Sin(Speed*Time.time*Mathf.PI/6)*10);
 }
 public static bool Check(int m)=>self.pulses.Count(t=>t.a==m)>0;
 public static int CN=>self.pulsenum;
 public static void Pulser()
 { self.pulses.Add(new Pulse{a=self.cc-40,c=180}); }
 IEnumerator MovePulses() { while(true) { pulses.ForEach(t=>{ t.a++; t.c--; if(speed==8){t.a++;} }); pulses.RemoveAll(t=>t.a>cc); yield return new WaitForSeconds(0.1f/(Speed+3)); } }
 IEnumerator Start()
 { self=this; StartCoroutine(MovePulses());
  int co = 0;
  while(true)
  { var a = Instantiate(kore); a.SetActive(true); a.transform.localEulerAngles=Vector3.forward*co; a.transform.localPosition=Vector3.forward*100; a.transform.SetParent(transform); a.GetComponent<BackChip>().mynum=cc; a.hideFlags=HideFlags.HideInHierarchy;
   co+=10; cc++; yield return new WaitForSeconds(0.1f/Speed); }
 }
 [SerializeField]GameObject kore;
}
public class BackChip:MonoBehaviour
{
 float life=5;
 void Update()
 {
  var a=Back1.Check(mynum);
  c1.material.SetInt("_Shiner",a?1:0);
  c2.material.SetInt("_Shiner",a?1:0);
  // Alpha is 0 at z 100 and reaches 1 by about z 66.7; for example, z 90 gives 0.3.
  c2.material.SetFloat("_Alpha",Mathf.Clamp01(3*(1-transform.localPosition.z/100)));
  life-=Time.deltaTime;
  transform.localPosition=transform.localPosition+Vector3.back*Time.deltaTime*20*Back1.Speed;
  if(life<0){ Destroy(gameObject); }
 }
 [SerializeField]MeshRenderer c1,c2;
 public int mynum;
}
public class BackChip2:MonoBehaviour
{
 float life=5;
 void Update()
 {
  var a=Mathf.Repeat(Time.time*8,1)>0.5f; a=true;
  c1.material.SetInt("_Shiner",a?1:0);
  c1.material.SetFloat("_Alpha",Mathf.Clamp01(3*(1-transform.localPosition.z/100)));
  life-=Time.deltaTime;
  transform.localPosition=transform.localPosition+Vector3.back*Time.deltaTime*20*8;
  if(life<0){ Destroy(gameObject); }
 }
 [SerializeField]MeshRenderer c1;
}
