/*
 * A button that acts pressed while the pointer is over it. Entering sets it as pointerPress, so
 * OnPointerUp reaches it even for a press that began elsewhere. Release calls Ingame.PenCancel and
 * hides the button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// Pen 취소 버튼
/// </summary>
public class PenCancel : Selectable
{
    [SerializeField]
    private Ingame ingame;

    public override void OnPointerEnter(PointerEventData eventData)
    {
        DoStateTransition(SelectionState.Pressed, false);
        EventSystem.current.SetSelectedGameObject(gameObject);
        eventData.pointerPress = gameObject;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        DoStateTransition(SelectionState.Normal, false);
        EventSystem.current.SetSelectedGameObject(null);
        eventData.pointerPress = null;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        ingame.PenCancel();
        gameObject.SetActive(false);
    }
}
