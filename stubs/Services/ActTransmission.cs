// Stand-in for the log server client (play-log transmission): records and prints each post. No network.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ActTransmission
{
    /// <summary>Host data: every post, in order.</summary>
    public static readonly List<PostData> Sent = new List<PostData>();

    public class PostData
    {
        public string key;
        public int value;
        public PostData(string key, int value) { this.key = key; this.value = value; }
    }

    public static class DataTransmission
    {
        /// <summary>Records the post when the coroutine starts, then waits one frame.</summary>
        public static IEnumerator LogToServer(bool flag, PostData data)
        {
            Sent.Add(data);
            Debug.Log("[Log] " + data.key + "=" + data.value);
            yield return null;
        }
    }
}
