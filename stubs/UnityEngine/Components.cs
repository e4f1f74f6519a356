// Stand-in for Unity's built-in components: Collider, BoxCollider, SphereCollider, Rigidbody, Renderer, Camera, Light, AudioSource, Animator, ParticleSystem (they hold their state; nothing is simulated or drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public sealed class BoxCollider : Collider
    {
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    /// <summary>The argument of OnCollisionEnter (physics is not simulated, so never sent).</summary>
    public sealed class Collision
    {
    }

    public sealed class Rigidbody : Component
    {
    }

    public class Renderer : Component
    {
        private Material _material;

        public bool enabled { get; set; } = true;

        /// <summary>This renderer's own material.</summary>
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = new Material { name = name + " (Instance)" };
                }
                return _material;
            }
        }
    }

    /// <summary>A pinhole camera (60 degrees vertical field of view) looking along its forward axis, on a Screen.width x Screen.height screen.</summary>
    public sealed class Camera : Behaviour
    {
        private const float FieldOfView = 60f;

        private static float Focal
        {
            get { return Screen.height * 0.5f / (float)System.Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (System.Math.Abs(p.z) < 1e-6f)
            {
                return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            }
            return new Vector3(Screen.width * 0.5f + p.x / p.z * Focal, Screen.height * 0.5f + p.y / p.z * Focal, p.z);
        }

        /// <summary>The point at distance position.z in front of the camera, seen at screen point (x, y).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = new Vector3((position.x - Screen.width * 0.5f) / Focal * position.z, (position.y - Screen.height * 0.5f) / Focal * position.z, position.z);
            return transform.position + transform.rotation * p;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 direction = new Vector3((position.x - Screen.width * 0.5f) / Focal, (position.y - Screen.height * 0.5f) / Focal, 1f);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public enum LightShadows
    {
        None,
        Hard,
        Soft
    }

    public sealed class Light : Behaviour
    {
        public LightShadows shadows { get; set; }
    }

    /// <summary>Plays nothing; holds what is set and whether it was played or stopped.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }
    }

    /// <summary>Animates nothing; holds its parameters, speed and layer weights.</summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();

        public float speed { get; set; } = 1f;

        public bool GetBool(string name)
        {
            bool value;
            return _bools.TryGetValue(name, out value) && value;
        }

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            _layerWeights[layerIndex] = weight;
        }
    }

    /// <summary>Emits nothing, so it is never alive.</summary>
    public sealed class ParticleSystem : Component
    {
        public bool IsAlive(bool withChildren)
        {
            return false;
        }
    }
}
