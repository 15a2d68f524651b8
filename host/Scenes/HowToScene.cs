// The HowTo scene: the tutorial's twelve steps and its success board as pages of HowTo, the mock
// 5x5 board (25 tiles, 5 row and 5 column number tags) that steps 4 to 12 colour, and the prev,
// next and close buttons, as the scene file would hold them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Builds the tutorial scene in code: a camera and canvas, a hidden mock board of 25 tiles with
    /// five row and five column number tags, the shared Prev, Next and Close buttons, and one
    /// inactive page per step followed by a success board. Each page gets its step component
    /// together with its own images and boxes, the HowTo instance, and the shared buttons or the
    /// board where that step needs them. Pages are collected in creation order and handed to HowTo
    /// as its steps, so that order is the order the tutorial runs. HowTo is created before any page
    /// because every step receives it.
    /// </summary>
    static class HowToScene
    {
        /// <summary>
        /// Each string becomes the Number text of one tag, in order, with a two-number clue kept in
        /// one tag as "1 2". The row clues add up to 2+3+3+4+3 = 15 filled tiles and the column
        /// clues to 5+2+3+3+2 = 15, so the two sets describe the same count of filled tiles on the
        /// 5x5 board.
        /// </summary>
        static readonly string[] RowClues = { "2", "3", "1 2", "1 3", "1 2" };
        static readonly string[] ColumnClues = { "5", "2", "3", "3", "2" };
        static readonly Color Pink = new Color32(222, 141, 194, 255);

        /// <summary>A step's boxes in the order it checks them; the ones it does not check take no taps.</summary>
        static Transform Boxes(Object page, int count, bool active, params int[] checkedBoxes)
        {
            // The container takes the caller's active flag: Steps 1 to 3 pass false and the board
            // steps pass true.
            var boxes = Kit.Obj("Boxes", page, active);
            // With no checked indices every box is active; otherwise only the listed ones are. For
            // example, Boxes(step6, 2, true, 1) makes Box0 and Box1 with only Box1 active, and
            // Boxes(step8, 5, true, 2, 3, 4) activates Box2 to Box4.
            for (int i = 0; i < count; i++)
                Kit.Add<PixelBox>(Kit.Image("Box" + i, boxes).gameObject, ("changingColor", Pink),
                    ("isActive", checkedBoxes.Length == 0 || System.Array.IndexOf(checkedBoxes, i) >= 0));
            return boxes.transform;
        }

        /// <summary>
        /// Creates count images named name0, name1 and so on, each with fillAmount 0, so every one
        /// starts with none of its fill shown.
        /// </summary>
        static Image[] Images(string name, Object page, int count)
        {
            var images = new Image[count];
            for (int i = 0; i < count; i++) { images[i] = Kit.Image(name + i, page); images[i].fillAmount = 0f; }
            return images;
        }

        /// <summary>
        /// Objects start at scale zero, which makes them invisible without being deactivated.
        /// </summary>
        static Transform[] Zero(string name, Object page, int count)
        {
            var list = new Transform[count];
            for (int i = 0; i < count; i++) { list[i] = Kit.Obj(name + i, page).transform; list[i].localScale = Vector3.zero; }
            return list;
        }

        /// <summary>
        /// Makes one tag per clue, so the five-entry arrays give five row tags and five column
        /// tags, each with a Back image and a Number text.
        /// </summary>
        static Transform Tags(string name, Object parent, string[] clues)
        {
            var tags = Kit.Obj(name, parent);
            for (int i = 0; i < clues.Length; i++)
            {
                var tag = Kit.Obj("Tag" + i, tags);
                Kit.Image("Back", tag);
                Kit.Text("Number", tag, clues[i]);
            }
            return tags.transform;
        }

        /// <summary>
        /// Order matters here: the board, the buttons and HowTo must exist before the pages that
        /// reference them, and the pages list is given to HowTo only after every page has been
        /// added to it.
        /// </summary>
        public static void Build()
        {
            var cam = Kit.MainCamera();
            var canvas = Kit.Canvas();

            // The mock board, hidden until Step5 shows it.
            var ingame = Kit.Obj("Ingame", canvas, active: false);
            var tiles = Kit.Obj("Tiles", ingame).transform;
            for (int i = 0; i < 25; i++) Kit.Image("Tile" + i, tiles);
            var rows = Tags("RowTags", ingame, RowClues);
            var columns = Tags("ColumnTags", ingame, ColumnClues);
            // Hint copies these three pairs into the field list of every board step, so Steps 5 to
            // 12 all point at the same tiles and tag objects.
            var board = new (string, object)[] { ("tiles", tiles), ("horizontalNumberTags", rows), ("verticalNumberTags", columns) };

            var prev = Kit.Button("Prev", canvas);
            // Prev and Next start at scale zero; steps 1, 2, 4 and 5 receive Prev's transform and
            // Step4 receives Next's.
            prev.transform.localScale = Vector3.zero;
            var next = Kit.Button("Next", canvas);
            next.transform.localScale = Vector3.zero;
            var close = Kit.Button("Close", canvas);

            var pages = new List<GameObject>();
            // Each page starts inactive and is appended to pages the moment it is made, which
            // fixes its place in the step order.
            GameObject Page(string name) { var p = Kit.Obj(name, canvas, active: false); pages.Add(p); return p; }
            var howTo = Kit.Add<HowTo>(Kit.Obj("HowTo"), ("uiCamera", cam), ("uiCanvasScaler", canvas), ("prevButton", prev), ("nextButton", next));

            // Steps 1 to 3: a row of five boxes of their own with text, frame and number tag.
            for (int n = 1; n <= 3; n++)
            {
                var page = Page("Step" + n);
                var fields = new List<(string, object)>
                {
                    ("howTo", howTo), ("stepTextImage", Kit.Image("StepText", page, alpha: 0f)),
                    ("completeTextImage", Kit.Image("CompleteText", page, alpha: 0f)), ("frameImage", Kit.Image("Frame", page, alpha: 0f)),
                    ("numberTagImage", Kit.Image("NumberTag", page, alpha: 0f)), ("boxes", Boxes(page, 5, false)),
                };
                // Step1 gets an arrow, while Steps 2 and 3 get two check images instead.
                if (n == 1) fields.Add(("arrowImage", Kit.Image("Arrow", page, active: false)));
                else fields.Add(("checkImages", new[] { Kit.Image("Check0", page, alpha: 0f), Kit.Image("Check1", page, alpha: 0f) }));
                // Only Steps 1 and 2 receive the Prev button; Step3 gets none.
                if (n < 3) fields.Add(("prevButton", prev.transform));
                if (n == 1) Kit.Add<Step1>(page, fields.ToArray());
                else if (n == 2) Kit.Add<Step2>(page, fields.ToArray());
                else Kit.Add<Step3>(page, fields.ToArray());
            }

            var step4 = Page("Step4");
            Kit.Add<Step4>(step4, ("howTo", howTo), ("stepTextImage", Kit.Image("StepText", step4, alpha: 0f)),
                ("nextTextImage", Kit.Image("NextText", step4, alpha: 0f)), ("noAnswerImage", Kit.Image("NoAnswer", step4, alpha: 0f)),
                ("noAnswerTextImage", Kit.Image("NoAnswerText", step4, alpha: 0f)), ("nextButton", next.transform),
                ("ingame", ingame), ("prevButton", prev.transform));

            // Steps 5 to 12 on the mock board: the boxes lie over the line each step solves.
            (string, object)[] Hint(GameObject page, int count, params (string, object)[] more)
            {
                // Starts from the shared board pairs plus HowTo. A count of 1 adds single circle,
                // line and circle-number objects under singular names, 2 adds two-element arrays
                // under plural names, and 0 adds none, which is why Step12 passes its own
                // circleImages through more.
                var fields = new List<(string, object)>(board) { ("howTo", howTo) };
                if (count == 1)
                {
                    fields.Add(("circleImage", Images("Circle", page, 1)[0]));
                    fields.Add(("lineImage", Images("Line", page, 1)[0]));
                    fields.Add(("circleNumberImage", Zero("CircleNumber", page, 1)[0]));
                }
                else if (count == 2)
                {
                    fields.Add(("circleImages", Images("Circle", page, 2)));
                    fields.Add(("lineImages", Images("Line", page, 2)));
                    fields.Add(("circleNumberImages", Zero("CircleNumber", page, 2)));
                }
                fields.AddRange(more);
                return fields.ToArray();
            }
            Image Arrow(GameObject page) => Kit.Image("Arrow", page, active: false);

            var step5 = Page("Step5");
            Kit.Add<Step5>(step5, Hint(step5, 1, ("arrowImage", Arrow(step5)), ("boxes", Boxes(step5, 5, true)),
                ("ingame", ingame), ("prevButton", prev.transform)));
            var step6 = Page("Step6");
            Kit.Add<Step6>(step6, Hint(step6, 1, ("arrowImage", Arrow(step6)), ("boxes", Boxes(step6, 2, true, 1))));
            var step7 = Page("Step7");
            Kit.Add<Step7>(step7, Hint(step7, 1, ("arrowImage", Arrow(step7)), ("boxes", Boxes(step7, 3, true, 1, 2))));
            var step8 = Page("Step8");
            Kit.Add<Step8>(step8, Hint(step8, 2, ("arrowImage", Arrow(step8)), ("boxes", Boxes(step8, 5, true, 2, 3, 4)),
                ("checkImage", Images("Check", step8, 1)[0]), ("blankImage", Zero("Blank", step8, 1)[0])));
            var step9 = Page("Step9");
            // Step9 has its own Next button, inactive, instead of the shared one.
            var next9 = Kit.Button("Next", step9, active: false);
            // The button is wired to two HowTo methods.
            Kit.Wire(next9, howTo.Next);
            Kit.Wire(next9, howTo.NextButton);
            Kit.Add<Step9>(step9, Hint(step9, 2, ("checkImage", Images("Check", step9, 1)[0]),
                ("blankImage", Zero("Blank", step9, 1)[0]), ("nextButton", next9.transform)));
            var step10 = Page("Step10");
            Kit.Add<Step10>(step10, Hint(step10, 1, ("arrowImage", Arrow(step10)), ("boxes", Boxes(step10, 4, true, 2))));
            var step11 = Page("Step11");
            Kit.Add<Step11>(step11, Hint(step11, 2, ("arrowImage", Arrow(step11)), ("boxes", Boxes(step11, 5, true, 3, 4)),
                ("blankImage", Zero("Blank", step11, 1)[0])));
            var step12 = Page("Step12");
            // Step12's single PixelBox gets no isActive value from this code, unlike the boxes
            // made by Boxes.
            var box = Kit.Add<PixelBox>(Kit.Image("Box", step12).gameObject, ("changingColor", Pink));
            Kit.Add<Step12>(step12, Hint(step12, 0, ("circleImages", Images("Circle", step12, 2)), ("pixelBox", box)));

            // The last page: the same success board as Ingame's, in its HowTo branch.
            var success = Page("SuccessBoard");
            ((RectTransform)success.transform).sizeDelta = new Vector2(1080, 1920);
            Kit.Add<SuccessBoard>(success,
                ("sizeTextSprites", new[] { Kit.Sprite("size_10"), Kit.Sprite("size_15"), Kit.Sprite("size_20") }),
                ("sizeTextImage", Kit.Image("SizeText", success)), ("resultImage", Kit.Image("Result", success)),
                ("resultText", Kit.Text("ResultText", success)), ("effectImage", Kit.Image("Effect", success, alpha: 0f).transform),
                ("listButton", Kit.Button("List", success).transform), ("nextButton", Kit.Button("Next", success).transform),
                ("reviewPopup", Kit.Obj("ReviewPopup", success, active: false)));

            // pages now holds 13 entries: Step1 to Step12 and then SuccessBoard.
            Kit.Set(howTo, "steps", pages);
            // The Close button is the only shared button wired here, to CloseBotton.
            Kit.Wire(close, howTo.CloseBotton);
        }
    }
}
