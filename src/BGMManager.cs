/*
 * Loads the sound-effect and background-music volumes from PlayerPrefs into Sound2 at startup,
 * defaulting each to 1 when nothing is stored, and shows them on two sliders whose callbacks send
 * changes back to Sound2 and PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGMManager : MonoBehaviour
{
    private void Awake()
    {
        if (!PlayerPrefs.HasKey("sevolume"))PlayerPrefs.SetFloat("sevolume", 1f);
        if (!PlayerPrefs.HasKey("bgmvolume"))PlayerPrefs.SetFloat("bgmvolume", 1f);
         
        Sound2.SEVolume=PlayerPrefs.GetFloat("sevolume");
        Sound2.BGMVolume=PlayerPrefs.GetFloat("bgmvolume");
        // The sliders are filled from Sound2, so both Sound2 assignments above must come first.
        sel.value=Sound2.SEVolume;
        sl.value=Sound2.BGMVolume;
        
    }

    [SerializeField]private AudioSource bgm;

    [SerializeField]private Slider  sl;
    [SerializeField]private Slider  sel;
    int counter=0;
    public void SEC(){
        Sound2.SEVolume=sel.value;
        PlayerPrefs.SetFloat("sevolume", sel.value);
    }
    public void SLC(){
        Sound2.SetBGMVolume(sl.value);
        
        PlayerPrefs.SetFloat("bgmvolume", sl.value);
    }
}
