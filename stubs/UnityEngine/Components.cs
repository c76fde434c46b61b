// Stand-in for the Unity engine (not Unity's code): camera, sprites, sound and animation. Nothing is drawn
// or heard: sprites and clips are blank placeholders, and the states are kept for the start to show.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera, placed by its transform, filling the screen.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(center.x + (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               center.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize,
                               center.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(((position.x - center.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((position.y - center.y) / (2 * orthographicSize) + 0.5f) * Screen.height,
                               position.z - center.z);
        }
    }

    public sealed class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class Animator : Behaviour
    {
        internal readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }
}
