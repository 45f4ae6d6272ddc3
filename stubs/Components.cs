// Stand-in for the engine's components and assets the scripts use: Camera, RenderTexture, Texture2D, Mesh,
// MeshFilter, Collider, BoxCollider, Physics, Rigidbody, FixedJoint, Collision, Renderer, Material,
// ParticleSystem, Animator, AudioSource and AudioClip. No renderer, physics engine or sound card stands
// behind them: the host's part sends the trigger and collision messages, and reads the sounds played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Component
    {
        public RenderTexture targetTexture;
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public readonly int width, height;
        // No renderer fills them, so they stay black.
        internal readonly byte[] pixels;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (int row = 0; row < (int)source.height; row++)
                Array.Copy(from.pixels, (((int)source.y + row) * from.width + (int)source.x) * 3,
                    pixels, ((destY + row) * width + destX) * 3, (int)source.width * 3);
        }

        // Uploads the pixels to the graphics card, which the stand-in has not; they stand in memory already.
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
            return stream.ToArray();
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector3[] normals;
        public Vector2[] uv;

        public void Clear() => (vertices, triangles, normals, uv) = (new Vector3[0], new int[0], new Vector3[0], new Vector2[0]);
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        public override Bounds bounds => new Bounds(transform.position, size);
    }

    public static class Physics
    {
        // A collider whose bounds hold the origin is not hit, and a zero direction hits nothing.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            direction.normalized.magnitude > 0 && Object.FindObjectsOfType<Collider>()
                .Any(c => !c.bounds.Contains(origin) && Entry(c.bounds, origin, direction.normalized) <= maxDistance);

        public static Collider[] OverlapSphere(Vector3 center, float radius) =>
            Object.FindObjectsOfType<Collider>().Where(c => (c.bounds.ClosestPoint(center) - center).magnitude <= radius).ToArray();

        // Distance along the ray to where it enters the box, or infinity when it misses.
        static float Entry(Bounds b, Vector3 o, Vector3 d)
        {
            float near = 0, far = float.PositiveInfinity;
            foreach (var (min, max, p, v) in new[] { (b.min.x, b.max.x, o.x, d.x), (b.min.y, b.max.y, o.y, d.y), (b.min.z, b.max.z, o.z, d.z) })
            {
                float t1 = (min - p) / v, t2 = (max - p) / v;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : float.PositiveInfinity;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float maxAngularVelocity = 7;
    }

    [RequireComponent(typeof(Rigidbody))]
    public class FixedJoint : Component
    {
        Rigidbody body;
        Vector3 offset;
        Quaternion turn;

        // The offset to the connected body is taken when it is set.
        public Rigidbody connectedBody
        {
            get => body;
            set
            {
                body = value;
                var inverse = value.transform.rotation.inverse;
                offset = inverse * (transform.position - value.transform.position);
                turn = inverse * transform.rotation;
            }
        }

        internal void Follow()
        {
            if (body == null)
                return;
            transform.position = body.transform.position + body.transform.rotation * offset;
            transform.rotation = body.transform.rotation * turn;
        }
    }

    public class Collision { }

    public class Renderer : Component
    {
        public Material material;
        public Material[] materials => new[] { material };
    }

    public class Material : Object { }

    public class ParticleSystem : Component { }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>The clips played, in order, where a sound card would sound them.</summary>
        public List<AudioClip> played { get; } = new List<AudioClip>();

        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    public class AudioClip : Object { }
}
