using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HOST: plays the part of the scene's animation clips, which the engine stand-in has none of. A
/// clip starts when its object is switched on and fires its event at its end, as Unity's clips do.
/// </summary>
public class Clips : MonoBehaviour
{
    private class Clip
    {
        public GameObject target;
        public float length;
        public string animationEvent;
        public float startedAt;
        public bool playing;
        public bool fired;
    }

    private readonly List<Clip> clips = new List<Clip>();

    public void Add(GameObject target, float length, string animationEvent)
    {
        clips.Add(new Clip { target = target, length = length, animationEvent = animationEvent });
    }

    private void Update()
    {
        foreach (Clip clip in clips)
        {
            if (!clip.target.activeSelf)
            {
                clip.playing = false;
            }
            else if (!clip.playing)
            {
                clip.playing = true;
                clip.fired = false;
                clip.startedAt = Time.time;
            }
            else if (!clip.fired && Time.time - clip.startedAt >= clip.length - 0.0001f)
            {
                clip.fired = true;
                clip.target.SendMessage(clip.animationEvent);
            }
        }
    }
}
