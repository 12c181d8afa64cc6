// The scenes, built in code as the engine would load them from the scene files: the objects each
// scene's scripts look up, with the game's own components on them.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static partial class Scenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene("Splash", BuildSplash);
            EngineHost.RegisterScene("Menu", BuildMenu);
            EngineHost.RegisterScene("Game", BuildGame);
        }

        /// <summary>The first scene: the splash movie, which hands over to the menu.</summary>
        static void BuildSplash()
        {
            var go = new GameObject("VideoPlayer");
            go.AddComponent<AudioSource>();
            go.AddComponent<VideoPlayer>();
        }

        /// <summary>A new object under a parent, with the given components.</summary>
        internal static GameObject Child(Transform parent, string name, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>
        /// Fills each null public or [SerializeField] field of an engine type (GameObject or an engine
        /// component, alone or in an array) with a child object named after the field.
        /// </summary>
        internal static void Fill(Component c)
        {
            for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.FieldType.IsArray && IsEngineType(f.FieldType.GetElementType()))
                    {
                        var array = (Array)f.GetValue(c);
                        if (array == null) continue;
                        for (int i = 0; i < array.Length; i++)
                            if (array.GetValue(i) == null || array.GetValue(i).Equals(null))
                                array.SetValue(Make(c.transform, f.Name + i, f.FieldType.GetElementType()), i);
                    }
                    else if (IsEngineType(f.FieldType))
                    {
                        object v = f.GetValue(c);
                        if (v == null || v.Equals(null)) f.SetValue(c, Make(c.transform, f.Name, f.FieldType));
                    }
                }
            }
        }

        static bool IsEngineType(Type t)
        {
            return (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && t.Assembly == typeof(GameObject).Assembly && !t.IsAbstract;
        }

        static object Make(Transform parent, string name, Type type)
        {
            GameObject go = Child(parent, name);
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
            return go.AddComponent(type);
        }
    }
}
