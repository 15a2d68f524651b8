// Stand-in for Unity's UI components and events: graphics (Image, Text) with colour and sprite,
// selectables (Button, Toggle) whose events fire as Unity's do (a Toggle only on a change of
// isOn), the canvas scaler and the grid layout. Nothing is drawn: the host shows the state as text.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract void ClearRuntime();
        internal abstract UnityEventBase Copy();
        public void RemoveAllListeners() => ClearRuntime();
    }

    public class UnityEvent : UnityEventBase
    {
        internal readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> runtime = new List<UnityAction>();

        public void AddListener(UnityAction call) => runtime.Add(call);

        public void Invoke()
        {
            foreach (var call in persistent.ToArray()) call();
            foreach (var call in runtime.ToArray()) call();
        }

        internal override void ClearRuntime() => runtime.Clear();

        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent)System.Activator.CreateInstance(GetType(), true);
            copy.persistent.AddRange(persistent);
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        internal readonly List<UnityAction<T0>> persistent = new List<UnityAction<T0>>();
        readonly List<UnityAction<T0>> runtime = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => runtime.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in persistent.ToArray()) call(arg0);
            foreach (var call in runtime.ToArray()) call(arg0);
        }

        internal override void ClearRuntime() => runtime.Clear();

        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent<T0>)System.Activator.CreateInstance(GetType(), true);
            copy.persistent.AddRange(persistent);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        /// <summary>
        /// Filled has the value 1 here; Unity's Image.Type gives it 3, after Simple, Sliced and
        /// Tiled, which this stub lacks.
        /// </summary>
        public enum Type { Filled = 1 }

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get; set; } = 1f;

        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public struct ColorBlock
    {
        public Color pressedColor { get; set; }
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        protected enum SelectionState { Normal, Pressed }

        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; } = new ColorBlock { pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f) };

        /// <summary>
        /// Does nothing here; Unity's Selectable applies the state's colour tint, sprite swap or
        /// animation to its target graphic.
        /// </summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;
        internal ToggleGroup group;

        /// <summary>
        /// In an active group, a toggle turned on turns the others off, and the last one on stays on
        /// unless the group allows all off.
        /// </summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                if (group != null && group.isActiveAndEnabled && isActiveAndEnabled)
                {
                    var others = new List<Toggle>();
                    foreach (var g in Engine.objects)
                        foreach (var c in g.components)
                            if (c is Toggle t && t != this && t.group == group && t.isActiveAndEnabled) others.Add(t);
                    if (!value && !group.allowSwitchOff && !others.Exists(t => t._isOn)) return;
                    _isOn = value;
                    if (_isOn) foreach (var t in others) t.isOn = false;
                }
                else _isOn = value;
                onValueChanged.Invoke(_isOn);
            }
        }

        /// <summary>
        /// Only sets the field: unlike Unity's, which goes through the same group handling as isOn
        /// without the event, this turns no other toggle of the group off.
        /// </summary>
        internal void SetIsOnWithoutNotify(bool value) => _isOn = value;

        public void GraphicUpdateComplete() { }
    }

    public class ToggleGroup : Behaviour
    {
        public bool allowSwitchOff;
    }

    public class GridLayoutGroup : Behaviour
    {
        public int constraintCount { get; set; } = 2;
    }

    public class CanvasScaler : Behaviour { }
}
