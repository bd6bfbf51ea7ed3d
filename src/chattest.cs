/*
 * Sends chat lines to the NCMB "log" class and polls it for non-silent entries, passing each to
 * CommentWork. The static final time marks the newest entry seen; the program's first Start
 * fetches up to five entries only to set it, and later polls ask for entries created after it.
 * Polls run every interval seconds and right after a non-info write.
 */
using System.Collections.Generic;
using NCMB;
using UnityEngine;
using UnityEngine.UI;

public class chattest:MonoBehaviour{
    [SerializeField]private InputField commentlayer;
    [SerializeField]private float interval = 15f;
    public static bool Vis{
        set{
            if(self==null){
                Debug.Log("self is null");
                return;
            }
            if(self.commentlayer==null)return;
            self.commentlayer.gameObject.SetActive(value);
        }
    }
    private static bool atFirst;
    /// <summary>
    /// Time of the next poll.
    /// </summary>
    private static System.DateTime next=System.DateTime.UtcNow;
    private static System.DateTime final=System.DateTime.UtcNow;
    private void Update()
    {
        System.DateTime now=System.DateTime.UtcNow;
        if(Input.GetKeyDown(KeyCode.Return) && commentlayer.text.Length>0){
            var guid=System.Guid.NewGuid().ToString();
            // The same id goes to FastCall and the log record, so if both reach CommentWork.Task
            // the message is shown once.
            TotalManager.FastCall(commentlayer.text,guid);
            WriteLog(CZMenu.myname,commentlayer.text,silent:false,guid:guid);
            commentlayer.text="";
            commentlayer.ActivateInputField();
        }
        if(now>next){
            GetLog();
        }
    }
    public static void WriteLog(string autor,string kore,bool info=false,bool silent=false,string guid=""){
        var myObj=new NCMBObject("log");
        myObj["info"]=info;
        myObj["autor"]=autor;
        myObj["log"]=kore;
        myObj["silent"]=silent;
        // Without a given id a new one is generated, so every record carries a zuid.
        myObj["zuid"]=guid!=""?guid:System.Guid.NewGuid().ToString();
        myObj.SaveAsync((NCMBException e) => {
            if(e!=null)Debug.Log(e.Message);
            else if(!info)self.GetLog();
        });
    }

    private static chattest self;
    private void Start(){
        self=this;
        // atFirst is static, so the initial fetch runs once per program run.
        if(!atFirst){
            atFirst=true;
            final=System.DateTime.UtcNow;
            GetLog(true);
        }
        next=System.DateTime.UtcNow;
    }
    private void GetLog(bool first=false){
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("log");

        if(!first)query.WhereGreaterThan("createDate",final);
        else query.Limit=5;
        query.WhereEqualTo("silent",false);
        query.FindAsync((List<NCMBObject> objList ,NCMBException e) => {
            if(e!=null)return;
            foreach(var lo in objList){
                // An entry without a creation date counts as now.
                System.DateTime dt=lo.CreateDate??System.DateTime.UtcNow;
                string autor=lo.ContainsKey("autor")?lo["autor"].ToString():"";
                string zid=lo.ContainsKey("zuid")?lo["zuid"].ToString():"";
                if(!first){
                    bool isinfo=false;
                    if(lo.ContainsKey("info"))isinfo=bool.Parse(lo["info"].ToString());
                    CommentWork.Task(autor,lo["log"].ToString(),isinfo,zid);
                }
                // final moves to the newest entry seen, so the next query skips these.
                if(dt>final)final=dt;
            }   
        });
        // Set when the query is sent, not when it answers.
        next=System.DateTime.UtcNow.AddSeconds(interval);
    }
}
