// The Main scene: the hub. Main (sign-in choice, award shelf), MainUI (the main toggle and its
// three panels) and the panels' scripts, as the scene file would hold them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    static class MainScene
    {
        /// <summary>Award tiers per difficulty on the shelf, in the order of NormalAwardList.</summary>
        static readonly int[] TierCounts = { 10, 6, 3 };

        /// <summary>A panel with its Popup: a backdrop image and one board, closed (scale 0) until opened.</summary>
        public static GameObject Panel(string name, Object parent, bool active = false)
        {
            var panel = Kit.Obj(name, parent, active);
            var backdrop = Kit.Image("Background", panel.transform, alpha: 0f);
            var board = Kit.Obj("Board", panel);
            board.transform.localScale = Vector3.zero;
            Kit.Add<Popup>(panel, ("backgroundImage", backdrop), ("_boards", new[] { board.transform }));
            return panel;
        }

        public static void Build()
        {
            Kit.MainCamera();
            var canvas = Kit.Canvas();

            // The award shelf: world-space trophies, three difficulties with their tiers.
            var shelf = Kit.Obj("NormalAward");
            for (int i = 0; i < TierCounts.Length; i++)
            {
                var difficulty = Kit.Obj("Difficulty" + i, shelf);
                for (int j = 0; j < TierCounts[i]; j++)
                {
                    var tier = Kit.Obj("Tier" + j, difficulty, active: false);
                    var trophy = Kit.Renderer("Trophy", tier.transform, Kit.Sprite("award"));
                    Kit.Renderer("Effect", trophy.transform, Kit.Sprite("award_effect"), 0f, active: false);
                }
            }
            var awardEffect = Kit.Prefab("GetAwardEffect", go => go.AddComponent<SpriteRenderer>());

            // The main menu: hidden until Main.SetMain shows it.
            var mainUI = Kit.Obj("MainUI", canvas, active: false);
            var mainToggle = Kit.Toggle("MainToggle", mainUI.transform);
            mainToggle.transform.localScale = Vector3.zero;
            var centerImage = Kit.Image("Center", mainToggle.transform);
            var toggles = Panel("MainToggles", mainUI.transform, active: true);
            var optionToggle = Kit.Toggle("OptionToggle", toggles.transform.GetChild(1));
            var journyToggle = Kit.Toggle("JournyToggle", toggles.transform.GetChild(1));
            var dreamyToggle = Kit.Toggle("DreamyToggle", toggles.transform.GetChild(1));
            var tapToFinish = Kit.Image("TapToFinish", mainUI.transform);
            tapToFinish.rectTransform.anchoredPosition = new Vector2(0f, 200f);
            var confirm = Kit.Obj("ConfirmPopup", mainUI, active: false);
            Kit.Add<ConfirmPopup>(confirm,
                ("backgroundImage", Kit.Image("Background", confirm.transform, alpha: 0f)),
                ("_boards", new[] { Kit.Obj("Board", confirm).transform }),
                ("_descText", Kit.Text("Desc", confirm.transform)),
                ("_confirmButton", Kit.Button("Confirm", confirm.transform)));
            var fingers = new[] { Kit.Image("Finger0", mainUI.transform, alpha: 0f, active: false), Kit.Image("Finger1", mainUI.transform, alpha: 0f, active: false) };
            var ment = Kit.Obj("Ment", mainUI, active: false);
            Kit.Image("Bubble", ment.transform, alpha: 0f);
            Kit.Text("Text", ment.transform, alpha: 0f);
            Kit.Image("Tail", ment.transform, alpha: 0f);

            var option = Panel("Option", canvas);
            var journy = Panel("Journy", canvas);
            var dreamy = Panel("Dreamy", canvas);
            var normalUI = Panel("NormalUI", canvas);

            Kit.Add<MainUI>(mainUI,
                ("_mainToggle", mainToggle), ("_toggleCenterImage", centerImage.transform), ("_mainToggles", toggles),
                ("_markSprites", new[] { Kit.Sprite("mark_open"), Kit.Sprite("mark_close") }),
                ("_optionToggle", optionToggle), ("_journyToggle", journyToggle), ("_dreamyToggle", dreamyToggle),
                ("_option", option), ("_journy", journy), ("_dreamy", dreamy),
                ("_tapToFinish", tapToFinish.rectTransform), ("_confirmPopup", confirm),
                ("_fingerImage", fingers), ("_ment", ment.transform));

            // The first-launch sign-in choice, shown by Main.Start.
            var guest = Kit.Button("GuestButton", canvas, active: false);
            Kit.Text("Text", guest.transform);
            var login = Kit.Button("LoginButton", canvas, active: false);
            Kit.Text("Text", login.transform);
            var loading = Kit.Text("LoadingText", canvas.transform, "Loading...", active: false);
            var fade = Kit.Image("Fade", canvas.transform);
            fade.color = Color.black;

            Kit.Add<Main>(Kit.Obj("Main"),
                ("fadeImage", fade), ("mainUI", mainUI), ("normalUI", normalUI), ("chapter1", Kit.Obj("Chapter1Background")),
                ("_normalAward", shelf.transform), ("_getAwardEftPrefab", awardEffect),
                ("guestButton", guest), ("loginButton", login), ("loadingText", loading.gameObject));
        }
    }
}
