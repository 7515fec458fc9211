// Stand-in for the Unity engine (UnityEngine): Animator, whose clips are timed stand-ins that end in an animation event.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public const float ClipSeconds = 0.5f;

        public Dictionary<string, string> clipEvents = new Dictionary<string, string>();

        private string playingClip;
        private double playedSeconds;

        /// <summary>
        /// SetBool does nothing in this stub, whereas Unity's Animator sets the named bool
        /// parameter on its controller.
        /// </summary>
        public void SetBool(string name, bool value)
        {
        }

        public void SetTrigger(string name)
        {
            if (clipEvents != null && clipEvents.ContainsKey(name))
            {
                Play(name);
            }
        }

        internal override void Enabled()
        {
            Play("");
        }

        private void Play(string clip)
        {
            playingClip = clip;
            playedSeconds = 0;
        }

        internal void Advance(float deltaTime)
        {
            if (playingClip == null || !onEnableCalled)
            {
                return;
            }
            playedSeconds += deltaTime;
            if (playedSeconds >= ClipSeconds - 1e-6)
            {
                string clip = playingClip;
                playingClip = null;
                if (clipEvents != null && clipEvents.TryGetValue(clip, out string method) && !string.IsNullOrEmpty(method))
                {
                    UnityHost.SendMessage(gameObject, method);
                }
            }
        }
    }
}
