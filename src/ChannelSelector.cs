/*
 * A button component that shows its channel name in a child Text through SetChannel. When clicked,
 * it asks the scene's ChatGui to display that channel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This simple component can be placed on uGui buttons to switch the selected chat channel.
/// </summary>
public class ChannelSelector : MonoBehaviour, IPointerClickHandler
{
    public string Channel;

    public void SetChannel(string channel)
    {
        this.Channel = channel;
        this.GetComponentInChildren<UnityEngine.UI.Text>().text = this.Channel;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        FindObjectOfType<ChatGui>().ShowChannel(this.Channel);
    }
}
