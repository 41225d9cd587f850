// Stands in for Unity's engine services (UnityEngine.Debug, Application, Screen, QualitySettings, Time, Input,
// KeyCode, LayerMask, the inspector attributes): Debug writes to standard output; Time is advanced by the host
// with Time.Step (which advances DOTween's tweens); Input answers what the host sets; the rest holds plain values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message, Object context) => context is null ? $"{message}" : $"{message} [{context.name}]";
        public static void Log(object message) => Console.WriteLine(Text(message, null));
        public static void Log(object message, Object context) => Console.WriteLine(Text(message, context));
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message, null));
        public static void LogWarning(object message, Object context) => Console.WriteLine("Warning: " + Text(message, context));
        public static void LogError(object message) => Console.WriteLine("Error: " + Text(message, null));
        public static void LogError(object message, Object context) => Console.WriteLine("Error: " + Text(message, context));
        public static void LogErrorFormat(string format, params object[] args) => Console.WriteLine("Error: " + format, args);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        /// <summary>
        /// These draw nothing; in Unity they draw lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, LinuxEditor = 16, Switch = 32 }

    public static class Application
    {
        /// <summary>
        /// Settable here and true by default; Unity's Application.isPlaying is read-only.
        /// </summary>
        public static bool isPlaying = true;
        public static bool isEditor;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen;
        public static Resolution currentResolution = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        /// <summary>
        /// The new size shows at once here; Unity applies a resolution change only when the current
        /// frame ends, so its Screen.width still reads the old value until then.
        /// </summary>
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount, masterTextureLimit;
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime;
        public static float timeScale = 1, fixedDeltaTime = 0.02f;
        public static int frameCount;
        /// <summary>Host: starts a frame that lasted <paramref name="unscaledDelta"/> seconds of real time.</summary>
        public static void Step(float unscaledDelta)
        {
            unscaledDeltaTime = unscaledDelta;
            // Unity caps deltaTime at Time.maximumDeltaTime; nothing caps it here, so a 2-second
            // host frame passes 2 × timeScale to time and to DOTween's tweens.
            deltaTime = unscaledDelta * timeScale;
            unscaledTime += unscaledDelta;
            time += deltaTime;
            frameCount++;
            DG.Tweening.Tween.Update(deltaTime);
        }
    }

    public enum KeyCode { None = 0, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12 }

    /// <summary>Legacy input: axes and keys as the host sets them in <see cref="Axes"/> and <see cref="KeysDown"/>.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        /// <summary>
        /// An axis name missing from Axes reads 0 here, where Unity throws an ArgumentException for
        /// an axis not set up; Unity also smooths keyboard axes in GetAxis, while here GetAxis and
        /// GetAxisRaw both return the set value as is.
        /// </summary>
        public static float GetAxis(string name) => Axes.TryGetValue(name, out var v) ? v : 0;
        public static float GetAxisRaw(string name) => GetAxis(name);
        /// <summary>
        /// True for as long as the host keeps the key in KeysDown, over any number of frames;
        /// Unity's GetKeyDown is true only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : PropertyAttribute { }
    public class ExecuteInEditMode : Attribute { }
    public class DisallowMultipleComponent : Attribute { }
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName, fileName;
        public int order;
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type type) { m_Type0 = type; }
        public RequireComponent(Type type, Type type2) { m_Type0 = type; m_Type1 = type2; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

// The project imports these three namespaces and uses nothing from them; each needs a type to exist.
namespace UnityEngine.Assertions { public static class Assert { } }
namespace UnityEngine.Rendering { public enum ShadowCastingMode { Off, On } }
namespace UnityEngine.PlayerLoop { public struct Update { } }
