// The Main scene: the hub. Main (sign-in choice, award shelf), MainUI (the main toggle and its
// three panels) and the panels' scripts, as the scene file would hold them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Builds the hub scene in code: camera, canvas, character animator, three inactive chapter
    /// backgrounds and the world-space award shelf, then MainUI with its main toggle and panels,
    /// Option and NormalUI through their own builders, the sign-in buttons and finally Main.
    /// Panel's fixed child order, Background then Board, lets Board reach each board by index.
    /// Later parts take earlier ones, so confirm must exist before BuildOption, fade before
    /// BuildNormalUI, and Main comes last, after which Option receives it. NormalUI's cards come
    /// from ImageInfoManager.Instance's normal image container, which must be available then.
    /// </summary>
    static class MainScene
    {
        /// <summary>Award tiers per difficulty on the shelf, in the order of NormalAwardList.</summary>
        static readonly int[] TierCounts = { 10, 6, 3 };

        /// <summary>The card sprites' size tokens (boards across X down), in the order NormalUI indexes them.</summary>
        static readonly string[] SizeTokens = { "1X1", "1X2", "1X3", "2X1", "2X2", "2X3", "3X1", "3X2" };

        /// <summary>Cards a page holds in the normal list.</summary>
        const int CardsPerPage = 4;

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

        /// <summary>
        /// Child 1 is the Board because Panel creates Background first; any panel built another way
        /// must keep that order.
        /// </summary>
        static Transform Board(GameObject panel) => panel.transform.GetChild(1);

        /// <summary>
        /// Returns one sprite per name in the order given.
        /// </summary>
        static Sprite[] Sprites(params string[] names) => System.Array.ConvertAll(names, n => Kit.Sprite(n));

        public static void Build()
        {
            Kit.MainCamera();
            var canvas = Kit.Canvas();
            var character = Kit.Obj("Character").AddComponent<Animator>();
            // The backgrounds are passed to Dreamy as chapters 1, 4 and 6, and the first also to
            // Main as chapter1.
            var backgrounds = new[] { Kit.Obj("Chapter1Background", active: false), Kit.Obj("Chapter4Background", active: false), Kit.Obj("Chapter6Background", active: false) };

            // The award shelf: world-space trophies, three difficulties with their tiers.
            var shelf = Kit.Obj("NormalAward");
            // Difficulty i gets TierCounts[i] tiers, each inactive, with a trophy and a hidden
            // effect renderer under it.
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
            // The main toggle starts at scale zero, so it is not visible until something scales it
            // up.
            mainToggle.transform.localScale = Vector3.zero;
            var centerImage = Kit.Image("Center", mainToggle.transform);
            var toggles = Panel("MainToggles", mainUI.transform, active: true);
            var panels = Board(toggles).gameObject.AddComponent<ToggleGroup>();
            // allowSwitchOff lets all three panel toggles be off at once, not only one at a time.
            panels.allowSwitchOff = true;
            var optionToggle = Kit.Toggle("OptionToggle", Board(toggles), group: panels);
            var journyToggle = Kit.Toggle("JournyToggle", Board(toggles), group: panels);
            var dreamyToggle = Kit.Toggle("DreamyToggle", Board(toggles), group: panels);
            var tapToFinish = Kit.Image("TapToFinish", mainUI.transform);
            tapToFinish.rectTransform.anchoredPosition = new Vector2(0f, 200f);
            var confirm = Kit.Obj("ConfirmPopup", mainUI, active: false);
            // The confirm popup is laid out by hand, its confirm button passed in while Cancel is
            // wired to CloseButton.
            var confirmPopup = Kit.Add<ConfirmPopup>(confirm,
                ("backgroundImage", Kit.Image("Background", confirm.transform, alpha: 0f)),
                ("_boards", new[] { Kit.Obj("Board", confirm).transform }),
                ("_descText", Kit.Text("Desc", confirm.transform)),
                ("_confirmButton", Kit.Button("Confirm", confirm.transform)));
            Kit.Wire(Kit.Button("Cancel", confirm.transform), confirmPopup.CloseButton);
            // Two finger images and the speech bubble start transparent and inactive.
            var fingers = new[] { Kit.Image("Finger0", mainUI.transform, alpha: 0f, active: false), Kit.Image("Finger1", mainUI.transform, alpha: 0f, active: false) };
            var ment = Kit.Obj("Ment", mainUI, active: false);
            Kit.Image("Bubble", ment.transform, alpha: 0f);
            Kit.Text("Text", ment.transform, alpha: 0f);
            Kit.Image("Tail", ment.transform, alpha: 0f);

            var option = Panel("Option", canvas);
            var journy = Panel("Journy", canvas);
            var dreamy = Panel("Dreamy", canvas);
            var normalUI = Panel("NormalUI", canvas);
            // Made after the panels on the same canvas, the fade image draws above them, while the
            // sign-in buttons made later draw above it.
            var fade = Kit.Image("Fade", canvas.transform);
            fade.color = Color.black;

            Kit.Add<MainUI>(mainUI,
                ("_mainToggle", mainToggle), ("_toggleCenterImage", centerImage.transform), ("_mainToggles", toggles),
                ("_markSprites", new[] { Kit.Sprite("mark_open"), Kit.Sprite("mark_close") }),
                ("_optionToggle", optionToggle), ("_journyToggle", journyToggle), ("_dreamyToggle", dreamyToggle),
                ("_option", option), ("_journy", journy), ("_dreamy", dreamy),
                ("_tapToFinish", tapToFinish.rectTransform), ("_confirmPopup", confirm),
                ("_fingerImage", fingers), ("_ment", ment.transform));

            // Journy: the three sizes with their progress texts.
            var fields = new List<(string, object)> { ("mainToggle", mainToggle), ("normalUI", normalUI), ("mainUI", mainUI), ("_mainCharacterAnimator", character) };
            // The loop produces the field names normal10Button, progress10Text, and the same for
            // 15 and 20, each placed on Journy's board.
            foreach (var size in new[] { "10", "15", "20" })
            {
                fields.Add(("normal" + size + "Button", Kit.Button("Normal" + size + "Button", Board(journy))));
                fields.Add(("progress" + size + "Text", Kit.Text("Progress" + size, Board(journy))));
            }
            Kit.Add<Journy>(journy, fields.ToArray());

            // Dreamy: seven chapter buttons, built as the chapter scenes' Dreamy, and the collection book.
            fields = new List<(string, object)>
            {
                ("lockedChapterSprite", Kit.Sprite("chapter_locked")), ("mainToggle", mainToggle), ("mainUI", mainUI),
                ("chapter1Background", backgrounds[0]), ("chapter4Background", backgrounds[1]), ("chapter6Background", backgrounds[2]),
                ("_fadeImage", fade), ("_mainCharacterAnimator", character),
                ("_fingerImage", Kit.Image("Finger", Board(dreamy), alpha: 0f, active: false)),
                ("collectionBookButton", Kit.Button("CollectionBookButton", Board(dreamy))),
            };
            // Seven buttons become chapter1Button to chapter7Button, built by ChapterScenes.
            for (int i = 1; i <= 7; i++) fields.Add(("chapter" + i + "Button", ChapterScenes.ChapterButton(i, Board(dreamy))));
            var dreamyScript = Kit.Add<Dreamy>(dreamy, fields.ToArray());
            Kit.Wire(Kit.Button("CloseButton", Board(dreamy)), dreamyScript.CloseButton);

            // Option needs the confirm popup and NormalUI needs the fade image, so both builders
            // run after these exist.
            BuildOption(option, confirm);
            BuildNormalUI(normalUI, fade);

            // The first-launch sign-in choice, shown by Main.Start.
            var guest = Kit.Button("GuestButton", canvas, active: false);
            Kit.Text("Text", guest.transform);
            var login = Kit.Button("LoginButton", canvas, active: false);
            Kit.Text("Text", login.transform);
            var loading = Kit.Text("LoadingText", canvas.transform, "Loading...", active: false);

            var main = Kit.Add<Main>(Kit.Obj("Main"),
                ("fadeImage", fade), ("mainUI", mainUI), ("normalUI", normalUI), ("chapter1", backgrounds[0]),
                ("_normalAward", shelf.transform), ("_getAwardEftPrefab", awardEffect),
                ("guestButton", guest), ("loginButton", login), ("loadingText", loading.gameObject));
            // Option was built before Main existed, so its link to Main is set only now.
            Kit.Set(option.GetComponent<Option>(), "main", main);
        }

        /// <summary>Option: sound, music, sign-in, achievements, how-to, language list and reset.</summary>
        static void BuildOption(GameObject option, GameObject confirm)
        {
            var toggles = Panel("OptionToggles", Board(option), active: true);
            // The option list's board is opened at scale one, while the language board keeps the
            // scale zero that Panel gives it.
            Board(toggles).localScale = Vector3.one;
            var languages = Panel("LanguageToggles", Board(option));
            var fields = new List<(string, object)>
            {
                ("soundOnOffSprites", Sprites("sound_on", "sound_off")), ("musicOnOffSprites", Sprites("music_on", "music_off")),
                ("_logInOutSprites", Sprites("login", "logout")),
                ("_soundToggle", Kit.Toggle("SoundToggle", Board(toggles))), ("_musicToggle", Kit.Toggle("MusicToggle", Board(toggles))),
                ("_optionToggles", toggles), ("_languageToggles", languages), ("_confirmPopup", confirm),
                ("_backButton", Kit.Button("BackButton", Board(option), active: false)),
            };
            // Field names come from lowering the first letter: "HowTo" becomes _howToButton and
            // "Social" becomes _socialButton.
            foreach (var name in new[] { "Social", "Award", "HowTo", "Language", "Reset" })
                fields.Add(("_" + char.ToLower(name[0]) + name.Substring(1) + "Button", Kit.Button(name + "Button", Board(toggles))));
            var languageGroup = Board(languages).gameObject.AddComponent<ToggleGroup>();
            // The language toggles share one group, so at most one language is on, named the same
            // way, for example _englishToggle.
            foreach (var name in new[] { "English", "Korean", "Russian", "French", "German", "Spanish", "Japanese" })
                fields.Add(("_" + char.ToLower(name[0]) + name.Substring(1) + "Toggle", Kit.Toggle(name, Board(languages), group: languageGroup)));
            Kit.Add<Option>(option, fields.ToArray());
        }

        /// <summary>
        /// NormalUI: the three scroll views with one card per normal image in the container's order
        /// (10-size keys in view 0, 15 in view 1, 20 in view 2), the award ring, the board picker.
        /// </summary>
        static void BuildNormalUI(GameObject normalUI, Image fade)
        {
            var board = Board(normalUI);
            // Both arrays follow SizeTokens: index 5 holds card_2X3_on and card_2X3_off.
            var onSprites = new Sprite[8];
            var offSprites = new Sprite[8];
            for (int i = 0; i < 8; i++)
            {
                onSprites[i] = Kit.Sprite("card_" + SizeTokens[i] + "_on");
                offSprites[i] = Kit.Sprite("card_" + SizeTokens[i] + "_off");
            }

            // Each view's scroll snap turns its pages with the Prev and Next buttons and reports the page to NormalUI.
            var prev = Kit.Button("PrevButton", board);
            var next = Kit.Button("NextButton", board);
            var views = new RectTransform[3];
            var images = ImageInfoManager.Instance.normalImageInfoContainer;
            int pages = 0;
            for (int v = 0; v < 3; v++)
            {
                var view = Kit.Obj("ScrollView" + (10 + 5 * v), board, active: false);
                // All three views share the same Prev and Next buttons.
                Kit.Add<HorizontalScrollSnap>(view, ("PrevButton", prev), ("NextButton", next));
                views[v] = (RectTransform)view.transform;
                var content = Kit.Obj("Content", view);
                int n = 0;
                foreach (var (key, info) in images)
                {
                    // A key's thousands digit picks the view: key 2005 gives 2005 / 1000 = 2, so v
                    // = 1 and the card lands in ScrollView15; keys outside 1000 to 3999 get no
                    // card.
                    if (key / 1000 != v + 1) continue;
                    int x = (int)info.gridByCellCount.x, y = (int)info.gridByCellCount.y;
                    // A new page starts every four cards and the others reuse the current one: n =
                    // 0 makes Page0, n = 1 to 3 reuse child 0, and n = 4 makes Page1. GetChild
                    // works only because Content holds nothing but these pages.
                    var page = n % CardsPerPage == 0 ? Kit.Obj("Page" + n / CardsPerPage, content) : content.transform.GetChild(n / CardsPerPage).gameObject;
                    // A grid 2 across and 3 down makes "2X3", token 5.
                    int token = System.Array.IndexOf(SizeTokens, x + "X" + y);
                    var card = Kit.Obj("Card" + n++, page);
                    card.AddComponent<Button>();
                    card.AddComponent<Image>().sprite = onSprites[token];
                    Kit.Image("Overlay", card.transform, Kit.Sprite("card_locked"));
                    Kit.Text("Name", card.transform);
                    Kit.Image("Picture", card.transform);
                    // Only single-board cards, token 0, get no number image, and their
                    // completeDivisionText stays null.
                    bool isOne = token == 0;
                    Kit.Add<Content>(card, ("isOne", isOne),
                        ("completeDivisionText", isOne ? null : Kit.Text("Text", Kit.Image("NumberImage", card.transform))));
                }
                // The dots follow the view with the most pages: a view with nine cards has three
                // pages, so at least three dots are made.
                pages = System.Math.Max(pages, content.transform.childCount);
            }
            var pagination = Kit.Obj("Pagination", board);
            for (int i = 0; i < pages; i++) Kit.Image("Dot" + i, pagination.transform);

            // The award ring: marks laid out at (0, 85) before NormalUI turns them about the centre.
            var award = Kit.Obj("Award", board);
            var marks = Kit.Obj("AwardMarks", award);
            for (int i = 0; i < 8; i++)
            {
                var mark = Kit.Image("Mark" + i, marks.transform, Kit.Sprite("award_mark"));
                mark.transform.localPosition = new Vector3(0f, 85f);
                Kit.Image("Fill", mark.transform, Kit.Sprite("award_mark_fill"), active: false);
            }
            // The gift starts both inactive and at scale zero.
            var gift = Kit.Obj("Gift", award, active: false);
            gift.transform.localScale = Vector3.zero;
            Kit.Image("Box", gift.transform, Kit.Sprite("gift"));

            var noAds = Kit.Button("NoAdsButton", board);
            var noAdsIcon = Kit.Image("Icon", noAds.transform, Kit.Sprite("noads"));
            // The icon is the graphic recoloured while the no-ads button is pressed.
            Kit.Add<UpdateImageColorOnPressed>(noAds.gameObject, ("targetGraphics", new[] { noAdsIcon }));

            // The board picker of a several-board image: a grid of board buttons, up to 3X2.
            var popup = Kit.Obj("NormalBigPopup", normalUI, active: false);
            var popupBackdrop = Kit.Image("Background", popup.transform, alpha: 0f);
            Kit.Obj("Board", popup).transform.localScale = Vector3.zero;
            var grid = Kit.Obj("Contents", Board(popup));
            grid.AddComponent<GridLayoutGroup>();
            // Six tile buttons cover the largest picker grid, 3X2.
            for (int i = 0; i < 6; i++) Kit.Button("Tile" + i, grid).gameObject.AddComponent<Image>();
            var bigPopup = Kit.Add<NormalBigPopup>(popup,
                ("backgroundImage", popupBackdrop), ("_boards", new[] { Board(popup) }),
                ("completeDivisionText", Kit.Text("CompleteText", Board(popup))), ("contents", grid.transform),
                ("stateImage", Kit.Image("StateImage", Board(popup))), ("imageNameText", Kit.Text("ImageName", Board(popup))),
                ("tileSprites", Sprites("tile_unread", "tile_read")));
            Kit.Wire(Kit.Button("CloseButton", Board(popup)), bigPopup.CloseButton);

            // The tile sprites give the picker an unread and a read look.
            var script = Kit.Add<NormalUI>(normalUI,
                ("_noAdsButton", noAds), ("_noAdsIconSprite", Kit.Sprite("noads_done")), ("_homeButton", Kit.Button("HomeButton", board)),
                ("sizeTextImage", Kit.Image("SizeText", board)), ("prevButton", prev), ("nextButton", next),
                ("sizeTextSprites", Sprites("size_10", "size_15", "size_20")), ("stageScrollview", views), ("pagination", pagination.transform),
                ("pageText", Kit.Text("PageText", board)), ("onButtonSprites", onSprites), ("offButtonSprites", offSprites),
                ("saveStateSprite", Kit.Sprite("card_saved")),
                ("awardBackgroundSpriteRenderer", Kit.Renderer("AwardBackground", award)),
                ("_awardBackgroundChangeEffect", Kit.Renderer("AwardBackgroundEffect", award, alpha: 0f, active: false)),
                ("awardIconImage", Kit.Image("AwardIcon", award)), ("awardIconFrameImage", Kit.Image("AwardIconFrame", award)),
                ("awardIconLineImage", Kit.Image("AwardIconLine", award)),
                ("_awardIconEffectImage", Kit.Image("AwardIconEffect", award, alpha: 0f, active: false)),
                ("awardMarks", marks.transform), ("awardProgressText", Kit.Text("AwardProgress", award)), ("_gift", gift.transform),
                ("popup", popup),
                ("_cardEffectPrefab", Kit.Prefab("CardEffect", go => go.AddComponent<Image>())),
                ("_awardExplosionEffectPrefab", Kit.Prefab("AwardExplosion", go => go.AddComponent<Image>())),
                ("_awardChangeStainGlassEffectPrefab", Kit.Prefab("AwardChangeEffect", go => go.AddComponent<SpriteRenderer>())),
                ("_fadeImage", fade));
            // Each view's page-change event is added as a persistent call to NormalUI's handler,
            // so all three views report to the same script.
            foreach (var view in views) view.GetComponent<HorizontalScrollSnap>().OnSelectionPageChangedEvent.persistent.Add(script.OnSelectionPageChangedEvent);
        }
    }
}
