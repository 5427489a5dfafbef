// Stand-in for Unity's audio mixer, Input System and TMPro, as far as src/ calls them; not Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { public AudioMixer audioMixer; }

    /// <summary>SetFloat takes only the parameters that the mixer exposes.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new();
        public AudioMixer(params string[] exposedParameters) => exposedParameters.ToList().ForEach(p => exposed[p] = 0);
        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext { public bool performed, canceled; }
    }
}

namespace TMPro
{
    /// <summary>So that the namespace exists.</summary>
    class TMP_Text { }
}
