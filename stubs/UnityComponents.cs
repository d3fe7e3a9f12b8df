/*
 * Stand-in for the Unity engine's components (namespaces UnityEngine and UnityEngine.UI): they keep
 * what the scripts set, so that the host can show it, and nothing is drawn or heard. Sounds and
 * particles play for their length; a Rigidbody is moved by Engine's plain physics. The microphone
 * is the default device alone: it records the 16-bit PCM WAV file that MICROPHONE_WAV names, else silence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;

        /// <summary>The first active camera.</summary>
        public static Camera main => Engine.All.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    /// <summary>Remembers the last trigger and the integers that were set.</summary>
    public class Animator : Behaviour
    {
        public string trigger;
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetTrigger(string name) => trigger = name;
        public void SetInteger(string name, int value) => integers[name] = value;
    }

    public class AudioClip : Object
    {
        public float[] data;
        public int channels = 1;
        public int frequency;
        public int samples => data.Length / channels;
        public float length => (float)samples / frequency;
    }

    /// <summary>Plays from Play until Stop, or until its length has passed.</summary>
    public abstract class Playable : Behaviour
    {
        bool playing;
        float start;

        public void Play()
        {
            playing = true;
            start = Time.time;
        }

        public void Stop() => playing = false;
        protected bool Playing(float length) => playing && Time.time - start < length;
    }

    /// <summary>Its length is the clip's divided by the pitch, unless it loops.</summary>
    public class AudioSource : Playable
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        public float volume = 1;
        public bool isPlaying => clip != null && Playing(loop ? float.PositiveInfinity : clip.length / pitch);
    }

    /// <summary>Plays for its duration where the scene gives one.</summary>
    public class ParticleSystem : Playable
    {
        public float startSize = 1;
        public float emissionRate = 10;
        public float duration;
        public bool isPlaying => Playing(duration > 0 ? duration : float.PositiveInfinity);
    }

    /// <summary>Mass 1; a force acts for one physics step of 0.02 s.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal bool grounded;
        public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * 0.02f;
        public void AddRelativeForce(float x, float y, float z) => AddRelativeForce(new Vector3(x, y, z));
        public void AddRelativeForce(Vector3 force) => velocity += transform.rotation * force * 0.02f;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1);
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    /// <summary>Each renderer has its own copy of its material.</summary>
    public struct Material
    {
        public Color color;
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material { color = new Color(1, 1, 1) };
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public static class Microphone
    {
        static AudioClip recording;
        static float start;

        /// <summary>This machine has the default device alone (null or ""): any other name records nothing.</summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (!string.IsNullOrEmpty(deviceName)) return null;
            start = Time.time;
            return recording = new AudioClip { name = deviceName, data = new float[lengthSec * frequency], frequency = frequency };
        }

        /// <summary>The clip holds what was heard in the game time since Start; the rest stays silent.</summary>
        public static void End(string deviceName)
        {
            var wav = Environment.GetEnvironmentVariable("MICROPHONE_WAV");
            if (recording != null && wav != null)
            {
                var b = File.ReadAllBytes(wav);
                int channels = 1;
                for (int pos = 12; pos + 8 <= b.Length; pos += 8 + BitConverter.ToInt32(b, pos + 4))
                {
                    var id = Encoding.ASCII.GetString(b, pos, 4);
                    if (id == "fmt ") channels = BitConverter.ToInt16(b, pos + 10);
                    if (id != "data") continue;
                    int n = Math.Min(Math.Min(recording.data.Length, (int)((Time.time - start) * recording.frequency)),
                        Math.Min(BitConverter.ToInt32(b, pos + 4), b.Length - pos - 8) / 2 / channels);
                    for (int i = 0; i < n; i++) recording.data[i] = BitConverter.ToInt16(b, pos + 8 + i * 2 * channels) / 32768f;
                    break;
                }
            }
            recording = null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Scrollbar : Behaviour
    {
        float v;
        public float value { get => v; set => v = Math.Clamp(value, 0, 1); }
    }

    public class Button : Behaviour { }
}
