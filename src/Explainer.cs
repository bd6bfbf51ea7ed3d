/*
 * Shows or hides one explanation text box. The static TextS and HideS act on the instance stored
 * in Awake, so they work only after an Awake and affect the latest awakened one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Explainer : MonoBehaviour
{
    static private Explainer self;
    [SerializeField]private Text text;
    private void Awake(){
        self=this;
    }
    static public string TextS{set{self.gameObject.SetActive(true);self.text.text=value;}}
    static public void HideS(){self.gameObject.SetActive(false);self.text.text="";}
    
    /// <summary>
    /// Instance versions for UI events.
    /// </summary>
    public void Text(string kore){self.gameObject.SetActive(true);text.text=kore;}
    public void Hide(){self.gameObject.SetActive(false);text.text="";}
}
