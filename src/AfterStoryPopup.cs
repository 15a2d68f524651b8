/*
 * Shows a description set through DescString and, from its close button, plays the button sound
 * before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfterStoryPopup : Popup
{
    [SerializeField]
    private Text _descText;

    public string DescString { set { _descText.text = value; } }

    public void CloseButton()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);
        Close();
    }
}
