/*
 * Shows a red warning in Description while the chat AppId in the Photon server settings is empty,
 * and clears the text otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;

/// <summary>
/// The chat server needs an AppID for the Photon Public Cloud. Add it in the PhotonServerSettings.
/// </summary>
/// <remarks>
/// For up-to-date info about AppIDs and how to create them, check:
/// https://doc.photonengine.com/en-us/pun/v2/getting-started/obtain-your-app-id
/// </remarks>
[ExecuteInEditMode]
public class ChatAppIdCheckerUI : MonoBehaviour
{
    public Text Description;


    /// <summary>
    /// ExecuteInEditMode makes this run every frame in the editor as well, so the text follows
    /// settings changes without entering play mode.
    /// </summary>
    public void Update()
    {
        if (string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat))
        {
            if (this.Description != null)
            {
                Description.text = "<Color=Red>WARNING:</Color>\nPlease setup a Chat AppId in the PhotonServerSettings file.";
            }
        }
        else
        {
            if (this.Description != null)
            {
                Description.text = string.Empty;
            }
        }
    }
}
