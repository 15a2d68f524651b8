/*
 * Shows one map's board from the saved map entry selected by _imageKey. Start draws either the
 * cleared look or a progress count, then wires the fold toggle and the board button. The toggle
 * opens or closes the board's Popup with a rotation, and the board button stores the key in
 * GameManager before opening the big map popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StageButton : MonoBehaviour
{
    [SerializeField]
    private int _imageKey;

    [SerializeField]
    private Image _stateImage;
    [SerializeField]
    private Sprite _clearSprite;
    [SerializeField]
    private Text _progressText;

    [SerializeField]
    private GameObject _clearImage1;
    [SerializeField]
    private GameObject _clearImage2;

    [SerializeField]
    private Toggle _foldToggle;
    [SerializeField]
    private GameObject _boardImage;

    [SerializeField]
    private GameObject _bigMapPopup;

    private void Start()
    {
        // A cleared map swaps in the clear sprite at native size, hides the progress text and
        // shows both clear images.
        if (UserDatabase.userData.mapData[_imageKey].bClear)
        {
            _stateImage.sprite = _clearSprite;
            _stateImage.SetNativeSize();
            _progressText.gameObject.SetActive(false);
            _clearImage1.SetActive(true);
            _clearImage2.SetActive(true);
        }
        else
        {
            int count = 0;

            // This counts the true entries of completeDivision; 3 of 5 true gives "3/5" on the
            // generic path.
            for (int i = 0; i < UserDatabase.userData.mapData[_imageKey].completeDivision.Count; i++)
            {
                if (UserDatabase.userData.mapData[_imageKey].completeDivision[i])
                {
                    count++;
                }
            }

            if (_imageKey == 10001)
            {
                if (UserDatabase.userData.mapData[_imageKey].bClear)
                {
                    _progressText.text = string.Format("{0} / 25", count);
                }
                else
                {
                    // Key 10001 shows the count minus 22 over 3, so 24 completed divisions read "2
                    // / 3".
                    _progressText.text = string.Format("{0} / 3", count - 22);
                }
            }
            else
            {
                _progressText.text = string.Format("{0}/{1}", count, UserDatabase.userData.mapData[_imageKey].completeDivision.Count);
            }
        }

        // Listeners are added here once; calling SetUIEvents again would register them twice.
        SetUIEvents();
    }

    private void SetUIEvents()
    {
        _foldToggle.onValueChanged.AddListener(FoldToggle);
        _boardImage.GetComponent<Button>().onClick.AddListener(PopupStage);
    }

    public void FoldToggle(bool value)
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        if (value)
        {
            // Opening rotates the toggle back to zero, activates the board and opens its Popup.
            // Closing tilts the toggle 45° about z and closes the Popup without deactivating the
            // board here.
            _foldToggle.transform.DORotateQuaternion(Quaternion.identity, 0.5f);
            _boardImage.SetActive(true);
            _boardImage.GetComponent<Popup>().Open();
        }
        else
        {
            _foldToggle.transform.DORotateQuaternion(Quaternion.AngleAxis(45, Vector3.forward), 0.5f);
            _boardImage.GetComponent<Popup>().Close();
        }
    }

    private void PopupStage()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        // The key is stored before the big map popup is activated and opened.
        GameManager.Instance.ImageKey = _imageKey;

        _bigMapPopup.SetActive(true);
        _bigMapPopup.GetComponent<BigMapPopup>().Open();
    }
}
