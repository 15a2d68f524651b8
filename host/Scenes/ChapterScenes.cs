// The chapter maps, Chapter1 to Chapter7: the ChapterN script on an object with its Animator and
// clips, the stage boards with their StageButtons, the stage popup (BigMapPopup), the chapter menu
// (BasedUI) and the chapter select (Dreamy), as the scene files would hold them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Host.StoryScenes;

namespace Host
{
    static class ChapterScenes
    {
        // Clip events: the arrival clips end by opening the stage boards, the leaving ones by
        // moving on. A chapter's Animator gets only the events its script has a method for.
        static readonly (float, string, object)[] Arrive =
            { (0.5f, "PlaySFXLoop", "Foot"), (0.5f, "MoveCameraPosToCenter", 2f), (1f, "ChangeCharacterSorting", 5), (2.5f, "StopSFX", "Foot"), (3f, "PopupUI", null) };
        static readonly (float, string, object)[] Stop = { (0.2f, "MoveCameraPosToCenter", 1f), (1.5f, "PopupUI", null) };
        static readonly (float, string, object)[] Leave =
            { (0.5f, "PlaySFXLoop", "Run"), (0.5f, "MoveCameraPosToLeft", 2f), (2.5f, "StopSFX", "Run"), (3f, "MoveNextScene", null) };

        /// <summary>The scene around a chapter script: clips for the given triggers, one stage board per key.</summary>
        static (T, GameObject map, GameObject canvas) Build<T>(string triggers, params int[] keys) where T : Chapter
        {
            RegisterPrefabs();
            Kit.MainCamera();
            var canvas = Kit.Canvas();
            var map = Kit.Obj("Map");
            var go = Kit.Obj(typeof(T).Name);
            var animator = go.AddComponent<Animator>();
            animator.enabled = false;
            var chapter = Kit.Add<T>(go);
            foreach (var trigger in triggers.Split(' '))
            {
                var events = new List<(float, string, object)>();
                foreach (var e in trigger.StartsWith("Entrance") ? Arrive : trigger.StartsWith("Stop") ? Stop : Leave)
                    if (typeof(T).GetMethod(e.Item2, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) events.Add(e);
                animator.AddClip(trigger, events.ToArray());
            }

            var title = Kit.Obj("Title", canvas, active: false);
            Kit.Image("Left", title, alpha: 0f);
            Kit.Text("Text", title, alpha: 0f);
            Kit.Image("Right", title, alpha: 0f);

            // The chapter UI: the menu's option toggle is its board 0 and pops up with the stage boards.
            var menu = Kit.Obj("BasedUI", canvas);
            var option = Kit.Toggle("OptionToggle", menu);
            option.transform.localScale = Vector3.zero;
            var optionUIs = Popup<Popup>("OptionUIs", menu);
            var panel = optionUIs._boards[0];
            var sound = IconToggle("SoundToggle", panel);
            var music = IconToggle("MusicToggle", panel);
            var chapterButton = Kit.Button("ChapterButton", panel);
            var noAds = Kit.Button("NoAdsButton", panel);
            Kit.Add<UpdateImageColorOnPressed>(noAds.gameObject, ("targetGraphics", new Graphic[] { Kit.Image("Icon", noAds, Kit.Sprite("noads")) }));
            var home = Kit.Button("HomeButton", panel);

            var chapterUI = Kit.Obj("ChapterUI");
            var boards = new List<Transform> { option.transform };
            var stages = Kit.Obj("Stages", canvas);
            var bigMap = Kit.Obj("BigMapPopup", canvas, active: false);
            foreach (var key in keys)
            {
                var board = Kit.Obj("Stage" + key, stages);
                board.transform.localScale = Vector3.zero;
                var state = Kit.Image("State", board, Kit.Sprite("stage_open"));
                var progress = Kit.Text("Progress", board);
                var clear1 = Kit.Obj("Clear1", board, active: false);
                var fold = Kit.Toggle("FoldToggle", board);
                var clear2 = Kit.Obj("Clear2", board, active: false);
                var image = Kit.Button("BoardImage", board, active: false);
                image.transform.localScale = Vector3.zero;
                Kit.Add<Popup>(image.gameObject, ("_boards", new[] { image.transform }));
                Kit.Wire(image, chapter.CloseUI);
                Kit.Add<StageButton>(board, ("_imageKey", key), ("_stateImage", state), ("_clearSprite", Kit.Sprite("stage_clear")),
                    ("_progressText", progress), ("_clearImage1", clear1), ("_clearImage2", clear2), ("_foldToggle", fold),
                    ("_boardImage", image.gameObject), ("_bigMapPopup", bigMap));
                boards.Add(board.transform);
            }
            Kit.Add<Popup>(chapterUI, ("_boards", boards.ToArray()));

            var dreamy = Popup<Popup>("Dreamy", canvas);
            var fade = Fade(canvas, Color.black);
            var fields = new List<(string, object)> { ("lockedChapterSprite", Kit.Sprite("chapter_locked")), ("_fadeImage", fade) };
            for (int i = 1; i <= 7; i++) fields.Add(("chapter" + i + "Button", ChapterButton(i, dreamy._boards[0])));
            fields.Add(("collectionBookButton", Kit.Button("CollectionBookButton", dreamy._boards[0])));
            var dreamyScript = Kit.Add<Dreamy>(dreamy.gameObject, fields.ToArray());
            Kit.Wire(Kit.Button("CloseButton", dreamy._boards[0]), dreamyScript.CloseButton);

            Kit.Add<BasedUI>(menu, ("_optionToggle", option), ("optionUIs", optionUIs.gameObject), ("_chapterButton", chapterButton),
                ("_dreamy", dreamy.gameObject), ("soundOnOffSprites", new[] { Kit.Sprite("sound_on"), Kit.Sprite("sound_off") }),
                ("musicOnOffSprites", new[] { Kit.Sprite("music_on"), Kit.Sprite("music_off") }), ("_soundToggle", sound), ("_musicToggle", music),
                ("_noadsButton", noAds), ("_noAdsIconSprite", Kit.Sprite("noads_done")), ("_homeButton", home), ("_fadeImage", fade));

            // The stage popup: 25 tiles, the texts, the swap and close buttons, the illustration's place.
            var popup = Kit.Obj("Board", bigMap);
            popup.transform.localScale = Vector3.zero;
            var progressText = Kit.Text("Progress", popup);
            var sizeImage = Kit.Image("Size", popup);
            var back = Kit.Image("TileBack", popup);
            var tiles = Kit.Obj("Tiles", popup);
            for (int i = 0; i < 25; i++) Kit.Button("Tile" + i, tiles).gameObject.AddComponent<Image>();
            var bigMapScript = Kit.Add<BigMapPopup>(bigMap, ("backgroundImage", Kit.Image("Background", bigMap, alpha: 0f)), ("_boards", new[] { popup.transform }),
                ("_progressText", progressText), ("_sizeTextImage", sizeImage), ("_sizeTextSprites", new[] { Kit.Sprite("size10"), Kit.Sprite("size15"), Kit.Sprite("size20") }),
                ("_tiles", tiles.transform), ("_tileBackImage", back.gameObject), ("tileSprites", new[] { Kit.Sprite("tile"), Kit.Sprite("tile_saved") }),
                ("_storyTitleText", Kit.Text("StoryTitle", popup)), ("_storyText", Kit.Text("Story", popup)),
                ("_swapButton", Kit.Button("SwapButton", popup, active: false)), ("_illust", Kit.Obj("Illust", popup).transform),
                ("_tileEffectPrefab", Kit.Prefab("TileEffect", p => p.AddComponent<Image>())),
                ("_getIllustEffectPrefab", Kit.Prefab("GetIllustEffect", p => p.AddComponent<Image>())),
                ("_chapter", chapter), ("_fadeImage", fade),
                ("_fingerImage", new[] { Kit.Image("Finger0", popup, active: false), Kit.Image("Finger1", popup, active: false) }));
            Kit.Wire(Kit.Button("CloseButton", popup), bigMapScript.CloseButton);

            Set(chapter, ("bigMapPopup", bigMap), ("_fadeImage", fade), ("_chapterUI", chapterUI), ("_optionToggle", option),
                ("_dreamy", dreamy.gameObject), ("_title", title.transform));
            return (chapter, map, canvas);
        }

        /// <summary>A chapter button of Dreamy: children 0 frame, 1 icon, 2 "new" badge, 3 title, 4 mark.</summary>
        public static Button ChapterButton(int i, Transform parent)
        {
            var button = Kit.Button("Chapter" + i + "Button", parent);
            Kit.Image("Frame", button);
            Kit.Image("Icon", button, Kit.Sprite("chapter" + i));
            Kit.Image("New", button, Kit.Sprite("new"));
            Kit.Text("Name", button, "Chapter " + i);
            Kit.Image("Mark", button);
            return button;
        }

        /// <summary>A toggle whose child 1 is its icon.</summary>
        static Toggle IconToggle(string name, Transform parent)
        {
            var toggle = Kit.Toggle(name, parent);
            Kit.Image("Back", toggle);
            Kit.Image("Icon", toggle);
            return toggle;
        }

        /// <summary>The Skip button shown when the map is passed through.</summary>
        static GameObject Skip(Chapter chapter, GameObject canvas)
        {
            var skip = Kit.Button("SkipButton", canvas, active: false);
            Kit.Wire(skip, chapter.SkipButton);
            return skip.gameObject;
        }

        public static void Chapter1()
        {
            var (chapter, map, canvas) = Build<Chapter1>("Entrance StopFromMain Pass Stop Exit", 10001);
            var character = Kit.Obj("Character", map);
            character.AddComponent<UnityEngine.Rendering.SortingGroup>();
            Set(chapter, ("_mainBackground", Kit.Obj("MainBackground", map, active: false)), ("_monster", Kit.Obj("Monster", map)),
                ("_bird", Kit.Obj("Bird", map)), ("_character", character), ("_skipButton", Skip(chapter, canvas)),
                ("_fingerImage", Kit.Image("Finger", canvas, alpha: 0f, active: false)));
        }

        public static void Chapter2()
        {
            var (chapter, map, canvas) = Build<Chapter2>("Entrance Stop Pass Exit", 10002, 10003, 10004);
            Set(chapter, ("_monster", Kit.Obj("Monster", map)), ("_character", Kit.Obj("Character", map).transform),
                ("_chairFace", Kit.Renderer("ChairFace", map, Kit.Sprite("chair_face"))), ("_chairGoodfaceSpirte", Kit.Sprite("chair_good_face")),
                ("_chiffonierFace", Kit.Renderer("ChiffonierFace", map, Kit.Sprite("chiffonier_face"))), ("_goodChiffonierFaceSprite", Kit.Sprite("chiffonier_good_face")),
                ("_skipButton", Skip(chapter, canvas)));
        }

        public static void Chapter3()
        {
            var (chapter, map, _) = Build<Chapter3>("Entrance Stop Exit", 10005, 10006, 10007, 10008);
            Set(chapter, ("_character", Kit.Obj("Character", map).transform), ("_monsterBody", Kit.Obj("MonsterBody", map)), ("_monsterHead", Kit.Obj("MonsterHead", map)));
        }

        public static void Chapter4()
        {
            var (chapter, map, canvas) = Build<Chapter4>("EntranceFromMain StopFromMain Pass Entrance Stop Exit", 20001, 20002, 20003);
            Set(chapter, ("_mainBackground", Kit.Obj("MainBackground", map, active: false)), ("_bird", Kit.Obj("Bird", map)),
                ("_character", Kit.Obj("Character", map).transform), ("_skipButton", Skip(chapter, canvas)),
                ("_bear", Kit.Obj("Bear", map)), ("_monster", Kit.Obj("Monster", map)));
        }

        public static void Chapter5()
        {
            var (chapter, map, _) = Build<Chapter5>("Entrance Stop Exit", 20004, 20005, 20006);
            Set(chapter, ("_character", Kit.Renderer("Character", map, Kit.Sprite("girl")).transform), ("_monsterSprite", Kit.Sprite("monster")));
        }

        public static void Chapter6()
        {
            var (chapter, map, canvas) = Build<Chapter6>("EntranceFromMain StopFromMain Pass Entrance Stop Exit", 30001, 30002);
            Set(chapter, ("_mainBackground", Kit.Obj("MainBackground", map, active: false)), ("_bird", Kit.Obj("Bird", map)),
                ("_character", Kit.Obj("Character", map).transform), ("_flowers", Kit.Obj("Flowers", map, active: false)),
                ("_skipButton", Skip(chapter, canvas)));
        }

        public static void Chapter7()
        {
            var (chapter, map, _) = Build<Chapter7>("Entrance Stop", 30003, 30004);
            Kit.Set(chapter, "_character", Kit.Obj("Character", map).transform);
        }
    }
}
