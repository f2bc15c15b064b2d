// Stand-in for Unity's UnityEngine.Audio.AudioMixer and AudioMixerGroup (engine stub; not Unity's code).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        // Stand-in constructor: the names of the exposed parameters (starting at 0 dB).
        public AudioMixer(params string[] exposedParameters)
        {
            foreach (var p in exposedParameters) exposed[p] = 0f;
            groups.Add(new AudioMixerGroup(this, "Master"));
        }

        public bool SetFloat(string name, float value)
        {
            if (name == null || !exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name ?? "", out value);
        public bool ClearFloat(string name) => name != null && exposed.ContainsKey(name) && (exposed[name] = 0f) == 0f;

        // Stand-in helper for scenes: adds (or returns) a child group of that name.
        public AudioMixerGroup AddGroup(string name)
        {
            var g = groups.Find(x => x.name == name);
            if (g == null) groups.Add(g = new AudioMixerGroup(this, name));
            return g;
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath) =>
            groups.FindAll(g => string.IsNullOrEmpty(subPath) || g.name.Contains(subPath)).ToArray();
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; private set; }
        internal AudioMixerGroup(AudioMixer mixer, string n) { audioMixer = mixer; name = n; }
    }
}
