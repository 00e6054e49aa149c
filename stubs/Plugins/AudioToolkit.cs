// Stand-in for Audio Toolkit (ClockStone): AudioController and AudioObject. Keeps state only; plays no sound. Not the toolkit's code.
using System.Collections.Generic;
using UnityEngine;

/// <summary>One playing sound. It counts as playing for clipLength seconds of game time, or until stopped.</summary>
public class AudioObject
{
    public string audioID { get; private set; }
    public float clipLength { get; private set; }
    float mEnd;

    internal AudioObject(string id, float length)
    {
        audioID = id;
        clipLength = length;
        mEnd = Time.time + length;
    }

    public bool IsPlaying() { return Time.time < mEnd; }
    public void Stop() { Stop(0f); }
    public void Stop(float fadeOut) { mEnd = System.Math.Min(mEnd, Time.time + System.Math.Max(fadeOut, 0f)); }
}

public class AudioController : MonoBehaviour
{
    static readonly Dictionary<string, float> clipLengths = new Dictionary<string, float>();
    static readonly List<AudioObject> playing = new List<AudioObject>();

    /// <summary>Host data, not the plug-in's API: every audioID passed to Play, in order (for tests).</summary>
    public static readonly List<string> Played = new List<string>();

    /// <summary>Host data, not the plug-in's API: the length of an audio ID's clip (0 when never set).</summary>
    public static void SetClipLength(string audioID, float seconds) { clipLengths[audioID] = seconds; }

    public static AudioObject Play(string audioID)
    {
        float len;
        clipLengths.TryGetValue(audioID, out len);
        AudioObject a = new AudioObject(audioID, len);
        playing.RemoveAll(p => !p.IsPlaying());
        playing.Add(a);
        Played.Add(audioID);
        return a;
    }

    public static bool Stop(string audioID) { return Stop(audioID, 0f); }

    /// <summary>Stops every playing object of this ID (after fadeOut seconds); false when none was playing.</summary>
    public static bool Stop(string audioID, float fadeOut)
    {
        bool any = false;
        foreach (AudioObject a in playing)
            if (a.audioID == audioID && a.IsPlaying()) { a.Stop(fadeOut); any = true; }
        return any;
    }

    public static bool IsPlaying(string audioID)
    {
        foreach (AudioObject a in playing) if (a.audioID == audioID && a.IsPlaying()) return true;
        return false;
    }
}
