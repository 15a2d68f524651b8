/*
 * Plays puzzles of the Ingame scene through the Puzzle helper and the host. Cells are painted by
 * tap, mouse drag, finger, control pad and magnifier, and the tests check the saved string of each
 * board, the clue texts, the board texture's pixels, the hearts text, GameManager and UserDatabase
 * state and which boards open. The save is keyed "1001" or "2001" for those puzzles and key_grid,
 * as "1005_1" or "10001_11", for the other boards used. It holds one digit per cell, column by
 * column, so Row gathers one digit from each column and Column reads a run of N. Tests that reload
 * Ingame with SceneManager.LoadScene wait 0.1 so its Start reads GameManager again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class IngameTests
    {
        /// <summary>
        /// Clues that need nothing, and clues of completed lines, come wrapped in this grey colour
        /// tag.
        /// </summary>
        const string Off = "<Color=#999999FF>";

        [Fact]
        public void J18_APuzzleFromMainShowsItsCluesTakesTapsDragsAndAFingerAndSavesItsClear()
        {
            var p = new Puzzle(1001);
            // 1001 is a frame with a 2x2 block in its middle, and an empty edge all round.
            Assert.Equal(new[] { Off + "0</Color>", "8", "1 1", "1 1", "1 2 1", "1 2 1", "1 1", "1 1", "8", Off + "0</Color>" }, p.Clues("HorizontalTags"));
            // Column clues separate their runs with newlines where row clues use spaces.
            Assert.Equal(new[] { Off + "0</Color>", "8", "1\n1", "1\n1", "1\n2\n1", "1\n2\n1", "1\n1", "1\n1", "8", Off + "0</Color>" }, p.Clues("VerticalTags"));

            // In paint mode one tap and a drag fill cells 1 to 8 of row 1, its whole run of eight;
            // cells 0 and 9 read 2, the X mark.
            p.Tap(1, 1);
            p.Drag(2, 1, 8, 1);
            Assert.Equal("2111111112", p.Row("1001", 1));
            Assert.Equal(Off + Off + "8</Color></Color>", p.Clues("HorizontalTags")[1]);

            // XToggle switches taps and drags to X marking; the later CheckToggle click switches
            // back to filling.
            p.game.Run("click Canvas/Bottom/CheckAndXToggles/XToggle");
            p.Tap(3, 3);
            p.Drag(2, 2, 7, 2);
            Assert.Equal("2000000002", p.Row("1001", 2));
            p.game.Run("click Canvas/Bottom/CheckAndXToggles/CheckToggle");
            // A finger that begins and ends on (1, 2) fills it like a tap; row 2 then reads X
            // across cells 2 to 7 and empty at 8, the other cell of its clue.
            p.Touch("began", 1, 2);
            p.Touch("ended", 1, 2);
            Assert.Equal("2122222202", p.Row("1001", 2));
            Assert.Equal(2, p.Saved("1001", 3, 3));
            // A finger moved from (1, 3) to (1, 8) fills up column 1; with cells 1 and 2 already
            // filled, the column holds its run of eight between two X marks, read bottom up.
            p.Touch("began", 1, 3);
            p.Touch("moved", 1, 8);
            p.Touch("moved", 1, 8);
            p.Touch("ended", 1, 8);
            Assert.Equal("2111111112", p.Column("1001", 1));

            // Solving removes the board's save, adds its key to ClearKeys and records the clear in
            // the user record.
            p.Solve();
            Assert.False(PlayerPrefs.HasKey("1001"));
            Assert.Contains("1001", GameManager.Instance.ClearKeys);
            UserDatabase.userData = null; // read back from the saved record
            Assert.True(UserDatabase.userData.mapData[1001].bClear);
            // The success board is still hidden 0.9 seconds after the last paint and shown by 1.1
            // seconds.
            p.game.Run("wait 0.9");
            Assert.False(p.game.Find("Canvas/SuccessBoard").activeInHierarchy);
            p.game.Run("wait 0.2");
            Assert.True(p.game.Find("Canvas/SuccessBoard").activeInHierarchy);
            Play.NoErrors();
        }

        [Fact]
        public void J18_ABoardOfAChapterPictureIsCutFromTheStoryImageAndItsDivisionSaved()
        {
            // Board 11 of the first story picture: a ring of one colour round a core of another.
            var p = new Puzzle(10001, "Chapter1", 11);
            // This board's row clues with their grey tags stripped, bottom row first; rows 2 and 7
            // need a run of four.
            Assert.Equal(new[] { "0", "0", "4", "6", "6", "6", "6", "4", "0", "0" }, p.Clues("HorizontalTags").Select(t => t.Replace(Off, "").Replace("</Color>", "")));
            // Filling cells 3 to 6 completes row 2, and its other cells read X.
            p.Drag(3, 2, 6, 2);
            Assert.Equal("2221111222", p.Row("10001_11", 2));

            p.Solve();
            Assert.False(PlayerPrefs.HasKey("10001_11"));
            // Only this board's key, board index included, is added; one finished board marks its
            // division but not the picture as clear, and no achievement is reported.
            Assert.Equal(new[] { "10001_11" }, GameManager.Instance.ClearKeys);
            UserDatabase.userData = null;
            Assert.True(UserDatabase.userData.mapData[10001].completeDivision[11]);
            Assert.False(UserDatabase.userData.mapData[10001].bClear);
            Assert.Contains("Canvas/SuccessBoard/ResultText: \"1 / 3\"", p.game.Run("wait 3"));
            Assert.Empty(Social.reported);

            // Next opens the following board of the same picture, index 12, still returning to
            // Chapter1.
            p.game.Run("click Canvas/SuccessBoard/Next");
            Assert.Equal(("Ingame", 12, "Chapter1"), (p.game.Scene, GameManager.Instance.GridIndex, GameManager.Instance.PrevSceneName));
            Play.NoErrors();
        }

        [Fact]
        public void J19_AWrongPaintCostsALifeOnceAndTheLastOneDeletesTheSaveAndOpensTheFailBoard()
        {
            var p = new Puzzle(1001);
            // The 24 empty cells of rows 2, 3, 6 and 7 from x = 2 to 7, listed row by row; a tap
            // on any of them is a wrong fill.
            var blanks = (from y in new[] { 2, 3, 6, 7 } from x in Enumerable.Range(2, 6) select (x, y)).ToList();
            // With lives on, the first wrong fill takes the count from 10 to 9; tapping it again
            // costs nothing and leaves it at 3, and a second tap on a right fill leaves it filled.
            p.Tap(2, 2);
            Assert.Equal("X 9", p.Text("Canvas/Heart/HeartCount"));
            p.Tap(2, 2);
            p.Tap(1, 1);
            p.Tap(1, 1);
            Assert.Equal((3, 1), (p.Saved("1001", 2, 2), p.Saved("1001", 1, 1)));
            // A drag from (7, 3) leftward stops at its first cell, the wrong one: only that cell
            // reads 3, and one life goes.
            p.Drag(7, 3, 2, 3);
            Assert.Equal(("2000000302", "X 8"), (p.Row("1001", 3), p.Text("Canvas/Heart/HeartCount")));

            // Skipping (2, 2), already wrong, these eight taps are (3..7, 2) and (2..4, 3), which
            // spend the last eight lives; at zero the save is deleted.
            foreach (var (x, y) in blanks.Skip(1).Take(8)) p.Tap(x, y);
            Assert.Equal("X 0", p.Text("Canvas/Heart/HeartCount"));
            Assert.False(PlayerPrefs.HasKey("1001"));
            // The fail board shows between 0.9 and 1.1 seconds later; Retry reloads the puzzle
            // with ten lives.
            p.game.Run("wait 0.9");
            Assert.False(p.game.Find("Canvas/FailBoard").activeInHierarchy);
            p.game.Run("wait 0.2");
            Assert.Contains("sprite=size_10", p.game.Run("dump Canvas/FailBoard/SizeText"));
            p.game.Run("click Canvas/FailBoard/Retry");
            p.game.Run("wait 0.1");
            Assert.Equal(("Ingame", "X 10"), (p.game.Scene, p.Text("Canvas/Heart/HeartCount")));

            // Ten wrong taps fail the puzzle from full lives; List then goes to Main, with Ingame
            // as the previous scene.
            foreach (var (x, y) in blanks.Take(10)) p.Tap(x, y);
            p.game.Run("wait 1.1");
            p.game.Run("click Canvas/FailBoard/List");
            Assert.Equal(("Main", "Ingame"), (p.game.Scene, GameManager.Instance.PrevSceneName));
            Play.NoErrors();
        }

        [Fact]
        public void J20_ProgressIsSavedPerBoardRestoredWithItsWrongFillsCountedAgainAndReset()
        {
            // The second board of 1005: a band running down from the top left corner.
            var p = new Puzzle(1005, grid: 1);
            // The two-cell run at the right of row 0 completes the row, and a wrong tap at (0, 5)
            // costs one life.
            p.Drag(8, 0, 9, 0);
            p.Tap(0, 5);
            Assert.Equal(("2222222211", 3, "X 9"), (p.Row("1005_1", 0), p.Saved("1005_1", 0, 5), p.Text("Canvas/Heart/HeartCount")));
            p.game.Run("wait 1");
            p.game.Run("click Canvas/Options/Board/Back"); // the first-time walkthrough has the options open
            Assert.Equal(("Main", "Ingame", false), (p.game.Scene, GameManager.Instance.PrevSceneName, GameManager.Instance.IsNormalBigClear));

            // Reopened from Main, the board's save brings back its fills, drawn dark, and its
            // wrong fill, drawn with the fail texture's centre pixel, and the lost life is counted
            // again.
            GameManager.Instance.PrevSceneName = "Main";
            SceneManager.LoadScene("Ingame");
            p.game.Run("wait 0.1");
            Assert.Equal("X 9", p.Text("Canvas/Heart/HeartCount"));
            // Pixel samples the middle of each 30-pixel cell of the board texture.
            Assert.Equal((Color)new Color32(30, 30, 30, 255), p.Pixel(8, 0));
            Assert.Equal(Resources.Load<Texture2D>("fail").GetPixel(15, 15), p.Pixel(0, 5));

            // Reset from the options reloads the board with ten lives, deletes its save and leaves
            // cell (8, 0) transparent.
            p.game.Run("wait 1");
            p.game.Run("click Canvas/OptionToggle");
            p.game.Run("click Canvas/Options/Board/Reset");
            p.game.Run("wait 0.1");
            Assert.Equal(("Ingame", "X 10"), (p.game.Scene, p.Text("Canvas/Heart/HeartCount")));
            Assert.False(PlayerPrefs.HasKey("1005_1"));
            Assert.Equal(0f, p.Pixel(8, 0).a);
            Play.NoErrors();
        }

        [Fact]
        public void J21_TwoFingersZoomTheBoardBetweenOneAndOneAndAHalfOneFingerPansItAndTheTutorialShowsOnce()
        {
            // Category 15 gives a board of fifteen cells a side, so (7, 7) is its middle cell; the
            // two fingers start 100 pixels either side of it.
            var p = new Puzzle(2001, category: "15");
            var tutorial = p.game.Find("Canvas/ZoomTuto");
            var scale = p.Tiles.transform;
            Vector2 centre = p.Screen(7, 7), apart = new Vector2(100, 0);
            float left = p.Tiles.bounds.min.x;
            // Spreading the fingers to 200 pixels either side gives scale 1.33 and moves the zoom
            // tutorial to step 1; wider spreads stop at 1.5, where guide numbers appear on the
            // board.
            p.game.Touch("began", centre - apart, centre + apart);
            p.game.Touch("moved", centre - apart * 2, centre + apart * 2);
            Assert.Equal((1.33f, 1), ((float)System.Math.Round(scale.localScale.x, 2), tutorial.GetComponent<Animator>().GetInteger("Step")));
            p.game.Touch("moved", centre - apart * 3, centre + apart * 3);
            p.game.Touch("moved", centre - apart * 4, centre + apart * 4);
            p.game.Touch("ended", centre - apart * 4, centre + apart * 4);
            Assert.Equal(1.5f, scale.localScale.x);
            Assert.Contains("GuideNumber(Clone) text=\"5\"", p.game.Run("dump Board"));

            // A one-finger drag to the right pans the zoomed board only until its left edge is
            // back where it was at scale 1, checked to three decimals; the pan also moves the
            // tutorial to step 2.
            var frame = p.Tiles.bounds;
            p.Touch("began", 3, 7);
            p.game.Touch("moved", p.Screen(3, 7) + new Vector2(30, -20));
            p.game.Touch("moved", p.Screen(3, 7) + new Vector2(400, -20));
            p.game.Touch("ended", p.Screen(3, 7));
            Assert.Equal(2, tutorial.GetComponent<Animator>().GetInteger("Step"));
            Assert.True(p.Tiles.bounds.min.x > frame.min.x);
            Assert.Equal(left, p.Tiles.bounds.min.x, 3);
            // Holding a finger still for 0.25 seconds and lifting it fills the cell and closes the
            // tutorial.
            p.Touch("began", 3, 7);
            p.game.Run("wait 0.25");
            p.Touch("ended", 3, 7);
            Assert.False(tutorial.activeSelf);
            Assert.Equal(1, p.Saved("2001", 3, 7));

            // Closing the fingers from 400 to 100 pixels either side returns the scale to 1 and
            // removes the guide numbers; after a reload the tutorial stays hidden.
            p.game.Touch("began", centre - apart * 4, centre + apart * 4);
            for (int i = 3; i > 0; i--) p.game.Touch("moved", centre - apart * i, centre + apart * i);
            p.game.Touch("ended", centre - apart, centre + apart);
            Assert.Equal(1f, scale.localScale.x);
            Assert.DoesNotContain("GuideNumber", p.game.Run("dump Board"));
            SceneManager.LoadScene("Ingame");
            p.game.Run("wait 0.1");
            Assert.False(p.game.Find("Canvas/ZoomTuto").activeSelf);
            Play.NoErrors();
        }

        [Fact]
        public void J22_ThePadMovesAndWrapsTheCursorItsKeysPaintAndMarkItAndScrollModeStretchesALine()
        {
            var p = new Puzzle(1001);
            p.game.Run("click Canvas/Options/Board/ControlPad");
            p.game.Run("wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("ControlPad"));
            // The cursor starts at the top left cell, (0, 9); a finger on Left wraps it to (9, 9).
            Vector2 left = Camera.main.WorldToScreenPoint(p.game.Find("Canvas/Bottom/ControlPad/Left").transform.position);
            p.game.Touch("began", left);
            p.game.Touch("ended", left);
            // From (9, 9), Down and Left put the cursor on (8, 8), which CheckToggle fills; Down,
            // Left and XToggle then mark (7, 7), and Up with six Lefts brings the cursor to (1,
            // 8).
            p.Press("ControlPad/Down");
            p.Press("ControlPad/Left");
            p.Press("CheckAndXToggles/CheckToggle");
            Assert.Equal(1, p.Saved("1001", 8, 8));
            p.Press("ControlPad/Down");
            p.Press("ControlPad/Left");
            p.Press("CheckAndXToggles/XToggle");
            p.Press("ControlPad/Up");
            for (int i = 0; i < 6; i++) p.Press("ControlPad/Left");
            // In scroll mode nine Rights stretch a line from (1, 8) that CheckToggle fills,
            // completing row 8 and switching scroll mode back off.
            p.game.Run("click Canvas/Bottom/ScrollPadToggle");
            for (int i = 0; i < 9; i++) p.Press("ControlPad/Right");
            p.Press("CheckAndXToggles/CheckToggle");
            Assert.Equal(("2111111112", 2), (p.Row("1001", 8), p.Saved("1001", 7, 7)));
            Assert.Contains("ScrollPadToggle [off]", p.game.Run("dump Canvas/Bottom"));

            // With Fast chosen, ControlPadSpeed becomes 2, and after a Left and a Down held 0.45
            // seconds the fill lands on (8, 5), the one new cell in column 8.
            p.game.Run("click Canvas/Options/Board/ControlPadOption/Fast");
            p.Press("ControlPad/Left");
            p.Press("ControlPad/Down", 0.45f);
            p.Press("CheckAndXToggles/CheckToggle");
            Assert.Equal((2, "2000010012"), (PlayerPrefs.GetInt("ControlPadSpeed"), p.Column("1001", 8)));
            // Choosing Right writes ControlPadPos 1 and, once the move is done, places the pad at
            // x 270 and the check and X toggles at x -270.
            p.game.Run("click Canvas/Options/Board/ControlPadOption/Right");
            p.game.Run("wait 1.1");
            Assert.Equal((1, 270f, -270f), (PlayerPrefs.GetInt("ControlPadPos"), p.game.Find("Canvas/Bottom/ControlPad").transform.localPosition.x, p.game.Find("Canvas/Bottom/CheckAndXToggles").transform.localPosition.x));
            // Paint, the fill mode before the pad was turned on, is still the mode once it is off.
            p.game.Run("click Canvas/Options/Board/ControlPad");
            p.game.Run("wait 1");
            p.Tap(2, 1);
            Assert.Equal(1, p.Saved("1001", 2, 1));
            Play.NoErrors();
        }

        [Fact]
        public void J23_TheMagnifierJumpsToATapPaintsAlongADragOfItsGlassAndOnlyMovesByItsHandle()
        {
            var p = new Puzzle(1001);
            p.game.Run("click Canvas/Options/Board/Magnify");
            p.game.Run("wait 0.6");
            var glass = p.game.Find("MagnifyCamera/Lens/Glass").transform;
            var handle = p.game.Find("MagnifyCamera/Lens/Handle").transform;
            // Turning on Magnify writes Magnifying 1; a tap or a drag on the board puts the glass
            // on the cell last touched while still painting.
            Assert.Equal(1, PlayerPrefs.GetInt("Magnifying"));

            p.Tap(1, 8);
            Assert.Equal(p.World(1, 8), (Vector2)glass.position);
            p.Drag(1, 8, 8, 8);
            Assert.Equal("2111111112", p.Row("1001", 8));
            Assert.Equal(p.World(8, 8), (Vector2)glass.position);

            // Moving the handle carries the glass by the same offset without painting, so the save
            // string is unchanged.
            string saved = PlayerPrefs.GetString("1001");
            Vector2 grip = (Vector2)handle.position - (Vector2)glass.position, to = p.World(4, 4) + grip;
            p.game.Mouse("down", handle.position.x, handle.position.y, true);
            p.game.Mouse("move", to.x, to.y, true);
            p.game.Mouse("up", to.x, to.y, true);
            Assert.Equal(p.World(4, 4), (Vector2)glass.position);
            Assert.Equal(saved, PlayerPrefs.GetString("1001"));
            Play.NoErrors();
        }

        [Fact]
        public void J24_TheWalkthroughShowsOnceAndTheOptionsWriteTheirPrefsAndRecheckTheBoard()
        {
            var p = new Puzzle(1001);
            // The first-run walkthrough is open 0.6 seconds in, and while it is, Escape does not
            // open the options.
            p.game.Run("wait 0.6");
            Assert.Contains("Frame", p.game.Run("dump Canvas/Tutorial/BGM"));
            p.game.Run("key Escape");
            Assert.False(p.game.Find("Canvas/OptionToggle").GetComponent<UnityEngine.UI.Toggle>().isOn);
            // Eight Nexts reach its cancel board, whose Close hides the walkthrough 0.6 seconds
            // later; Escape then opens the options.
            for (int i = 0; i < 8; i++) p.game.Run("click Canvas/Tutorial/Next");
            Assert.Contains("CancelTuto", p.game.Run("dump Canvas/Tutorial"));
            p.game.Run("click Canvas/Tutorial/CancelTuto/Board/Close");
            p.game.Run("wait 0.6");
            Assert.False(p.game.Find("Canvas/Tutorial").activeSelf);
            p.game.Run("key Escape");
            Assert.Contains("OptionToggle [on]", p.game.Run("dump Canvas"));

            // With the default options a filled row shows its picture colour; clicking each of the
            // six options turns it off, after which the completed clue has one grey tag, fills are
            // drawn in one grey, and the hearts are hidden.
            p.Drag(1, 1, 8, 1);
            Assert.Equal((Color)new Color32(200, 40, 40, 255), p.Pixel(1, 1));
            foreach (var option in new[] { "BGM", "SFX", "AutoCheck", "AutoFill", "MapColor", "Life" }) p.game.Run("click Canvas/Options/Board/" + option);
            Assert.Equal(Off + "8</Color>", p.Clues("HorizontalTags")[1]);
            Assert.Equal(new Color(0.2f, 0.2f, 0.2f), p.Pixel(1, 1));
            Assert.False(p.game.Find("Canvas/Heart").activeSelf);
            // Filling both cells of row 2's clue leaves the rest at 0 rather than X with these
            // options off.
            p.Tap(1, 2);
            p.Tap(8, 2);
            Assert.Equal("2100000012", p.Row("1001", 2));
            // Magnify is clicked on first, yet Magnifying reads 0 once ControlPad is on, so the
            // pad is expected to turn the magnifier off.
            p.game.Run("click Canvas/Options/Board/Magnify");
            p.game.Run("click Canvas/Options/Board/ControlPad");
            Assert.Equal("AutoCheck=0 AutoFill=0 BGM=0 ControlPad=1 LifeMode=0 Magnifying=0 MapColor=0 SFX=0",
                string.Join(" ", new[] { "AutoCheck", "AutoFill", "BGM", "ControlPad", "LifeMode", "Magnifying", "MapColor", "SFX" }.Select(k => k + "=" + PlayerPrefs.GetInt(k))));

            // After the reload the walkthrough does not come back and the options show the saved
            // prefs.
            SceneManager.LoadScene("Ingame");
            p.game.Run("wait 1");
            Assert.False(p.game.Find("Canvas/Tutorial").activeSelf);
            p.game.Run("click Canvas/OptionToggle");
            Assert.Contains("AutoCheck [off]", p.game.Run("dump Canvas/Options"));
            Assert.Contains("ControlPad [on]", p.game.Run("dump Canvas/Options"));
            Play.NoErrors();
        }

        [Fact]
        public void WithoutLivesFillsUndoWrongOnesBlockTheClearAndTurningLivesOnMakesThemFailures()
        {
            // The prefs are written before the first wait, so the puzzle opens with lives off and
            // one fill colour; bClear is set so that the later clear must add no key.
            var p = new Puzzle(1001, prefs: new[] { ("LifeMode", 0), ("MapColor", 0) });
            UserDatabase.userData.mapData[1001].bClear = true;
            var one = new Color(0.2f, 0.2f, 0.2f);
            // A wrong fill costs nothing and a second tap takes it back; with MapColor 0 fills are of one colour.
            p.Tap(2, 2);
            Assert.Equal((1, one, false), (p.Saved("1001", 2, 2), p.Pixel(2, 2), p.game.Find("Canvas/Heart").activeSelf));
            // With lives off a second tap on the wrong fill empties it.
            p.Tap(2, 2);
            Assert.Equal(0, p.Saved("1001", 2, 2));
            // A line dragged off the board runs to its edge; over a full line it clears it; a line
            // let go on the pen-cancel button is dropped.
            var offBoard = p.World(9, 8) + new Vector2(1, 0);
            // The drag is let go one unit past the right edge of the board; the line still fills
            // row 8 up to that edge, and cell 9 keeps its X.
            p.Mouse("down", 1, 8);
            p.game.Mouse("move", offBoard.x, offBoard.y, true);
            p.game.Mouse("move", offBoard.x, offBoard.y, true);
            p.game.Mouse("up", offBoard.x, offBoard.y, true);
            Assert.Equal("2111111112", p.Row("1001", 8));
            // Dragging over the same full run empties it.
            p.Drag(1, 8, 8, 8);
            Assert.Equal("2000000002", p.Row("1001", 8));
            // Clicking PenCancel before the release drops the line and hides the button.
            p.Mouse("down", 1, 1);
            p.Mouse("move", 8, 1);
            p.Mouse("move", 8, 1);
            p.game.Run("click Canvas/PenCancel");
            p.Mouse("up", 8, 1);
            Assert.Equal("2000000002", p.Row("1001", 1));
            Assert.False(p.game.Find("Canvas/PenCancel").activeSelf);

            // A wrong fill keeps the solved board from counting until lives turn it into a failure;
            // then the true colours come and the board, cleared before, adds no clear key.
            p.Tap(2, 2);
            // Solved with the wrong fill still at (2, 2), the board opens no success board within
            // 1.5 seconds and stays drawn in one grey.
            p.Solve();
            p.game.Run("wait 1.5");
            Assert.False(p.game.Find("Canvas/SuccessBoard").activeSelf);
            Assert.Equal(one, p.Pixel(1, 1));
            // Turning lives on makes that fill a failure and costs a life; the success board then
            // opens, the picture's colours come in, and ClearKeys stays empty.
            p.game.Run("click Canvas/Options/Board/Life");
            Assert.Equal((Resources.Load<Texture2D>("fail").GetPixel(15, 15), "X 9"), (p.Pixel(2, 2), p.Text("Canvas/Heart/HeartCount")));
            p.game.Run("wait 1.5");
            Assert.True(p.game.Find("Canvas/SuccessBoard").activeSelf);
            Assert.Equal((Color)new Color32(200, 40, 40, 255), p.Pixel(1, 1));
            Assert.Empty(GameManager.Instance.ClearKeys);
            Play.NoErrors();
        }

        [Fact]
        public void J25_TheSuccessBoardShowsTheResultReportsTheAchievementAndNextOffersThePictureBeforeThisOne()
        {
            // [1001 .. 1005] is one group of the list; all is cleared but 1003 and 1004. The list
            // is visited at four clears, and the fifth crosses no award (3, then 6), so Next looks
            // for a puzzle.
            var game = MainTests.Menu();
            PlayerPrefs.SetInt("Intro", 2);
            var map = UserDatabase.userData.mapData;
            map[1001].bClear = map[1002].bClear = true;
            map[1005].completeDivision = Enumerable.Repeat(true, 2).ToList();
            MainTests.Open(game, "JournyToggle");
            game.Click("Canvas/Journy/Board/Normal10Button");
            game.Run("wait 2.6");
            game.Click("Canvas/NormalUI/Board/ScrollView10/Content/Page0/Card3");
            var p = new Puzzle(game);
            // Card3 of the first page opens 1004, with a normal clear count of 4 noted on the way
            // in.
            Assert.Equal((1004, 4), (GameManager.Instance.ImageKey, GameManager.Instance.PrevNormalClearCount));
            p.Solve();
            // Clearing 1004 shows its name and the size_10 sprite on the success board and makes
            // exactly one achievement report.
            string shown = p.game.Run("wait 4");

            Assert.Contains("Canvas/SuccessBoard/ResultText: \"Puzzle 1004\"", shown);
            Assert.Contains("sprite=size_10", p.game.Run("dump Canvas/SuccessBoard/SizeText"));
            Assert.Contains("achievement: YOUR_ACHIEVEMENT_ID_10", shown);
            Assert.Single(Social.reported);
            // Next opens 1003, the one picture of the group still uncleared, again as from Main;
            // clearing it and choosing List sets IsNormalBigClear.
            p.game.Run("click Canvas/SuccessBoard/Next");
            Assert.Equal("Ingame", p.game.Scene);
            Assert.Equal((1003, 0, "Main"), (GameManager.Instance.ImageKey, GameManager.Instance.GridIndex, GameManager.Instance.PrevSceneName));

            p.game.Run("wait 0.1");
            p.Solve();
            p.game.Run("wait 2");
            p.game.Run("click Canvas/SuccessBoard/List");
            Assert.Equal(("Main", "Ingame"), (p.game.Scene, GameManager.Instance.PrevSceneName));
            Assert.True(GameManager.Instance.IsNormalBigClear);
            Play.NoErrors();
        }

        [Fact]
        public void J26_TheReviewPopupOpensOnExactlyTheTwentiethClearAndGoOpensTheStore()
        {
            var p = new Puzzle(1001);
            // Review is one short of 20, so this clear makes it 20 and opens the review popup; Go
            // answers with an open-url line for the game's store page, and the popup closes within
            // 0.5 seconds.
            PlayerPrefs.SetInt("Review", 19);
            p.Solve();
            p.game.Run("wait 3");
            Assert.Contains("Text text=\"PLEASE WRITE REVIEW THIS GAME.\"", p.game.Run("dump Canvas/ReviewPopup"));
            Assert.Equal(20, PlayerPrefs.GetInt("Review"));
            Assert.Equal("open url: https://play.google.com/store/apps/details?id=com.example.puzzlegame", p.game.Run("click Canvas/ReviewPopup/Board/Go"));
            p.game.Run("wait 0.5");
            Assert.False(p.game.Find("Canvas/ReviewPopup").activeSelf);

            // Next opens 1002, and its clear raises Review to 21 with no popup, which opens only
            // on the count of 20.
            p.game.Run("click Canvas/SuccessBoard/Next");
            p.game.Run("wait 0.1");
            p.Solve();
            p.game.Run("wait 3");
            Assert.Equal((1002, 21), (GameManager.Instance.ImageKey, PlayerPrefs.GetInt("Review")));
            Assert.False(p.game.Find("Canvas/ReviewPopup").activeSelf);
            Play.NoErrors();
        }
    }
}
