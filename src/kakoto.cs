/*
 * CardLibra uploads one card's name, code, parent class and rarity as a CardLib record. Run
 * flattens up to five textures into one PNG.
 */
using System.IO;
using System.Linq;
using NCMB;
using UnityEngine;
public class kakoto:MonoBehaviour{[SerializeField] private Texture2D tex1;[SerializeField] private Texture2D tex2;[SerializeField] private Texture2D tex3;[SerializeField] private Texture2D tex4;[SerializeField] private Texture2D tex5;
[SerializeField] private string outputname; [SerializeField] private CrashWorks cd;
  public void CardLibra(){
    CardBase card = cd;
    NCMBObject record = new NCMBObject("CardLib");
            record["name"] = card.myname;
            record["code"] = card.name;
            // The class is taken from the name of the card's parent object.
            record["class"] = card.transform.parent.name;
            record["rarity"] = card.rarity.ToString();
            record.SaveAsync((NCMBException e) =>{
                if(e!=null)Debug.Log(e.Message);
                else Debug.Log("ncmbed : "+card.myname);
            });
  }

	public void Run(){
		Texture2D[] texs={tex1,tex2,tex3,tex4,tex5};	//使うレイヤーを追加して下さい。下になる順です。
		int texsize=512;	
		//計算
		Color[] colors=new Color[texsize*texsize];
		// Layers are blended in array order, so later ones draw on top, and null slots are
		// skipped. Color is lerped toward the layer by the layer's alpha, and alpha keeps the
		// larger value: existing alpha 1 under a layer of alpha 0.5 moves halfway in color and
		// stays at alpha 1.
		for(int i=0;i<5;i++){
			if(texs[i]==null){
				continue;
			}
			Color[] layer=texs[i].GetPixels();
			// Every layer is indexed with tex1's width and height. All layers therefore need at
			// least tex1's pixel count, and tex1 must fit in the 512×512 buffer.
			for(int y=0;y<tex1.height;y++){
				for(int x=0;x<tex1.width;x++){
					int idx=y*tex1.width+x;
					Color total=layer[idx];
					colors[idx]=Color.Lerp(colors[idx],total,total.a);
					colors[idx].a=total.a<colors[idx].a?colors[idx].a:total.a;
				}
			}
		}
		//画像ができました。
		Texture2D result=new Texture2D(tex1.width,tex1.height,TextureFormat.ARGB32,false);
		result.SetPixels(colors);
		result.Apply();

		//書き出し
    	byte[] bytes = result.EncodeToPNG();
    	// The path is relative to the working directory, and an existing file is overwritten.
    	File.WriteAllBytes("Assets/CrashRes/CardData/"+outputname+".png", bytes);

	    // 不要になったTexture2Dを破棄する
	    DestroyImmediate(result);
	}
}
