// Stand-in for Unity's audio mixer, Input System and TMPro, as far as src/ calls them; not Unity.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { public AudioMixer audioMixer; }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new();
        public void SetFloat(string name, float value) => floats[name] = value;
        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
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
