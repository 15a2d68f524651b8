// The story's other scenes: the cut scenes, the ending and the collection book, with the clips
// their Animators play; and the animated illustration of each story image, the prefab
// `Prefab/{key}` that the stage popup loads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    static class StoryScenes
    {
        /// <summary>The story images in the order of imgInfo's story atlas, one page each in the book.</summary>
        static IEnumerable<int> StoryKeys => ImageInfoManager.Instance.bigImageInfoContainer.Keys;

        /// <summary>Each illustration is a placeholder with its Animator (bool IsStart).</summary>
        public static void RegisterPrefabs()
        {
            foreach (var key in StoryKeys)
                Resources.prefabBuilders["Prefab/" + key] = () =>
                {
                    var go = new GameObject(key.ToString());
                    go.AddComponent<Animator>();
                    return go;
                };
        }

        /// <summary>A popup (a Popup script or a subclass): a backdrop and one board, closed (scale 0) until opened.</summary>
        public static T Popup<T>(string name, Object parent, bool active = false) where T : Popup
        {
            var panel = Kit.Obj(name, parent, active);
            var backdrop = Kit.Image("Background", panel, alpha: 0f);
            var board = Kit.Obj("Board", panel);
            board.transform.localScale = Vector3.zero;
            return Kit.Add<T>(panel, ("backgroundImage", backdrop), ("_boards", new[] { board.transform }));
        }

        public static void Set(object target, params (string field, object value)[] fields)
        {
            foreach (var (field, value) in fields) Kit.Set(target, field, value);
        }

        public static Image Fade(Object canvas, Color color)
        {
            var fade = Kit.Image("Fade", canvas);
            fade.color = color;
            return fade;
        }

        /// <summary>A cut scene: its script on an object whose Animator plays "Start" once the scene has faded in.</summary>
        static (T, GameObject canvas) CutScene<T>(params (float, string, object)[] events) where T : UIManager
        {
            Kit.MainCamera();
            var canvas = Kit.Canvas();
            var fade = Fade(canvas, Color.black);
            var go = Kit.Obj(typeof(T).Name);
            var animator = go.AddComponent<Animator>();
            animator.enabled = false;
            animator.AddClip("Start", events);
            return (Kit.Add<T>(go, ("_fadeImage", fade)), canvas);
        }

        public static void CutScene1()
        {
            var (scene, canvas) = CutScene<CutScene1>((1f, "PlaySFXLoop", "Foot"), (1f, "MoveCameraPosDown", 2f), (4f, "StopSFX", "Foot"), (5f, "MoveNextScene", null));
            var skip = Kit.Button("SkipButton", canvas);
            Kit.Wire(skip, scene.SkipButton);
            Kit.Set(scene, "_skipButton", skip.gameObject);
        }

        public static void CutScene2()
        {
            var (scene, canvas) = CutScene<CutScene2>((1f, "MoveCameraPosToLeft", 3f), (5f, "MoveNextScene", null));
            Kit.Wire(Kit.Button("SkipButton", canvas), scene.SkipButton);
        }

        public static void CutScene3() =>
            CutScene<CutScene3>((1f, "MoveCameraPosToCenter", 2f), (3f, "MoveCameraPosToLeft", 2f), (6f, "MoveNextScene", null));

        /// <summary>The ending fades in from white; its clip ends by going back to the chapter.</summary>
        public static void Ending()
        {
            Kit.MainCamera();
            var fade = Fade(Kit.Canvas(), Color.white);
            var go = Kit.Obj("EndingAnimation");
            var animator = go.AddComponent<Animator>();
            animator.enabled = false;
            animator.AddClip("Start", (2f, "PlaySFXOnce", "GetIllust"), (8f, "MovePrevScene", null));
            Kit.Add<global::AnimationEvent>(go, ("_fadeImage", fade));
            Kit.Add<Ending>(Kit.Obj("Ending"), ("_fadeImage", fade), ("_animator", animator));
        }

        /// <summary>One page per story image (child 0 named by its key, with its Animator; child 1 the cover) and a dot each.</summary>
        public static void CollectionBook()
        {
            Kit.MainCamera();
            var canvas = Kit.Canvas();
            var book = Kit.Obj("Book", canvas);
            var pages = Kit.Obj("Pages", book);
            var dots = Kit.Obj("Pagination", book);
            var dotGroup = dots.AddComponent<ToggleGroup>();
            foreach (var key in StoryKeys)
            {
                var page = Kit.Obj("Page" + key, pages);
                Kit.Obj(key.ToString(), page).AddComponent<Animator>();
                Kit.Image("Cover", page, Kit.Sprite("cover"));
                Kit.Toggle("Dot", dots, group: dotGroup);
            }
            var popup = Popup<AfterStoryPopup>("AfterStoryPopup", canvas);
            var board = popup._boards[0];
            Kit.Set(popup, "_descText", Kit.Text("Desc", board));
            Kit.Wire(Kit.Button("CloseButton", board), popup.CloseButton);

            var script = Kit.Add<CollectionBook>(Kit.Obj("CollectionBook"),
                ("_pages", pages.transform), ("_paination", dots.transform),
                ("_effectImage", Kit.Image("Effect", book, alpha: 0f)),
                ("_storyTitleText", Kit.Text("Title", book)), ("_storyBodyText", Kit.Text("Body", book)), ("_pageText", Kit.Text("PageText", book)),
                ("_nextButton", Kit.Button("NextButton", book)), ("_prevButton", Kit.Button("PrevButton", book)),
                ("_afterStoryButton", Kit.Button("AfterStoryButton", book, active: false)), ("_closeButton", Kit.Button("CloseButton", book)),
                ("_afterStoryPopup", popup.gameObject), ("_fadeImage", Fade(canvas, Color.black)));
            Kit.Add<TouchSlide>(pages, ("_collectionBook", script));
        }
    }
}
