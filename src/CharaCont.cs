/*
 * Stores per-character values as Photon custom properties so every client can read them. The typed
 * getters read through IDTag, and the setters compare against the current value before writing
 * through IDSet. NPC values go in the room's properties under the view ID joined to the tag;
 * player characters use their owner's player properties under the bare tag.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;

public class CharaCont : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Decides where IDTag and IDSet keep values; false sends them to the owner's player
    /// properties.
    /// </summary>
    public virtual bool IsNPC
    {
        get
        {
            return false;
        }
    }

    protected object IDTag(string tag)
    {
        if (IsNPC)
        {
            // Prefixing the view ID keeps each NPC's values apart in the single room table, e.g.
            // view 1001 and tag hp give key 1001hp.
            return PhotonNetwork.CurrentRoom.CustomProperties[photonView.ViewID.ToString() + tag];
        }
        return photonView.Owner.CustomProperties[tag];
    }

    protected void IDSet(string tag, object obj)
    {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        if (IsNPC)
        {
            hashtable[photonView.ViewID.ToString() + tag] = obj;
            PhotonNetwork.CurrentRoom.SetCustomProperties(hashtable, null, null);
            return;
        }
        hashtable[tag] = obj;
        photonView.Owner.SetCustomProperties(hashtable, null, null);
    }

    protected int CustomInt(string tag, int defvalue = 0)
    {
        object obj = IDTag(tag);
        // A missing key and a value of another type both yield defvalue.
        if (obj is int)
        {
            return (int)obj;
        }
        return defvalue;
    }

    protected bool CustomBool(string tag, bool defvalue = false)
    {
        object obj = IDTag(tag);
        if (obj is bool)
        {
            return (bool)obj;
        }
        return defvalue;
    }

    protected float CustomFloat(string tag, float defvalue = 0f)
    {
        object obj = IDTag(tag);
        if (obj is float)
        {
            return (float)obj;
        }
        return defvalue;
    }

    protected string CustomString(string tag, string defvalue = "")
    {
        string text;
        if ((text = (IDTag(tag) as string)) == null)
        {
            return defvalue;
        }
        return text;
    }

    protected void SetFloat(string tag, float value)
    {
        // Skips the network write when the value is unchanged; because an unset tag reads as 0,
        // setting 0 on it sends nothing.
        if (CustomFloat(tag, 0f) == value)
        {
            return;
        }
        IDSet(tag, value);
    }

    protected void SetInt(string tag, int value)
    {
        if (CustomInt(tag, 0) == value)
        {
            return;
        }
        IDSet(tag, value);
    }

    protected void SetBool(string tag, bool value)
    {
        if (CustomBool(tag, false) == value)
        {
            return;
        }
        IDSet(tag, value);
    }

    protected void SetString(string tag, string value)
    {
        if (CustomString(tag, "") == value)
        {
            return;
        }
        IDSet(tag, value);
    }
}
