// The Ingame scene: the puzzle itself. Ingame with its board parts, prefabs and UI, the success
// and fail boards, the review popup, the options walkthrough, the zoom tutorial, the pen-cancel
// button and the six control-pad keys. Both cameras look at the same world: the canvas is that
// world at 0.01 units per canvas unit, so a canvas unit and a screen pixel are the same size.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Builds the puzzle scene in code: two cameras, a canvas scaled by 0.01, the world-space board
    /// with its tile renderer, back board, tag parents and magnifier, then the canvas UI, option
    /// popups, result boards, option walkthrough and zoom tutorial. Nearly everything is handed to
    /// a single Ingame component. The PenCancel component and the six pad keys are added only after
    /// Ingame exists, because they take that instance and its methods. OptionNames drives both the
    /// option toggles and the walkthrough pages, giving the walkthrough one page per option in the
    /// same order.
    /// </summary>
    static class IngameScene
    {
        /// <summary>
        /// The order sets the names and positions of both the option toggles and the walkthrough
        /// pages, and Ingame's toggle fields are looked up in the dictionary by these exact
        /// strings, so a renamed entry makes those lookups throw.
        /// </summary>
        static readonly string[] OptionNames = { "BGM", "SFX", "AutoCheck", "AutoFill", "MapColor", "Life", "ControlPad", "Magnify" };

        /// <summary>
        /// Positions are in canvas units; at the canvas scale of 0.01, BoardPos at (85, 150) sits
        /// at (0.85, 1.5) in the world.
        /// </summary>
        static GameObject Ui(string name, Object parent, float x, float y)
        {
            var go = Kit.Obj(name, parent);
            ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
            return go;
        }

        /// <summary>A key of the pad: an image with a box that the pointer hits through the main camera.</summary>
        static ControlPadKey Key(GameObject go, Action down, Action pressed, Action released)
        {
            // The collider is 110 by 110 in local units, scaled with the canvas like the rest of
            // the key. The arrow keys sit 130 units from the pad centre, so the 55-unit
            // half-widths of Left and Up never overlap.
            go.AddComponent<BoxCollider2D>().size = new Vector2(110, 110);
            var events = new[] { new UnityEvent(), new UnityEvent(), new UnityEvent() };
            // The arrow keys pass null, so their pointer-down event stays empty; only the check
            // and X keys act on pointer down.
            if (down != null) events[0].persistent.Add(() => down());
            // The pressed and released handlers are called through lambdas, so both must be
            // non-null.
            events[1].persistent.Add(() => pressed());
            events[2].persistent.Add(() => released());
            return Kit.Add<ControlPadKey>(go, ("Image", go.GetComponent<Image>()), ("onPointerDown", events[0]), ("onPressed", events[1]), ("onReleased", events[2]));
        }

        /// <summary>
        /// The Checkmark image becomes the toggle's graphic, which Unity's Toggle shows or hides as
        /// isOn changes.
        /// </summary>
        static Toggle Toggle(string name, Object parent, bool isOn = false, ToggleGroup group = null)
        {
            var t = Kit.Toggle(name, parent, isOn, group: group);
            t.graphic = Kit.Image("Checkmark", t);
            return t;
        }

        /// <summary>
        /// The order of creation fixes the children: Background is child 0 and Board is child 1.
        /// Build relies on this when it takes GetChild(0) and GetChild(1) of the options and the
        /// board of the cancel popup.
        /// </summary>
        static Popup Popup(GameObject go)
        {
            var background = Kit.Image("Background", go.transform, alpha: 0f);
            var board = Kit.Obj("Board", go);
            board.transform.localScale = Vector3.zero;
            return Kit.Add<Popup>(go, ("backgroundImage", background), ("_boards", new[] { board.transform }));
        }

        /// <summary>
        /// Builds the template for a tag or other world object: a sprite renderer with a sorting
        /// group, and, when text is true, a child named Text carrying a TextMesh.
        /// </summary>
        static GameObject Prefab(string name, bool text) => Kit.Prefab(name, go =>
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<SortingGroup>();
            if (text) Kit.Obj("Text", go).AddComponent<TextMesh>();
        });

        /// <summary>
        /// A 30 by 30 texture in which only pixels with x below 3 or y below 3 are white at 0.4
        /// alpha and the rest are fully transparent. That marks 30*3 + 30*3 - 3*3 = 171 of the 900
        /// pixels.
        /// </summary>
        static Texture2D Pattern()
        {
            var tex = new Texture2D(30, 30);
            for (int x = 0; x < 30; x++)
                for (int y = 0; y < 30; y++)
                    tex.SetPixel(x, y, x < 3 || y < 3 ? new Color(1, 1, 1, 0.4f) : new Color(0, 0, 0, 0));
            return tex;
        }

        public static void Build()
        {
            // Two cameras are made; the first keeps its default setup and the second becomes the
            // UI camera passed to Ingame.
            Kit.MainCamera();
            var uiCamera = Kit.MainCamera();
            uiCamera.name = "UICamera";
            uiCamera.tag = "uiCamera";
            var canvas = Kit.Canvas();
            canvas.transform.localScale = Vector3.one * 0.01f;

            // The board in the world: the tiles with their back board, the tag parents and masks,
            // the area count and the magnifier (a camera whose lens holds the glass and handle).
            var board = Kit.Obj("Board");
            var tiles = Kit.Renderer("Tiles", board);
            tiles.gameObject.AddComponent<BoxCollider2D>();
            // The back board is a child of the tile renderer, made inactive with a 1 by 1 white
            // sprite.
            var backBoard = Kit.Renderer("BackBoard", tiles, Kit.Sprite("white", 1, 1), active: false);
            var horizontalTags = Kit.Obj("HorizontalTags");
            var verticalTags = Kit.Obj("VerticalTags");
            // The area count and the magnifier are created without a parent and start inactive.
            var areaCount = Kit.Obj("AreaCount", null, active: false);
            Kit.Obj("Text", areaCount).AddComponent<TextMesh>();
            var magnify = Kit.Obj("MagnifyCamera", null, active: false);
            var magnifyCamera = magnify.AddComponent<Camera>();
            var lens = Kit.Obj("Lens", magnify);
            lens.AddComponent<SortingGroup>();
            var glass = Kit.Renderer("Glass", lens, Kit.Sprite("glass", 100, 100));
            var handle = Kit.Renderer("Handle", lens, Kit.Sprite("handle", 40, 40));
            // The handle is offset down and to the right inside the lens, so both move together
            // when the lens moves.
            handle.transform.localPosition = new Vector3(0.6f, -0.6f, 0);

            // The UI: the board's place, the check/X pair and the pad at the bottom, the options.
            var boardPos = Ui("BoardPos", canvas, 85, 150);
            var bottom = Ui("Bottom", canvas, 0, -960);
            var checkAndX = Kit.Obj("CheckAndXToggles", bottom);
            var group = checkAndX.AddComponent<ToggleGroup>();
            // The toggle group lets at most one of check and X be on, and check starts on.
            var checkToggle = Toggle("CheckToggle", checkAndX, true, group);
            var xToggle = Toggle("XToggle", checkAndX, false, group);
            var pad = Kit.Obj("ControlPad", bottom, active: false);
            var scrollPad = Toggle("ScrollPadToggle", bottom);
            // The scroll-pad toggle is created under Bottom but starts inactive.
            scrollPad.gameObject.SetActive(false);
            var optionToggle = Toggle("OptionToggle", canvas);
            optionToggle.transform.localScale = Vector3.zero;

            var options = Kit.Obj("Options", canvas, active: false);
            Popup(options);
            // Index 1 is the Board and index 0 the Background, as Popup creates them.
            var optionBoard = options.transform.GetChild(1);
            // Adding a Button to the backdrop makes it tappable, and Ingame receives it as
            // optionBackground.
            var optionBackground = options.transform.GetChild(0).gameObject.AddComponent<Button>();
            var optionToggles = new Dictionary<string, Toggle>();
            for (int i = 0; i < OptionNames.Length; i++)
                optionToggles[OptionNames[i]] = Toggle(OptionNames[i], optionBoard);
            // The pad options are a popup of their own inside the option board, starting inactive.
            var padOption = Kit.Obj("ControlPadOption", optionBoard, active: false);
            Popup(padOption);
            var speedGroup = padOption.AddComponent<ToggleGroup>();
            // Speed and side each have their own toggle group, so one speed and one side can be
            // chosen independently.
            var sideGroup = Kit.Obj("Sides", padOption).AddComponent<ToggleGroup>();
            var speeds = new[] { Toggle("Slow", padOption, group: speedGroup), Toggle("Normal", padOption, group: speedGroup), Toggle("Fast", padOption, group: speedGroup) };
            var sides = new[] { Toggle("Left", padOption, group: sideGroup), Toggle("Right", padOption, group: sideGroup) };
            var back = Kit.Button("Back", optionBoard);
            var reset = Kit.Button("Reset", optionBoard);

            // Pen cancel starts transparent and inactive; its PenCancel component is added after
            // Ingame exists.
            var penCancel = Kit.Image("PenCancel", canvas, alpha: 0f, active: false);
            var heart = Kit.Obj("Heart", canvas);
            var heartImage = Kit.Image("HeartImage", heart);
            var heartCount = Kit.Text("HeartCount", heart, "X 10");

            // The result boards, the review popup, the walkthrough and the zoom tutorial.
            var sizeSprites = new[] { Kit.Sprite("size_10"), Kit.Sprite("size_15"), Kit.Sprite("size_20") };
            var success = Kit.Obj("SuccessBoard", canvas, active: false);
            ((RectTransform)success.transform).sizeDelta = new Vector2(1080, 1920);
            var review = Kit.Obj("ReviewPopup", canvas, active: false);
            review.AddComponent<Image>();
            // The review board starts at scale zero, closed.
            var reviewBoard = Kit.Obj("Board", review);
            reviewBoard.transform.localScale = Vector3.zero;
            var reviewPopup = Kit.Add<ReviewPopup>(review, ("_boards", new[] { reviewBoard.transform }), ("context", Kit.Text("Text", reviewBoard)));
            // Go and Return are created under the review board and wired to the popup's handlers.
            Kit.Wire(Kit.Button("Go", reviewBoard), reviewPopup.GoButton);
            Kit.Wire(Kit.Button("Return", reviewBoard), reviewPopup.ReturnButton);
            // The success board is handed the review popup's object.
            Kit.Add<SuccessBoard>(success, ("sizeTextSprites", sizeSprites),
                ("sizeTextImage", Kit.Image("SizeText", success)), ("resultImage", Kit.Image("Result", success)),
                ("resultText", Kit.Text("ResultText", success)), ("effectImage", Kit.Image("Effect", success, alpha: 0f).transform),
                ("listButton", Kit.Button("List", success)), ("nextButton", Kit.Button("Next", success)), ("reviewPopup", review));

            var fail = Kit.Obj("FailBoard", canvas, active: false);
            ((RectTransform)fail.transform).sizeDelta = new Vector2(1080, 1920);
            Kit.Add<FailBoard>(fail, ("sizeTextSprites", sizeSprites), ("sizeTextImage", Kit.Image("SizeText", fail)),
                ("failTextImage", Kit.Image("FailText", fail, alpha: 0f)), ("listButton", Kit.Button("List", fail)), ("retryButton", Kit.Button("Retry", fail)));

            var tutorial = Kit.Obj("Tutorial", canvas, active: false);
            var pages = new List<RectTransform>();
            // Each option gets a page named after it with an inactive frame, an inactive arrow and
            // an inactive description popup, and the pages keep OptionNames' order.
            for (int i = 0; i < OptionNames.Length; i++)
            {
                var page = Kit.Obj(OptionNames[i], tutorial);
                Kit.Image("Frame", page, active: false);
                Kit.Image("Arrow", page, active: false);
                Popup(Kit.Obj("Desc", page, active: false));
                pages.Add((RectTransform)page.transform);
            }
            var cancelTuto = Kit.Obj("CancelTuto", tutorial, active: false);
            // The cancel popup's board, child 1, is where the Close button is placed below.
            var cancel = Kit.Add<OptionCancel>(cancelTuto, ("board", Popup(cancelTuto)._boards[0]));
            Kit.Wire(Kit.Button("Close", cancelTuto.transform.GetChild(1)), cancel.CloseButton);
            // The walkthrough also receives the options object itself.
            var walkthrough = Kit.Add<OptionTutorial>(tutorial, ("options", options), ("toggles", pages.ToArray()),
                ("prevButton", Kit.Button("Prev", tutorial)), ("nextButton", Kit.Button("Next", tutorial)), ("cancelTuto", cancelTuto));
            // Skip closes the walkthrough through the same CloseButton handler.
            Kit.Wire(Kit.Button("Skip", tutorial), walkthrough.CloseButton);

            var zoomTuto = Kit.Obj("ZoomTuto", canvas, active: false);
            Kit.Add<OptionZoom>(zoomTuto, ("animator", zoomTuto.AddComponent<Animator>()));

            // Ingame is created after every object it references. The colours range from
            // near-white 0.95 grey for the back board and 0.2 grey for filled tiles, to black for
            // active tag numbers and 0.6 grey for inactive ones.
            var ingame = Kit.Add<Ingame>(Kit.Obj("Ingame"),
                ("uiCamera", uiCamera), ("uiCanvasScaler", canvas),
                ("patternTexture2DList", Kit.List(Pattern())), ("board", board.transform), ("tileRenderer", tiles),
                ("backBoard", backBoard.transform), ("boardMask", Kit.Obj("BoardMask").transform), ("magnifyCamera", magnifyCamera),
                ("magnifyGlass", glass), ("magnifyHandle", handle), ("horizontalTags", horizontalTags.transform), ("verticalTags", verticalTags.transform),
                ("horizontalTagMask", Kit.Obj("HorizontalTagMask").transform), ("verticalTagMask", Kit.Obj("VerticalTagMask").transform),
                ("areaCount", areaCount.transform),
                ("boardPosOnCanvas", boardPos.transform), ("checkAndXToggles", checkAndX.transform), ("controlPad", pad.transform),
                ("checkToggle", checkToggle), ("xToggle", xToggle), ("scrollPadToggle", scrollPad),
                ("options", options), ("optionToggles", optionBoard), ("optionBackground", optionBackground), ("optionToggle", optionToggle),
                ("bgmToggle", optionToggles["BGM"]), ("sfxToggle", optionToggles["SFX"]), ("autoCheckToggle", optionToggles["AutoCheck"]),
                ("autoFillToggle", optionToggles["AutoFill"]), ("mapColorToggle", optionToggles["MapColor"]), ("lifeToggle", optionToggles["Life"]),
                ("controlPadToggle", optionToggles["ControlPad"]), ("controlPadOption", padOption.transform),
                ("controlPadSlowSpeedToggle", speeds[0]), ("controlPadNormalSpeedToggle", speeds[1]), ("controlPadFastSpeedToggle", speeds[2]),
                ("controlPadLeftPosToggle", sides[0]), ("controlPadRightPosToggle", sides[1]), ("magnifyToggle", optionToggles["Magnify"]),
                ("backButton", back), ("resetButton", reset), ("penCancel", penCancel),
                ("heart", heart), ("heartImage", heartImage), ("heartSprites", new[] { Kit.Sprite("heart"), Kit.Sprite("heart_pop") }),
                ("heartCountText", heartCount), ("successBoard", success), ("failBoard", fail), ("tutorial", tutorial), ("_zoomTuto", zoomTuto),
                ("backBoardColor", new Color(0.95f, 0.95f, 0.95f)), ("tileOneColor", new Color(0.2f, 0.2f, 0.2f)),
                ("tagNumberOnColor", Color.black), ("tagNumberOffColor", new Color(0.6f, 0.6f, 0.6f)),
                ("horizontalTagPrefab", Prefab("HorizontalTag", true)), ("verticalTagPrefab", Prefab("VerticalTag", true)),
                ("linePrefab", Kit.Prefab("Line", go => go.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("line", 1, 1))),
                ("guideNumberPrefab", Kit.Prefab("GuideNumber", go => { go.AddComponent<TextMesh>(); go.AddComponent<SortingGroup>(); })));
            // PenCancel needs the Ingame instance, so it can only be added here.
            Kit.Add<PenCancel>(penCancel.gameObject, ("ingame", ingame));

            // The pad: the four arrows, and the check and X toggles that become pad keys.
            Key(Ui("Left", pad, -130, 0), null, ingame.ControlPadLeftKey, ingame.ReleaseControlPadLeftKey);
            Key(Ui("Right", pad, 130, 0), null, ingame.ControlPadRightKey, ingame.ReleaseControlPadRightKey);
            Key(Ui("Up", pad, 0, 130), null, ingame.ControlPadUpKey, ingame.ReleaseControlPadUpKey);
            Key(Ui("Down", pad, 0, -130), null, ingame.ControlPadDownKey, ingame.ReleaseControlPadDownKey);
            // The check and X toggles become pad keys themselves, and only these two also act on
            // pointer down.
            Key(checkToggle.gameObject, ingame.CheckKeyDown, ingame.CheckKeyPressed, ingame.ReleaseCheckKey);
            Key(xToggle.gameObject, ingame.XKeyPointerDown, ingame.XKeyPressed, ingame.ReleaseXKey);
        }
    }
}
