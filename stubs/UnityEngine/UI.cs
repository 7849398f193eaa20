// Stand-in for UnityEngine.UI, UnityEngine.Audio and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates the UI widgets, audio mixer and scene loading that the game touches, using plain
    /// fields and loads queued on the engine's frames.
    /// </summary>
    public class Text : Behaviour
    {
        public string text = "";
        public void GraphicUpdateComplete() { }
    }

    public class Slider : Behaviour
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        float current;
        // The value is kept inside the slider's range.
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Any name is stored and true is returned, whereas Unity's mixer returns false for a
        /// parameter that is not exposed.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class SceneManager
    {
        static AsyncOperation loading;
        internal static void reset() { loading = null; }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }

        // The scene changes at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) { Engine.requestScene(sceneBuildIndex); }

        // Progress rises by 0.3 a frame to 0.9, then the scene changes at the end of that frame.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            loading = op;
            Action tick = null;
            tick = () =>
            {
                if (op != loading) return;
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress < 0.9f - 1e-4f) { Engine.later(1, tick); return; }
                Engine.requestScene(sceneBuildIndex);
                Engine.later(1, () => op.isDone = true);
            };
            Engine.later(1, tick);
            return op;
        }
    }
}
