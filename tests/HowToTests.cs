/*
 * Drives the HowTo tutorial the way Main's callers send the player there. Each test sets the Intro
 * pref and GameManager's previous and destination scenes, loads HowTo, then picks boxes on its
 * Step pages by drags and clicks with waits between. It then checks the page in view, the prefs
 * and the scene the tutorial leaves for. The page in view is the one active page object under
 * Canvas, so exactly one of the thirteen may be active whenever it is read.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class HowToTests
    {
        /// <summary>
        /// Step1 to Step12, then SuccessBoard: thirteen names, since Range(1, 12) yields 1 through
        /// 12.
        /// </summary>
        static readonly string[] Pages = Enumerable.Range(1, 12).Select(n => "Step" + n).Append("SuccessBoard").ToArray();

        /// <summary>From Main as its callers send the player: PlayerPrefs Intro and GameManager's scene names, then HowTo.</summary>
        static GameHost Enter(int intro, string prev, string dest, GameHost game = null)
        {
            // A game is started from Main only when none is passed, so one test can enter HowTo
            // again in the same game, as the chapter test does four times.
            game ??= Play.Start("Main");
            PlayerPrefs.SetInt("Intro", intro);
            GameManager.Instance.PrevSceneName = prev;
            GameManager.Instance.DestSceneName = dest;
            SceneManager.LoadScene("HowTo");
            // The short wait lets the load happen; the host's answer must report HowTo as the new
            // scene.
            Assert.Contains("scene: HowTo", game.Run("wait 0.1"));
            return game;
        }

        /// <summary>
        /// Single throws when no page or more than one is active, which fails the test.
        /// </summary>
        static string Page(GameHost game) => Pages.Single(p => game.Find("Canvas/" + p).activeSelf);

        static string Run(GameHost game, params string[] lines) => string.Join("\n", lines.Select(game.Run));

        /// <summary>
        /// Boxes("Step1", 0, 1) gives "Canvas/Step1/Boxes/Box0 Canvas/Step1/Boxes/Box1", the
        /// space-separated path list that the drag command takes.
        /// </summary>
        static string Boxes(string page, params int[] boxes) => string.Join(" ", boxes.Select(i => "Canvas/" + page + "/Boxes/Box" + i));

        [Fact]
        public void J17_FromJournysFirstPickTheTutorialRunsToTheSuccessBoardAndLeavesForItsDestination()
        {
            var game = Enter(1, "Ingame", "Main");
            // Entering with Intro 1 is expected to raise it to 2, while the second test's 3 stays
            // as it was.
            Assert.Equal(2, PlayerPrefs.GetInt("Intro"));

            Run(game, "wait 1.1", "drag " + Boxes("Step1", 0, 1, 2, 3, 4), "wait 2");
            Run(game, "drag " + Boxes("Step2", 0, 1, 2), "click Canvas/Step2/Boxes/Box4", "wait 2");
            Run(game, "drag " + Boxes("Step3", 0, 1), "drag " + Boxes("Step3", 3, 4), "wait 4");
            Assert.Equal("Step4", Page(game));
            game.Run("click Canvas/Next");
            Assert.Equal("Step5", Page(game));
            Run(game, "drag " + Boxes("Step5", 0, 1, 2, 3, 4), "wait 1.1");
            Assert.Equal("Step6", Page(game));
            Run(game, "wait 1", "click Canvas/Step6/Boxes/Box0", "wait 0.6");
            Assert.Contains("Box0 color=#DE8DC2FF", game.Run("dump Canvas/Step6/Boxes"));
            Run(game, "click Canvas/Step6/Boxes/Box1", "wait 1.1");
            Run(game, "click Canvas/Step7/Boxes/Box1", "click Canvas/Step7/Boxes/Box2", "wait 1.1");
            Run(game, "drag " + Boxes("Step8", 2, 3, 4), "wait 1.1");
            // Step9's Next answers "not active" at first and can be clicked five seconds later.
            Assert.Contains("not active", game.Run("click Canvas/Step9/Next"));
            Run(game, "wait 5", "click Canvas/Step9/Next");
            Run(game, "click Canvas/Step10/Boxes/Box2", "wait 1.1");
            Run(game, "click Canvas/Step11/Boxes/Box3", "click Canvas/Step11/Boxes/Box4", "wait 1.1");
            string shown = Run(game, "click Canvas/Step12/Box", "wait 3.5");

            Assert.Equal("SuccessBoard", Page(game));
            Assert.Contains("Canvas/SuccessBoard/ResultText: \"high heel\"", shown);
            Assert.Contains("Result sprite=ClueImg", game.Run("dump Canvas/SuccessBoard"));
            Assert.Contains("text=\"<color=#323232FF>1 2</color>\"", game.Run("dump Canvas/Ingame/RowTags/Tag4"));
            Assert.Equal(1, PlayerPrefs.GetInt("HowTo"));
            Assert.Contains("scene: Main", game.Run("click Canvas/SuccessBoard/List"));
            Play.NoErrors();
        }

        [Fact]
        public void J17_WrongPicksWaitTheCheckIsDebouncedPrevGoesBackAndEscapeFromOptionsLeavesForMain()
        {
            var game = Enter(3, "", "Main");
            Assert.Equal(3, PlayerPrefs.GetInt("Intro"));

            // Boxes 0 to 3 alone do not finish Step1 within 1.2 seconds; adding Box4 turns the
            // page between 0.8 and 1.1 seconds after the click.
            Run(game, "wait 1.1", "drag " + Boxes("Step1", 0, 1, 2, 3), "wait 1.2");
            Assert.Equal("Step1", Page(game));
            Run(game, "click Canvas/Step1/Boxes/Box4", "wait 0.8");
            Assert.Equal("Step1", Page(game));
            game.Run("wait 0.3");
            Assert.Equal("Step2", Page(game));

            Run(game, "wait 1.1", "drag " + Boxes("Step2", 0, 1, 2, 3, 4), "wait 1.2");
            Assert.Equal("Step2", Page(game));
            Run(game, "click Canvas/Step2/Boxes/Box3", "wait 1.1");
            Assert.Equal("Step3", Page(game));

            Run(game, "click Canvas/Prev", "wait 1.1");
            Assert.Equal("Step2", Page(game));
            // Going back shows Step2 again with none of its boxes coloured.
            Assert.DoesNotContain("color=", game.Run("dump Canvas/Step2/Boxes"));

            Assert.Contains("scene: Main", game.Run("key Escape"));
            Play.NoErrors();
        }

        [Fact]
        public void J17_CloseAndEscapeAfterAChapterPickGoToTheChapterSceneWithItsRedirects()
        {
            // Pairs expected here: destination Chapter2 leaves for Chapter1, Chapter5 for
            // Chapter4, Chapter7 for Chapter6, and Chapter4 for Chapter4 itself.
            var game = Enter(1, "Main", "Chapter2");
            Assert.Contains("scene: Chapter1", game.Run("click Canvas/Close"));
            Enter(2, "Main", "Chapter5", game);
            Assert.Contains("scene: Chapter4", game.Run("key Escape"));
            Enter(2, "Main", "Chapter7", game);
            Assert.Contains("scene: Chapter6", game.Run("click Canvas/Close"));
            Enter(2, "Main", "Chapter4", game);
            Assert.Contains("scene: Chapter4", game.Run("key Escape"));
            Play.NoErrors();
        }
    }
}
