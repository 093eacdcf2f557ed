// Stand-in for the Unity player loop: not part of Unity's API. The host (play/ and the tests)
// calls RunFrame for each frame of 1/60 s; it calls Awake, Start, Update and OnDestroy by name,
// runs the coroutines and carries out the destroys that are due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        internal static List<Routine> routines = new List<Routine>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static int frameCount;

        public static void RunFrame()
        {
            // Unlike Unity, where deltaTime is the measured frame time, every frame here lasts
            // exactly timeScale/60 s.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;

            List<Component> live = new List<Component>();
            foreach (GameObject obj in GameObject.scene.ToArray())
            {
                if (obj.activeInHierarchy)
                {
                    live.AddRange(obj.components);
                }
            }
            // Awake runs in the first frame an object is live, not when the component is added or
            // instantiated as in Unity, and every fresh Awake comes before any fresh Start.
            List<Component> fresh = live.FindAll(component => !component.awoken);
            foreach (Component component in fresh)
            {
                component.awoken = true;
                Call(component, "Awake");
            }
            foreach (Component component in fresh)
            {
                Call(component, "Start");
            }
            foreach (Component component in live)
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Call(component, "Update");
                }
            }

            foreach (Routine routine in routines.ToArray())
            {
                // Coroutines go on stepping while their object is inactive; Unity stops them when
                // the GameObject is deactivated.
                if (routines.Contains(routine) && routine.frame < frameCount && Time.time >= routine.resumeAt)
                {
                    Step(routine);
                }
            }

            foreach (KeyValuePair<Object, float> destroy in destroys.ToArray())
            {
                if (destroy.Value <= Time.time)
                {
                    destroys.Remove(destroy);
                    Remove(destroy.Key);
                }
            }

            Input.Clear();
            frameCount++;
        }

        //Empties the scene, so that a test starts from nothing
        public static void Reset()
        {
            foreach (GameObject obj in GameObject.scene)
            {
                obj.destroyed = true;
            }
            GameObject.scene.Clear();
            routines.Clear();
            destroys.Clear();
        }

        internal static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (routine.body.MoveNext())
            {
                WaitForSeconds wait = routine.body.Current as WaitForSeconds;
                routine.frame = frameCount;
                routine.resumeAt = Time.time + (wait != null ? wait.seconds : 0f);
                routines.Add(routine);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        private static void Call(Component component, string name)
        {
            MethodInfo method = FindMethod(component.GetType(), name);
            if (method != null)
            {
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        private static void Remove(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            obj.destroyed = true;
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Remove(child.gameObject);
                }
                GameObject.scene.Remove(gameObject);
                foreach (Component component in gameObject.components)
                {
                    Removed(component);
                }
            }
            else
            {
                Component component = (Component)obj;
                component.gameObject.components.Remove(component);
                Removed(component);
            }
        }

        private static void Removed(Component component)
        {
            component.destroyed = true;
            routines.RemoveAll(routine => routine.owner == component);
            if (component.awoken)
            {
                Call(component, "OnDestroy");
            }
        }
    }
}
