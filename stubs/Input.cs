// Stand-in for the Unity engine's input and event system: the host sets the pointer, touches and
// keys before a frame; Down and Up states hold for exactly that frame. The event system knows
// whether the pointer is on a UI object and which object is selected, and the pointer handler
// interfaces get their calls from the host's pointer commands.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27, Mouse0 = 323 }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool mouseHeld, mouseDown, mouseUp;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition => pointer;
        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();

        public static bool GetKey(KeyCode key) => key == KeyCode.Mouse0 && mouseHeld;
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 ? mouseDown : keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => key == KeyCode.Mouse0 && mouseUp;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        /// <summary>Ends the one-frame states; touches move from Began/Moved to Stationary and Ended ones go.</summary>
        internal static void NextFrame()
        {
            mouseDown = mouseUp = false;
            keysDown.Clear();
            var next = new List<Touch>();
            foreach (var t in touchList)
                if (t.phase != TouchPhase.Ended)
                    next.Add(new Touch { position = t.position, phase = TouchPhase.Stationary, fingerId = t.fingerId });
            touchList = next.ToArray();
        }

        internal static void Clear()
        {
            pointer = Vector3.zero;
            mouseHeld = mouseDown = mouseUp = false;
            keysDown.Clear();
            touchList = new Touch[0];
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class PointerEventData
    {
        public GameObject pointerPress { get; set; }
        public Vector2 position { get; set; }
    }

    public class EventSystem : Behaviour
    {
        static EventSystem _current;
        internal bool pointerOverUI;
        GameObject selected;

        public static EventSystem current => _current ??= new EventSystem();
        public GameObject currentSelectedGameObject => selected;
        public int pixelDragThreshold { get; set; } = 10;

        public bool IsPointerOverGameObject() => pointerOverUI;
        public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;

        internal static void Clear() => _current = null;
    }
}
