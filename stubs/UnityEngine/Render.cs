// Stands in for the engine's render, camera, collider and audio components: they keep the values the
// scripts set and draw or play nothing.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [NonSerialized] bool ownMaterial;
        MaterialPropertyBlock properties;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        public Material material
        {
            get
            {
                if (!ownMaterial) material = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { this.properties = properties; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshFilter : Component
    {
        [NonSerialized] bool ownMesh;
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get
            {
                if (!ownMesh) mesh = sharedMesh == null ? new Mesh() : Instantiate(sharedMesh);
                return sharedMesh;
            }
            set { sharedMesh = value; ownMesh = true; }
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class Camera : Behaviour
    {
        static Camera last;
        public static Camera main
        {
            get
            {
                if (!(last != null && last.enabled && last.gameObject.activeInHierarchy && last.CompareTag("MainCamera")))
                    last = FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
                return last;
            }
        }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    /// <summary>
    /// This stub derives from Component, so it has no enabled flag, unlike the engine's
    /// AudioSource, which is a Behaviour.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float spatialBlend { get; set; }
        /// <summary>
        /// Play, Stop and PlayOneShot have empty bodies in this stub, so nothing sounds and no
        /// playing state changes, while the engine starts, stops or plays the clip.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }
}
