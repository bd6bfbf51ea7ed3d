/*
 * Saves one "LogResult" record per call to the NCMB backend with info, autor, room and comment
 * fields. LogSimple takes the author and room from the Photon nickname and the current room.
 */
using NCMB;
using Photon.Pun;

public static class NCMBLogger
{    
    public static void Logging(string autor , string room , string comment)
    {
        NCMBObject obj = new NCMBObject("LogResult");

        // info is true only when autor is exactly "[info]", which is what LogSimple writes for
        // info entries.
        obj["info"]     = autor == "[info]";
        obj["autor"]    = autor;
        obj["room"]     = room;
        obj["comment"]  = comment;

        // The callback ignores its exception argument, so callers never learn whether the record
        // was stored.
        obj.SaveAsync( (NCMBException e) => { });
    }

    public static void LogSimple(string comment, bool info = false)
    {
        NCMBObject obj = new NCMBObject("LogResult");

        obj["info"] = info;
        obj["autor"] = info?"[info]":PhotonNetwork.NickName;
        obj["room"] = PhotonNetwork.CurrentRoom.Name;
        obj["comment"] = comment;

        obj.SaveAsync((NCMBException e) => { });
    }



}
