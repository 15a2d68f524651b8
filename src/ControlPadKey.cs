/*
 * Turns a 2D collider into a hold-style on-screen key that is polled each frame in Update. While
 * active, it raycasts the main-camera world point of each touch, or of the mouse when there are no
 * touches. A hit on its own collider fires onPointerDown on the first frame and onPressed on every
 * held frame, and shows Image at full alpha. Any frame without such a hit fires onReleased and
 * fades Image out, so onReleased repeats on each idle frame rather than firing once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

[RequireComponent(typeof(Collider2D))]
public class ControlPadKey : MonoBehaviour
{
    public Graphic Image;

    public UnityEvent onPointerDown;
    public UnityEvent onPressed;
    public UnityEvent onReleased;

    private Collider2D _collider2D;

    private bool isActivate = true;
    public bool IsActivate
    {
        get { return isActivate; }
        set
        {
            isActivate = value;

            // Disabling forces Image to full alpha, and since Update then skips the release fade,
            // it stays visible.
            if (!isActivate)
            {
                Image.DOFade(1, 0.1f);
            }
        }
    }

    private Vector2 touchPos;
    private RaycastHit2D raycastHit2D;

    private Camera _uiCamera;
    private Camera uiCamera
    {
        get
        {
            if (_uiCamera != null)
            {
                return _uiCamera;
            }

            // The camera is found by tag on first access and cached in _uiCamera.
            return _uiCamera = GameObject.FindGameObjectWithTag("uiCamera").GetComponent<Camera>();
        }
    }

    private void Start()
    {
        _collider2D = GetComponent<Collider2D>();
    }

    private void Update()
    {
        if (IsActivate)
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    // Touches over an EventSystem UI object are skipped, so UI taps do not press
                    // the key.
                    if (!EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId))
                    {
                        if (Input.touches[i].phase == TouchPhase.Began)
                        {
                            touchPos = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
                            // A zero-direction raycast returns the collider under that point; the
                            // first touch that hits this key returns early, so later touches are
                            // not examined that frame.
                            raycastHit2D = Physics2D.Raycast(touchPos, Vector2.zero);

                            if (raycastHit2D.collider == _collider2D)
                            {
                                onPointerDown.Invoke();
                                onPressed.Invoke();
                                Image.DOFade(1, 0.1f);
                                return;
                            }
                        }
                        else if (Input.touches[i].phase == TouchPhase.Stationary || Input.touches[i].phase == TouchPhase.Moved)
                        {
                            touchPos = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
                            raycastHit2D = Physics2D.Raycast(touchPos, Vector2.zero);

                            if (raycastHit2D.collider == _collider2D)
                            {
                                onPressed.Invoke();
                                Image.DOFade(1, 0.1f);
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                // The mouse path runs only when there are no touches. GetMouseButtonDown is true
                // only on the press frame and fires onPointerDown; holding the button takes the
                // GetMouseButton branch.
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        raycastHit2D = Physics2D.Raycast(touchPos, Vector2.zero);

                        if (raycastHit2D.collider == _collider2D)
                        {
                            onPointerDown.Invoke();
                            onPressed.Invoke();
                            Image.DOFade(1, 0.1f);
                            return;
                        }
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        raycastHit2D = Physics2D.Raycast(touchPos, Vector2.zero);

                        if (raycastHit2D.collider == _collider2D)
                        {
                            onPressed.Invoke();
                            Image.DOFade(1, 0.1f);
                            return;
                        }
                    }
                }
            }

            // This is reached when no touch or click hit this collider during the frame.
            onReleased.Invoke();
            Image.DOFade(0, 0.1f);
        }
    }
}
