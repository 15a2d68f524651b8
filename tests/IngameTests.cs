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
