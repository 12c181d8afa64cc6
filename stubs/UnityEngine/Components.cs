// Plain stand-in for the Unity engine API: the built-in components, inert here (Camera,
// renderers, Animator, AudioSource, Canvas, CanvasGroup) with their values stored; ray casts hit box colliders.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // The first active, enabled camera (one tagged MainCamera first).
        public static Camera main
        {
            // Unlike Unity, which gives null when no enabled camera is tagged MainCamera, this
            // stub falls back to the first enabled camera it finds.
            get
            {
                Camera first = null;
                foreach (Object o in Engine.FindAll(typeof(Camera)))
                {
                    var c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Only the camera's position is added or subtracted; rotation, projection and
        /// orthographicSize are ignored, unlike Unity.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position + transform.position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position - transform.position; }
        /// <summary>
        /// The ray always points along world +z from the shifted point, whatever way the camera
        /// faces.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), Vector3.forward); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    // Ray casts hit the box colliders of active objects: the nearest box whose x,y extent holds the ray.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            foreach (Object o in Engine.FindAll(typeof(BoxCollider)))
            {
                var box = (BoxCollider)o;
                Vector3 c = box.transform.position + box.center, half = box.size / 2f;
                // Only enabled box colliders are tested, and the ray's direction is ignored: a box
                // is hit when the origin's x and y fall inside it, unlike Unity.
                if (!box.enabled || Mathf.Abs(ray.origin.x - c.x) > half.x || Mathf.Abs(ray.origin.y - c.y) > half.y) continue;
                float distance = Mathf.Max(0f, c.z - half.z - ray.origin.z);
                if (distance > maxDistance || (hitInfo.collider != null && distance >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { collider = box, distance = distance, point = ray.GetPoint(distance) };
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Component { public bool enabled { get; set; } = true; }
    public class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; public Vector2 offset { get; set; } }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public int positionCount { get { return points.Length; } set { System.Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>
        /// These methods have empty bodies, so no state ever changes, unlike Unity.
        /// </summary>
        public void Play(string stateName) { }
        public void Play(string stateName, int layer) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { }
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
    }

    // Nothing is heard: a clip never plays, so isPlaying stays false.
    public sealed class AudioSource : Behaviour
    {
        float _volume = 1f;
        public AudioClip clip { get; set; }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return false; } }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
