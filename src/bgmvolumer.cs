/*
 * Copies Sound2.BGMVolume to this object's AudioSource every frame.
 */
using UnityEngine;
public class bgmvolumer:MonoBehaviour{
    private void Update(){
        GetComponent<AudioSource>().volume=Sound2.BGMVolume;
    }
}
