using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine; public class Antidoted:MonoBehaviour { void Start(){} void Update(){} }
