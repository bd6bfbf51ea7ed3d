/*
 * Typed reads and writes of the current room's custom properties. Readers return the given default
 * when the key is missing or holds another type. Writers send a one-key table only when the value
 * read back differs.
 */
using UnityEngine;
using System.Collections;

using ExitGames.Client.Photon;

using Photon.Pun;
using Photon.Realtime;

using Hashtable = ExitGames.Client.Photon.Hashtable;

#pragma warning disable 1587

static public class PhotonUtil{
	static public int CustomInt(string tag,int defvalue=0)
	{
		object v;
		if((v=PhotonNetwork.CurrentRoom.CustomProperties[tag]) is int && v!=null)
		{	return((int)v);	}
		else{return(defvalue);}
	}
	static public bool CustomBool(string tag,bool defvalue=false)
	{
		object v;
		if((v=PhotonNetwork.CurrentRoom.CustomProperties[tag]) is bool && v!=null)
		{	return((bool)v);	}
		else{return(defvalue);}
	}
	static public float CustomFloat(string tag,float defvalue=0)
	{
		object v;
		if((v=PhotonNetwork.CurrentRoom.CustomProperties[tag]) is float)
		{	return((float)v);	}
		else{return(defvalue);}
	}

	static public void SetInt(string tag,int value)
	{
		// A missing key reads as the default, so setting 0 or false on an absent key sends nothing
		// and the key stays absent for every client.
		if(CustomInt(tag)==value){return;}
		Hashtable table=new Hashtable();
		table[tag]=value;
		PhotonNetwork.CurrentRoom.SetCustomProperties(table);
	}
	static public void SetBool(string tag,bool value)
	{
		if(CustomBool(tag)==value){return;}
		Hashtable table=new Hashtable();
		table[tag]=value;
		PhotonNetwork.CurrentRoom.SetCustomProperties(table);
	}
}
