using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the scripts that drive a scene's UI canvas. It holds the camera that renders the canvas
/// and the canvas's scaler, whose RectTransform size is the canvas size in canvas units. Both are
/// set in the scene, so they are ready before any subclass's Start runs.
/// </summary>
public class UIManager : MonoBehaviour
{
    [SerializeField] protected Camera uiCamera;
    [SerializeField] protected CanvasScaler uiCanvasScaler;
}
