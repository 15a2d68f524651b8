/*
 * Plays a short localized intro story, then loads the Main scene. Start only starts the intro
 * music; each public EventN step shows one caption and animates it with DOTween, and nothing here
 * calls them, so their order and spacing come from the caller. Every caption is picked from the
 * language held by ImageInfoManager. Event3 also fades in the monsters and pops the speech bubble,
 * Event5 and Event6 drift the caption upward, and Event8 may start cloud sign-in while a splash
 * image fades before the scene switch.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Intro1 : MonoBehaviour
{
    [SerializeField] Text text;
    /// <summary>
    /// Sprites whose alpha Event3 raises to 1, so they can start hidden.
    /// </summary>
    [SerializeField] SpriteRenderer[] monsters;
    [SerializeField] Transform speechBubble;
    [SerializeField] Image splashImage;

    /// <summary>
    /// Only the music starts here; no caption or tween runs until Event1 is called.
    /// </summary>
    private void Start() {
        Singleton<SoundManager>.Instance.PlayBGM("Intro", false);
    }

    public void Event1()
    {
        // The switch has no default, so any language outside these seven leaves the caption text
        // set by the previous step.
        switch (Singleton<ImageInfoManager>.Instance.language) {
            case SystemLanguage.Korean: text.text = "이건 여러분이 한 번쯤 겪었던 신비한 꿈에 대한 이야기에요."; break;
            case SystemLanguage.English: text.text = "This is a story about a dream we all once had."; break;
            case SystemLanguage.Japanese: text.text = "これは誰でも一度は体験したことがある、神秘的な夢のお話です。"; break;
            case SystemLanguage.German: text.text = "Dies ist die Geschichte über einen Traum, den wir alle einmal hatten."; break;
            case SystemLanguage.French: text.text = "Cette histoire est celle d'un rêve que nous avons tous eu une fois."; break;
            case SystemLanguage.Spanish: text.text = "Esta es una historia acerca de un sueño que todos tuvimos alguna vez."; break;
            case SystemLanguage.Russian: text.text = "Это история о мечте, которая некогда была у каждого из нас."; break;
        }
        // The caption fades in over 1 s, holds 2 s, then fades out over 1 s, so it is visible for
        // about 4 s. A later step called before then starts a new fade on the same Text.
        text.DOFade(1f, 1f).OnComplete(()=>
        {
            text.DOFade(0f, 1f).SetDelay(2f);
        });
    }

    public void Event2()
    {
        switch (Singleton<ImageInfoManager>.Instance.language) {
            case SystemLanguage.Korean: text.text = "그날 밤은 비가 내리고 천둥이 치던 날이었죠."; break;
            case SystemLanguage.English: text.text = "The night was filled with rain and thunder."; break;
            case SystemLanguage.Japanese: text.text = "その日の夜は雨が降り、雷が鳴っていました。"; break;
            case SystemLanguage.German: text.text = "Die Nacht war erfüllt von Regen und Donner."; break;
            case SystemLanguage.French: text.text = "La nuit est rythmée par la pluie et le tonnerre."; break;
            case SystemLanguage.Spanish: text.text = "La noche estaba cubierta por la lluvia y los truenos."; break;
            case SystemLanguage.Russian: text.text = "Ночь была наполнена дождем и громом."; break;
        }
        text.DOFade(1f, 1f).OnComplete(()=>
        {
            text.DOFade(0f, 1f).SetDelay(2f);
        });
    }

    public void Event3()
    {
        switch (Singleton<ImageInfoManager>.Instance.language) {
            case SystemLanguage.Korean: text.text = "아직 어렸던 아이에게는 칠흑 같은 밤은 공포와 두려움이었고,"; break;
            case SystemLanguage.English: text.text = "The pitch-black night was full of terror for a young child."; break;
            case SystemLanguage.Japanese: text.text = "まだ幼い子供たちは真っ暗な夜がとても怖いので"; break;
            case SystemLanguage.German: text.text = "Die tiefschwarze Nacht hielt viele Schrecken für ein kleines Mädchen bereit."; break;
            case SystemLanguage.French: text.text = "L'obscurité est pleine de terreur pour une jeune enfant."; break;
            case SystemLanguage.Spanish: text.text = "La noche negra como el carbón estaba llena de terror para una niña pequeña."; break;
            case SystemLanguage.Russian: text.text = "Ночь была темна, хоть выколи глаз! И страшила маленького ребенка."; break;
        }
        text.DOFade(1f, 1f).OnComplete(() =>
        {
            text.DOFade(0f, 1f).SetDelay(2f);
        });
        // Each monster waits 1 s, then fades in over 1 s, finishing together with the caption's
        // fade-in.
        for (int i = 0; i < monsters.Length; i++) {
            monsters[i].DOFade(1f, 1f).SetDelay(1f);
        }
        // The bubble grows to full size in 0.5 s from the 2 s mark, and OutBack briefly overshoots
        // past 1 before settling.
        speechBubble.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetDelay(2f);
    }

    public void Event4()
    {
        switch (Singleton<ImageInfoManager>.Instance.language) {
            case SystemLanguage.Korean: text.text = "아이는 \"악몽을 꿈꾸지 않게 해주세요\"라고 생각하며"; break;
            case SystemLanguage.English: text.text = "\"Please don't let me have any nightmares tonight,\" she prayed."; break;
            case SystemLanguage.Japanese: text.text = "「悪い夢を見ませんように！」とお願いしてから"; break;
            case SystemLanguage.German: text.text = "„Bitte lass mich heute Nacht keine Albträume haben“, betete es."; break;
            case SystemLanguage.French: text.text = "«\u00A0Je ne veux pas faire de cauchemars cette nuit\u00A0», prie-t-elle."; break;
            case SystemLanguage.Spanish: text.text = "\"Por favor, no permitas que tenga pesadillas esta noche\", rogó ella."; break;
            case SystemLanguage.Russian: text.text = "«Прошу тебя, сохрани меня от кошмаров сегодня ночью,» -- молилась маленькая девочка."; break;
        }
        text.DOFade(1f, 1f).OnComplete(() =>
        {
            text.DOFade(0f, 1f).SetDelay(2f);
        });
    }

    public void Event5()
    {
        switch (Singleton<ImageInfoManager>.Instance.language) {
            case SystemLanguage.Korean: text.text = "깊게..."; break;
            case SystemLanguage.English: text.text = "Then she fell asleep..."; break;
            case SystemLanguage.Japanese: text.text = "深く・・・"; break;
            case SystemLanguage.German: text.text = "Dann fiel es in den Schlaf\u00A0…"; break;
            case SystemLanguage.French: text.text = "Puis elle s’endort..."; break;
            case SystemLanguage.Spanish: text.text = "Luego se durmió..."; break;
            case SystemLanguage.Russian: text.text = "И она стала погружаться в сон..."; break;
        }
        text.DOFade(1f, 1f).OnComplete(() =>
        {
            text.DOFade(0f, 1f).SetDelay(2f);
        });
        // The target Y scales with the screen's aspect ratio; the float cast keeps integer
        // division from truncating it. On 1080 by 1920 the ratio is 1.778, so the caption drifts
        // to about 806 over 4 s.
        text.rectTransform.DOAnchorPosY(453.33334f * (Screen.height / (float)Screen.width), 4f).SetEase(Ease.Linear).OnComplete(()=> 
        {
            // The drift ends at 4 s, about when the fade-out ends, so the caption snaps back to y
            // 100 while it is invisible and the next step starts from the same place.
            text.rectTransform.anchoredPosition = new Vector2(0f, 100f);
        });
    }

    public void Event6()
    {
        switch (Singleton<ImageInfoManager>.Instance.language) {
            case SystemLanguage.Korean: text.text = "깊게..."; break;
            case SystemLanguage.English: text.text = "deeper..."; break;
            case SystemLanguage.Japanese: text.text = "深い・・・"; break;
            case SystemLanguage.German: text.text = "tiefer\u00A0…"; break;
            case SystemLanguage.French: text.text = "De plus en plus"; break;
            case SystemLanguage.Spanish: text.text = "muy..."; break;
            case SystemLanguage.Russian: text.text = "все глубже..."; break;
        }
        text.DOFade(1f, 1f).OnComplete(() =>
        {
            text.DOFade(0f, 1f).SetDelay(2f);
        });
        // Same drift and reset as Event5, so each of the two steps starts from y 100.
        text.rectTransform.DOAnchorPosY(453.33334f * (Screen.height / (float)Screen.width), 4f).SetEase(Ease.Linear).OnComplete(() =>
        {
            text.rectTransform.anchoredPosition = new Vector2(0f, 100f);
        });
    }

    public void Event7()
    {
        switch (Singleton<ImageInfoManager>.Instance.language) {
            case SystemLanguage.Korean: text.text = "잠들었어요."; break;
            case SystemLanguage.English: text.text = "and deeper..."; break;
            case SystemLanguage.Japanese: text.text = "眠りにつきました。"; break;
            case SystemLanguage.German: text.text = "und tiefer\u00A0…"; break;
            case SystemLanguage.French: text.text = "profondément..."; break;
            case SystemLanguage.Spanish: text.text = "muy profundo..."; break;
            case SystemLanguage.Russian: text.text = "и глубже..."; break;
        }
        text.DOFade(1f, 1f).OnComplete(() =>
        {
            // Only a 1 s hold here, so this caption is gone about 3 s after the call instead of 4
            // s.
            text.DOFade(0f, 1f).SetDelay(1f);
        });
    }

    public void Event8()
    {
        // Cloud sign-in only runs when auto-login is set, and the cloud load only runs after
        // Initialize reports success.
        if (UserDatabase.userData.bAutoLogin) {
            Singleton<SocialManager>.Instance.Initialize((bool success) =>
            {
                if (success) Singleton<SocialManager>.Instance.LoadFromCloud();
            });
        }
        // The splash chain does not depend on the sign-in callback: 2 s fade-in, 1 s hold and 2 s
        // fade-out, so Main loads about 5 s after this call whatever sign-in does.
        splashImage.DOFade(1f, 2f).OnComplete(()=> {
            splashImage.DOFade(0f, 2f).SetDelay(1f).OnComplete(() =>
            {
                SceneManager.LoadScene("Main");
            });
        });
    }

}
