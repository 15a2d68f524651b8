/*
 * Makes a set of extra graphics follow a Selectable's pressed state. They take its pressedColor
 * while the pointer is held on an interactable control, and return to the colours recorded at
 * Start when it is released or leaves. Re-entering with the left mouse button still down restores
 * the pressed tint only if this object is the EventSystem's current selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Selectable))]
public class UpdateImageColorOnPressed : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler, IPointerEnterHandler
{
    [SerializeField] private Graphic[] targetGraphics;
    private Color[] normalColors;
    private Selectable _selectable;

    /// <summary>
    /// Cached lazily; RequireComponent guarantees that GetComponent finds a Selectable.
    /// </summary>
    private Selectable selectable
    {
        get
        {
            if (_selectable != null)
            {
                return _selectable;
            }
            _selectable = this.GetComponent<Selectable>();
            return _selectable;
        }
    }

    private void Start()
    {
        // normalColors is indexed alongside targetGraphics, so that array must not change length
        // after Start.
        normalColors = new Color[targetGraphics.Length];
        for (int i = 0; i < targetGraphics.Length; i++)
        {
            normalColors[i] = targetGraphics[i].color;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (selectable.interactable)
        {
            for (int i = 0; i < targetGraphics.Length; i++)
            {
                targetGraphics[i].color = selectable.colors.pressedColor;
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Unlike the other handlers, this restores colours even when the control is not
        // interactable, undoing a tint left from before interactable was turned off.
        for (int i = 0; i < targetGraphics.Length; i++)
        {
            targetGraphics[i].color = normalColors[i];
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (selectable.interactable)
        {
            for (int i = 0; i < targetGraphics.Length; i++)
            {
                targetGraphics[i].color = normalColors[i];
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(selectable.interactable)
        {
            if (Input.GetKey(KeyCode.Mouse0))
            {
                if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == gameObject)
                {
                    for (int i = 0; i < targetGraphics.Length; i++)
                    {
                        targetGraphics[i].color = selectable.colors.pressedColor;
                    }
                }
            }
        }
    }
}
