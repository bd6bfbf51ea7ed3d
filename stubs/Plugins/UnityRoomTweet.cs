// Stands in for naichilab's unityroom tweet plug-in: opens the tweet page for the text and tags.
using System;
using UnityEngine;

namespace naichilab
{
    public static class UnityRoomTweet
    {
        public static void Tweet(string gameId, string text, params string[] hashtags)
        {
            string url = "https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(text + "\nhttps://unityroom.com/games/" + gameId);
            if (hashtags.Length > 0) url += "&hashtags=" + Uri.EscapeDataString(string.Join(",", hashtags));
            Application.OpenURL(url);
        }
    }
}
