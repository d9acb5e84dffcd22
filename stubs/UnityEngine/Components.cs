// Stand-in for the Unity engine's rendering, animation, particle, audio and UI components: each holds
// its values and plays for its time, and nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Returns the stored array itself, unlike Unity, which returns a copy holding instanced
        /// materials.
        /// </summary>
        public Material[] materials { get; set; } = new Material[0];
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;

        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    // A blank placeholder: a name and a length in seconds.
    public class AudioClip : Object
    {
        public float length;

        /// <summary>
        /// Unity's AudioClip has no public constructor; clips there come from assets or
        /// AudioClip.Create.
        /// </summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        readonly List<(AudioClip clip, float left)> oneShots = new List<(AudioClip, float)>();
        bool playing, paused;
        float time;

        public AudioClip clip { get; set; }
        public bool isPlaying => playing && !paused;
        public IEnumerable<AudioClip> playingOneShots => oneShots.ConvertAll(s => s.clip);

        public void Play()
        {
            time = 0;
            playing = clip != null;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip) => oneShots.Add((clip, clip.length));

        public void Pause() => paused = true;

        public void UnPause() => paused = false;

        internal void Advance(float seconds)
        {
            if (paused)
                return;
            if (playing && (time += seconds) >= clip.length)
                playing = false;
            oneShots.RemoveAll(s => s.left <= 0);
            for (int i = 0; i < oneShots.Count; i++)
                oneShots[i] = (oneShots[i].clip, oneShots[i].left - seconds);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}
