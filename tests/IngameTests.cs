using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class IngameTests
    {
        const string Off = "<Color=#999999FF>";

        [Fact]
        public void J18_APuzzleFromMainShowsItsCluesTakesTapsDragsAndAFingerAndSavesItsClear()
        {
            var p = new Puzzle(1001);
            // 1001 is a frame with a 2x2 block in its middle, and an empty edge all round.
            Assert.Equal(new[] { Off + "0</Color>", "8", "1 1", "1 1", "1 2 1", "1 2 1", "1 1", "1 1", "8", Off + "0</Color>" }, p.Clues("HorizontalTags"));
            Assert.Equal(new[] { Off + "0</Color>", "8", "1\n1", "1\n1", "1\n2\n1", "1\n2\n1", "1\n1", "1\n1", "8", Off + "0</Color>" }, p.Clues("VerticalTags"));

            p.Tap(1, 1);
            p.Drag(2, 1, 8, 1);
            Assert.Equal("2111111112", p.Row("1001", 1));
            Assert.Equal(Off + Off + "8</Color></Color>", p.Clues("HorizontalTags")[1]);

            p.game.Run("click Canvas/Bottom/CheckAndXToggles/XToggle");
            p.Tap(3, 3);
            p.Drag(2, 2, 7, 2);
            Assert.Equal("2000000002", p.Row("1001", 2));
            p.game.Run("click Canvas/Bottom/CheckAndXToggles/CheckToggle");
            p.Touch("began", 1, 2);
            p.Touch("ended", 1, 2);
            Assert.Equal("2122222202", p.Row("1001", 2));
            Assert.Equal(2, p.Saved("1001", 3, 3));
            p.Touch("began", 1, 3);
            p.Touch("moved", 1, 8);
            p.Touch("moved", 1, 8);
            p.Touch("ended", 1, 8);
            Assert.Equal("2111111112", string.Concat(Enumerable.Range(0, 10).Select(y => p.Saved("1001", 1, y))));

            p.Solve();
            Assert.False(PlayerPrefs.HasKey("1001"));
            Assert.Contains("1001", GameManager.Instance.ClearKeys);
            UserDatabase.userData = null;
            Assert.True(UserDatabase.userData.mapData[1001].bClear);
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
            Assert.Equal(new[] { "0", "0", "4", "6", "6", "6", "6", "4", "0", "0" }, p.Clues("HorizontalTags").Select(t => t.Replace(Off, "").Replace("</Color>", "")));
            p.Drag(3, 2, 6, 2);
            Assert.Equal("2221111222", p.Row("10001_11", 2));

            p.Solve();
            Assert.False(PlayerPrefs.HasKey("10001_11"));
            Assert.Equal(new[] { "10001_11" }, GameManager.Instance.ClearKeys);
            UserDatabase.userData = null;
            Assert.True(UserDatabase.userData.mapData[10001].completeDivision[11]);
            Assert.False(UserDatabase.userData.mapData[10001].bClear);
            Assert.Contains("Canvas/SuccessBoard/ResultText: \"1 / 3\"", p.game.Run("wait 3"));
            Assert.Empty(Social.reported);

            p.game.Run("click Canvas/SuccessBoard/Next");
            Assert.Equal(("Ingame", 12, "Chapter1"), (p.game.Scene, GameManager.Instance.GridIndex, GameManager.Instance.PrevSceneName));
            Play.NoErrors();
        }

        [Fact]
        public void J19_AWrongPaintCostsALifeOnceAndTheLastOneDeletesTheSaveAndOpensTheFailBoard()
        {
            var p = new Puzzle(1001);
            var blanks = (from y in new[] { 2, 3, 6, 7 } from x in Enumerable.Range(2, 6) select (x, y)).ToList();
            p.Tap(2, 2);
            Assert.Equal("X 9", p.Text("Canvas/Heart/HeartCount"));
            p.Tap(2, 2);
            p.Tap(1, 1);
            p.Tap(1, 1);
            Assert.Equal((3, 1), (p.Saved("1001", 2, 2), p.Saved("1001", 1, 1)));
            p.Drag(7, 3, 2, 3);
            Assert.Equal(("2000000302", "X 8"), (p.Row("1001", 3), p.Text("Canvas/Heart/HeartCount")));

            foreach (var (x, y) in blanks.Skip(1).Take(8)) p.Tap(x, y);
            Assert.Equal("X 0", p.Text("Canvas/Heart/HeartCount"));
            Assert.False(PlayerPrefs.HasKey("1001"));
            p.game.Run("wait 0.9");
            Assert.False(p.game.Find("Canvas/FailBoard").activeInHierarchy);
            p.game.Run("wait 0.2");
            p.game.Run("click Canvas/FailBoard/Retry");
            p.game.Run("wait 0.1");
            Assert.Equal(("Ingame", "X 10"), (p.game.Scene, p.Text("Canvas/Heart/HeartCount")));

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
            p.Drag(8, 0, 9, 0);
            p.Tap(0, 5);
            Assert.Equal(("2222222211", 3, "X 9"), (p.Row("1005_1", 0), p.Saved("1005_1", 0, 5), p.Text("Canvas/Heart/HeartCount")));
            p.game.Run("wait 1");
            p.game.Run("click Canvas/Options/Board/Back"); // the first-time walkthrough has the options open
            Assert.Equal(("Main", "Ingame", false), (p.game.Scene, GameManager.Instance.PrevSceneName, GameManager.Instance.IsNormalBigClear));

            GameManager.Instance.PrevSceneName = "Main";
            SceneManager.LoadScene("Ingame");
            p.game.Run("wait 0.1");
            Assert.Equal("X 9", p.Text("Canvas/Heart/HeartCount"));
            Assert.Equal((Color)new Color32(30, 30, 30, 255), p.Pixel(8, 0));
            Assert.Equal(Resources.Load<Texture2D>("fail").GetPixel(15, 15), p.Pixel(0, 5));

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
        public void J25_TheSuccessBoardShowsTheResultReportsTheAchievementAndNextOffersThePictureBeforeThisOne()
        {
            // [1001 .. 1005] is one group of the list; all is cleared but 1003 and 1004. The test's
            // award list has no award within reach, so Next looks for a puzzle.
            var p = new Puzzle(1004, data: "ingame");
            var map = UserDatabase.userData.mapData;
            map[1001].bClear = map[1002].bClear = map[1005].bClear = true;
            map[1005].completeDivision = Enumerable.Repeat(true, 2).ToList();
            p.Solve();
            string shown = p.game.Run("wait 4");

            Assert.Contains("Canvas/SuccessBoard/ResultText: \"Puzzle 1004\"", shown);
            Assert.Contains("sprite=size_10", p.game.Run("dump Canvas/SuccessBoard/SizeText"));
            Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_10" }, Social.reported);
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
    }
}
