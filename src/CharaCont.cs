using System.Collections;
using Photon.Pun;
using UnityEngine;

public class CharaCont : MonoBehaviourPunCallbacks
{
    public virtual bool IsNPC
    {
        get
        {
            return false;
        }
    }

    protected object IDTag(string tag)
    {
        if (this.IsNPC)
        {
            return PhotonNetwork.CurrentRoom.CustomProperties[base.photonView.ViewID.ToString() + tag];
        }
        return base.photonView.Owner.CustomProperties[tag];
    }

    protected void IDSet(string tag, object obj)
    {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        if (this.IsNPC)
        {
            hashtable[base.photonView.ViewID.ToString() + tag] = obj;
            PhotonNetwork.CurrentRoom.SetCustomProperties(hashtable, null, null);
            return;
        }
        hashtable[tag] = obj;
        base.photonView.Owner.SetCustomProperties(hashtable, null, null);
    }

    protected int CustomInt(string tag, int defvalue = 0)
    {
        object obj = this.IDTag(tag);
        if (obj is int)
        {
            return (int)obj;
        }
        return defvalue;
    }

    protected bool CustomBool(string tag, bool defvalue = false)
    {
        object obj = this.IDTag(tag);
        if (obj is bool)
        {
            return (bool)obj;
        }
        return defvalue;
    }

    protected float CustomFloat(string tag, float defvalue = 0f)
    {
        object obj = this.IDTag(tag);
        if (obj is float)
        {
            return (float)obj;
        }
        return defvalue;
    }

    protected string CustomString(string tag, string defvalue = "")
    {
        string text;
        if ((text = (this.IDTag(tag) as string)) == null)
        {
            return defvalue;
        }
        return text;
    }

    protected void SetFloat(string tag, float value)
    {
        if (this.CustomFloat(tag, 0f) == value)
        {
            return;
        }
        this.IDSet(tag, value);
    }

    protected void SetInt(string tag, int value)
    {
        if (this.CustomInt(tag, 0) == value)
        {
            return;
        }
        this.IDSet(tag, value);
    }

    protected void SetBool(string tag, bool value)
    {
        if (this.CustomBool(tag, false) == value)
        {
            return;
        }
        this.IDSet(tag, value);
    }

    protected void SetString(string tag, string value)
    {
        if (this.CustomString(tag, "") == value)
        {
            return;
        }
        this.IDSet(tag, value);
    }
}
