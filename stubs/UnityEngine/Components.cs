// Stand-in for the Unity engine: renderers, particles, animator (records its parameters), camera with simple screen/world conversion.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material = new Material();

        /// <summary>
        /// Box centred on the position with the lossy scale as its size; Unity's bounds come from
        /// the drawn mesh or sprite.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 5f;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour
    {
        /// <summary>Every parameter set, by name.</summary>
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();


        public void SetBool(string name, bool value) { Parameters[name] = value; }
        public void SetFloat(string name, float value) { Parameters[name] = value; }
        public void SetInteger(string name, int value) { Parameters[name] = value; }
        public void SetTrigger(string name) { Parameters[name] = true; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go ? go.GetComponent<Camera>() : null;
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        /// <summary>
        /// Orthographic only and ignores rotation, whatever orthographic says; Unity also handles
        /// perspective cameras.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = (p - transform.position) / UnitsPerPixel;
            return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, p.z - transform.position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
    }
}
