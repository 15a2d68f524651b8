/*
 * Turns a press and release on this object into page turns in the CollectionBook. Releasing to the
 * right of the press goes back a page, releasing to the left goes forward, and an equal x does
 * nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchSlide : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    [SerializeField]
    private CollectionBook _collectionBook;

    /// <summary>
    /// Vector3.one marks that no press is recorded. A stored pointer position has z = 0, so it can
    /// never equal this marker.
    /// </summary>
    private Vector3 touchPos = Vector3.one;
    public void OnPointerDown(PointerEventData eventData) {
        touchPos = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData) {
        if (touchPos != Vector3.one) {
            if (touchPos.x < eventData.position.x) {
                _collectionBook.PrevButtonEvent();
            } else if (touchPos.x > eventData.position.x) {
                _collectionBook.NextButtonEvent();
            }
            // The marker is reset after each release, so a release without a fresh press is
            // ignored.
            touchPos = Vector3.one;
        }
    }
}
