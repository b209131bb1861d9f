// Stands in for the Unity engine: input, device, screen and time, all set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space,
        Escape,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public enum DeviceType
    {
        Handheld,
        Desktop,
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// One pointer, the first mouse button or, on a phone, the first finger. The host sets where it
    /// is, whether it is held and which keys go down, before each frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool pointerHeld;
        public static readonly List<KeyCode> keysDown = new List<KeyCode>();
        private static bool heldBefore;
        private static Vector3 positionBefore;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetMouseButton(int button) => button == 0 && pointerHeld;

        public static bool GetMouseButtonDown(int button) => button == 0 && pointerHeld && !heldBefore;

        public static bool GetMouseButtonUp(int button) => button == 0 && !pointerHeld && heldBefore;

        public static int touchCount => SystemInfo.deviceType != DeviceType.Desktop && (pointerHeld || heldBefore) ? 1 : 0;

        public static Touch GetTouch(int index) => new Touch
        {
            position = mousePosition,
            phase = !heldBefore ? TouchPhase.Began : !pointerHeld ? TouchPhase.Ended
                : Vector2.Distance(mousePosition, positionBefore) > 0f ? TouchPhase.Moved : TouchPhase.Stationary,
        };

        internal static void EndFrame()
        {
            heldBefore = pointerHeld;
            positionBefore = mousePosition;
            keysDown.Clear();
        }
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType = DeviceType.Desktop;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
        public static int sleepTimeout = -2;
    }

    /// <summary>
    /// Fixed frames of 1/60 s.
    /// </summary>
    public static class Time
    {
        public static float time;
        public static float deltaTime => 1f / 60f;
    }
}
