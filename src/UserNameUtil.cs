/*
 * Saves the player's display name and NCMB record id in PlayerPrefs under "myname" and "mykey". A
 * missing key reads as PlayerPrefs' default string.
 */
using UnityEngine;

public static class UserNameUtil
{
    public static string MyNamer{
        get{
            return PlayerPrefs.GetString("myname");
        }
        set{
            PlayerPrefs.SetString("myname",value);
        }
    }
    public static string MyKey{
        get{
            return PlayerPrefs.GetString("mykey");
        }
        set{
            PlayerPrefs.SetString("mykey",value);
        }
    }
}
