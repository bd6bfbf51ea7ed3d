/*
 * Shows chat and info messages as sliding panels. Task queues a message, Update releases at most
 * one every 0.4 seconds through Deq, which clones a template panel, and then animates each panel
 * in from the left into a stack before lifting it away and destroying it. Task and Deq reach the
 * scene instance through the static self set in Start, so Task needs that Start to have run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommentWork : MonoBehaviour
{
    private float deqwait=0f;
    [SerializeField]private GameObject src;
    [SerializeField]private Text srctx;
    [SerializeField]private GameObject infosrc;
    [SerializeField]private Text infotx;
    static private CommentWork self;
    private void Start(){
        self=this;
    }
    /// <summary>
    /// Ids already queued; static, so it keeps growing for the whole run and a given id is shown
    /// only once.
    /// </summary>
    static List<string> moulist=new List<string>();
    private class ComData{
        public string tx;
        public bool info;
    }
    private Queue<ComData> queue=new Queue<ComData>();
    public static void Task(string kore,string kare,bool isinfo,string guid=""){

        if(moulist.Contains(guid))return;
        // An empty id is never added, so messages without one are never suppressed.
        if(guid!="")moulist.Add(guid);
        self.queue.Enqueue(new ComData(){
            info=isinfo,
            tx=kore+" : "+kare
        });
    }
    List<Coms> coms=new List<Coms>();
    private class Coms{
        public GameObject obj;
        public float wait;
        public float myx,myy;

        public bool deader;
        public bool td;
    }
    private void Update(){
        deqwait-=Time.deltaTime;
        if(deqwait<0 && queue.Count>0){
            deqwait=0.4f;
            Deq();
        }
        int row=0;
        for(int i=0;i<coms.Count;i++){
            coms[i].myx=Mathf.Lerp(coms[i].myx,0,Time.deltaTime*10f);
            if(coms[i].td){
                // While leaving, wait is at most zero and keeps falling, so y = 200 + 1024·wait²
                // rises; at wait = -0.5 the panel is 256 above 200 and is destroyed.
                coms[i].myy=200+1024*coms[i].wait*coms[i].wait;
                if(coms[i].wait<-0.5f){
                    coms[i].deader=true;
                    Destroy(coms[i].obj);
                }
            }
            else{
                // Live panels ease toward slots 64 apart going down from 200, in list order, with
                // leaving panels skipped.
                coms[i].myy=Mathf.Lerp(coms[i].myy,200-64*row,Time.deltaTime*5);
                row++;
            }
            coms[i].wait-=Time.deltaTime;
            coms[i].obj.transform.localPosition=new Vector3(coms[i].myx,coms[i].myy,0);
            // A panel leaves when its 6.5 seconds run out or when it is not among the newest four:
            // with 6 panels, indices 0 and 1 are sent off.
            if(coms[i].wait<0f || i<=coms.Count-5){
                coms[i].wait=Mathf.Min(0,coms[i].wait);
                coms[i].td=true;
            }
        }
        coms.RemoveAll(t=>t.deader);
    }
    void Deq(){
        var data=queue.Dequeue();
        
        bool isinfo=data.info;
        string kore=data.tx;
        
        GameObject go;
        if(isinfo){
            self.infotx.text=kore;
            go=Instantiate(self.infosrc);
        }
        else{
            // The template text is set before cloning so the clone carries the message.
            self.srctx.text=kore;
            go=Instantiate(self.src);
        }
        
        Sound2.PlaySE("text++",true);
        go.transform.SetParent(self.src.transform.parent);
        go.transform.localScale=Vector3.one;
        go.gameObject.SetActive(true);
        self.coms.Add(new Coms(){
            obj=go,
            wait=6.5f,
            myx=-768,
            myy=200-32*self.coms.Count
        });
    }
}
