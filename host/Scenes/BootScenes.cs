// The boot scenes: Intro1 (the first scene, the story intro) and Intro2 (splash only). The first
// holds the persistent managers with their data; starting anywhere else places them first.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static class BootScenes
    {
        /// <summary>Every sound key the scripts ask for.</summary>
        public static readonly List<string> SoundKeys = new List<string>
        {
            "Main", "Intro", "Button", "PixelSelect", "HowToPopup", "Clear", "Fail", "GetIllust", "Whip", "Run", "Foot", "Gear", "Lever"
        };

        public static void PlaceManagers()
        {
            if (Object.FindObjectOfType<GameManager>() != null) return;

            Kit.Add<GameManager>(Kit.Obj("GameManager"));
            Kit.Add<ImageInfoManager>(Kit.Obj("ImageInfoManager"));

            var clips = new List<AudioClip>();
            foreach (var key in SoundKeys) clips.Add(new AudioClip { name = key });
            Kit.Add<SoundManager>(Kit.Obj("SoundManager"), ("clips", clips));
            Kit.Add<SocialManager>(Kit.Obj("SocialManager"));

            var admob = Kit.Obj("AdmobManager");
            admob.AddComponent<Canvas>();
            var backdrop = Kit.Image("BannerBackground", admob.transform, active: false);
            Kit.Add<AdmobManager>(admob,
                ("and_BannerAdCode", "ad-unit-banner"),
                ("and_InterstitialAdCode", "ad-unit-interstitial"),
                ("and_RewardvideoAdCode", "ad-unit-reward"),
                ("backgroundImage", backdrop));

            Kit.Add<PurchasingManager>(Kit.Obj("PurchasingManager"), ("kProductCodeGooglePlayConsumable", Kit.List("remove_ads")));
        }

        /// <summary>Its default clip sends Event1 to Event8, 4 s apart.</summary>
        public static void Intro1()
        {
            PlaceManagers();
            Kit.MainCamera();
            var canvas = Kit.Canvas();
            var text = Kit.Text("Text", canvas.transform, alpha: 0f);
            ((RectTransform)text.transform).anchoredPosition = new Vector2(0f, 100f);
            var monsters = new List<SpriteRenderer>();
            for (int i = 0; i < 3; i++) monsters.Add(Kit.Renderer("Monster" + i, null, Kit.Sprite("monster"), 0f));
            var bubble = Kit.Obj("SpeechBubble");
            bubble.transform.localScale = Vector3.zero;
            var splash = Kit.Image("Splash", canvas.transform, Kit.Sprite("splash"), 0f);

            var intro = Kit.Obj("Intro");
            var animator = intro.AddComponent<Animator>();
            var events = new List<(float, string, object)>();
            for (int i = 0; i < 8; i++) events.Add((1f + 4f * i, "Event" + (i + 1), null));
            animator.AddClip("Intro", events.ToArray());
            animator.defaultClip = "Intro";
            Kit.Add<Intro1>(intro, ("text", text), ("monsters", monsters), ("speechBubble", bubble.transform), ("splashImage", splash));
        }

        public static void Intro2()
        {
            PlaceManagers();
            Kit.MainCamera();
            var canvas = Kit.Canvas();
            var splash = Kit.Image("Splash", canvas.transform, Kit.Sprite("splash"), 0f);
            Kit.Add<Intro2>(Kit.Obj("Intro"), ("splashImage", splash));
        }
    }
}
