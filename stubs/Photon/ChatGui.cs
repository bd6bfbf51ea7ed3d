// Stands in for Photon Chat's demo window: it shows the channel chosen for it; no chat server here.
using UnityEngine;

public class ChatGui : MonoBehaviour
{
    public string selectedChannelName;

    public void ShowChannel(string channelName)
    {
        selectedChannelName = channelName;
        Debug.Log("Showing channel: " + channelName);
    }
}
