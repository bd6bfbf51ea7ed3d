using System.IO;
using System.Linq;
using NCMB;
using UnityEngine;
public class kakoto:MonoBehaviour{[SerializeField] private Texture2D tex1;[SerializeField] private Texture2D tex2;[SerializeField] private Texture2D tex3;[SerializeField] private Texture2D tex4;[SerializeField] private Texture2D tex5;
[SerializeField] private string outputname; [SerializeField] private CrashWorks cd;
  public void CardLibra(){
    CardBase todo = cd;
    NCMBObject mya = new NCMBObject("CardLib");
            mya["name"] = todo.myname;
            mya["code"] = todo.name;
            mya["class"] = todo.transform.parent.name;
            mya["rarity"] = todo.rarity.ToString();
            mya.SaveAsync((NCMBException e) =>{
                if(e!=null)Debug.Log(e.Message);
                else Debug.Log("ncmbed : "+todo.myname);
            });
  }

	public void Run(){
		Texture2D[] texs={tex1,tex2,tex3,tex4,tex5};	//使うレイヤーを追加して下さい。下になる順です。
		int texsize=512;	
		//計算
		Color[] colors=new Color[texsize*texsize];
		for(int i=0;i<5;i++){
			if(texs[i]==null){
				continue;
			}
			Color[] layer=texs[i].GetPixels();
			for(int y=0;y<tex1.height;y++){
				for(int x=0;x<tex1.width;x++){
					int idx=y*tex1.width+x;
					Color total=layer[idx];
					float ratebase=Mathf.Clamp01(Mathf.Max(Mathf.Max(layer[idx].r,layer[idx].g),layer[idx].b)*8);
					colors[idx]=Color.Lerp(colors[idx],total,total.a);
					colors[idx].a=total.a<colors[idx].a?colors[idx].a:total.a;
				}
			}
		}
		//画像ができました。
		Texture2D todo=new Texture2D(tex1.width,tex1.height,TextureFormat.ARGB32,false);
		todo.SetPixels(colors);
		todo.Apply();

		//書き出し
    	byte[] bytes = todo.EncodeToPNG();
    	File.WriteAllBytes("Assets/CrashRes/CardData/"+outputname+".png", bytes);

	    // 不要になったTexture2Dを破棄する
	    DestroyImmediate(todo);
	}
}
