// Stand-in for the Unity engine: time, input, scenes, resources, logging and the plain components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum KeyCode { Escape, L, P, R }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public int GetInteger(string name) => integers.TryGetValue(name, out var value) ? value : 0;
        public void SetInteger(string name, int value) => integers[name] = value;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // A frame is a fixed 0.02 s of real time.
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => 0.02f * timeScale;
    }

    // Answers from what the host holds in this frame and held in the one before.
    public static class Input
    {
        static float Axis(HashSet<string> inputs, string axis) =>
            inputs.Contains(axis + "=1") ? 1f : inputs.Contains(axis + "=-1") ? -1f : 0f;
        static bool Held(HashSet<string> inputs, string name) => inputs.Contains(name) || Axis(inputs, name) != 0f;

        public static float GetAxis(string axisName) => Axis(Engine.held, axisName);
        public static bool GetButton(string buttonName) => Held(Engine.held, buttonName);
        public static bool GetButtonDown(string buttonName) => Held(Engine.held, buttonName) && !Held(Engine.before, buttonName);
        public static bool GetButtonUp(string buttonName) => !Held(Engine.held, buttonName) && Held(Engine.before, buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Environment.CurrentDirectory;
        public static void Quit() => Engine.QuitAsked = true;
        public static void LoadLevel(int index) => Engine.Load(index);
        public static AsyncOperation LoadLevelAsync(string levelName) => Engine.LoadAsync(levelName);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            Engine.prefabs.TryGetValue(path, out var prefab) ? prefab as T ?? (T)(Object)prefab.components.Find(c => c is T) : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadAsync(sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
