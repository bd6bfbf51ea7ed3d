/*
 * Every frame in LateUpdate, forces this object's local scale to 1/2.25, keeps fumikiri at world x
 * = 0, and shows it only while the parent CrasherBase is in the Stand state and not silenced; with
 * no CrasherBase on the parent it stays hidden.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class SignalMaster : MonoBehaviour
{
    [SerializeField]
    GameObject fumikiri;
    [SerializeField]
    CrashWorks mywork;
    public bool SignalWork
    {
        get
        { 
            CrasherBase crasher = transform.parent.GetComponent<CrasherBase>();
            if(crasher==null)
            { return false; }
            return crasher.Tgs == CrasherBase.CrashState.Stand && !crasher.Silenced;
        }
    }
    private void LateUpdate()
    {
        transform.localScale=Vector3.one/2.25f;
        Vector3 loc = fumikiri.transform.position;
        loc.x = 0;
        fumikiri.transform.position = loc;
        fumikiri.gameObject.SetActive(SignalWork);
    }
}
