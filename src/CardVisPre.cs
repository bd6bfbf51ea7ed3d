using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine; public class CardVisPre:MonoBehaviour { void Start(){} void Update(){} }
