using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ConfirmPopup : Popup
{
    [SerializeField] private Text _descText = default;
    [SerializeField] private Button _confirmButton = default;

    public string DescString { set { _descText.text = value; } }
    /// <summary>
    /// Removes existing listeners first, so assigning twice leaves only the latest action wired to
    /// the button.
    /// </summary>
    public UnityAction ConfirmButtonEvent { set { _confirmButton.onClick.RemoveAllListeners(); _confirmButton.onClick.AddListener(value); } }
    public void CloseButton() { Singleton<SoundManager>.Instance.PlaySFX("Button", false); Close(); }
}
