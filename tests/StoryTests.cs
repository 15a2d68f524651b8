/*
 * Each story test either starts a scene directly or uses Arrive to recreate a scene change: the
 * save is edited, GameManager's scene and image fields are set, and the target scene loads. The
 * test then drives the game with host commands such as wait, click, mouse and key. It checks the
 * dumped object trees, the decrypted saved record, the sounds played and the GameManager fields.
 * Every test ends by requiring that no script exception was logged.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>The story: chapter maps, stage boards and popup, chapter clears, cut scenes, the ending, the chapter menu.</summary>
    public class StoryTests
    {
        /// <summary>
        /// This is read on each use rather than cached, so it never holds a manager from an earlier
        /// Play.Start.
        /// </summary>
        static GameManager Game => GameManager.Instance;

        /// <summary>
        /// Arrives at a scene as the scene before leaves it: that scene's GameManager fields (and the
        /// save as the player left it), then the load. A cut scene stands in for the scene before.
        /// </summary>
        internal static GameHost Arrive(string scene, string prev, string dest = "", int key = 0, Action<UserData> save = null)
        {
            var game = Play.Start("CutScene3");
            // The edit runs on the freshly loaded record before the target scene loads, so that
            // scene reads the changed progress.
            save?.Invoke(UserDatabase.userData);
            Game.PrevSceneName = prev;
            Game.DestSceneName = dest;
            Game.ImageKey = key;
            SceneManager.LoadScene(scene);
            // This short wait lets the load finish and the new scene's startup run before the
            // caller starts issuing commands.
            game.Run("wait 0.1");
            return game;
        }

        /// <summary>
        /// Marks each given map key as cleared with all 25 divisions done; passing the same key
        /// twice just sets the same values again.
        /// </summary>
        internal static void Clear(UserData save, params int[] keys)
        {
            foreach (var key in keys)
            {
                save.mapData[key].bClear = true;
                // Twenty-five is the division count that the tests later see as "25 / 25" progress
                // in the stage popup.
                for (int i = 0; i < 25; i++) save.mapData[key].completeDivision[i] = true;
            }
        }

        /// <summary>
        /// The stored string is encrypted, so it is decrypted back to JSON text for the Contains
        /// checks on saved lists.
        /// </summary>
        static string Saved() => Encryption.DecryptData(PlayerPrefs.GetString("UserData"));

        /// <summary>
        /// Dragging the map moves the main camera only along x, so this is the value the drag
        /// checks compare.
        /// </summary>
        static float CameraX() => Camera.main.transform.position.x;

        [Fact]
        public void J9_FromMainTheEntrancePlaysOnceWithTheTitleThenTheMapDragsWithinItsClampAndEscapeGoesToMain()
        {
            var game = Arrive("Chapter1", "Main", "Chapter1");
            game.Run("wait 1");
            Assert.Contains("Text text=\"Wandering in a Forest\"", game.Dump("Canvas/Title"));
            Assert.Contains("triggers=Entrance <Chapter1>", game.Dump("Chapter1"));
            // Entry 0 turns false once Chapter1's entrance has played; this spent flag is what
            // makes the later re-entry from Main skip the entrance.
            Assert.Contains("\"chapterEntranceAnimList\":[false,true", Saved());
            Assert.Equal("Chapter1", Game.PrevSceneName);

            game.Run("wait 3");
            Assert.Contains("Progress text=\"0 / 3\"", game.Dump("Canvas/Stages"));
            Assert.Equal(2.5f, CameraX(), 2);
            // A press that starts on the stage boards does not drag the map: the camera is still
            // at 2.5 after the move.
            game.Run("mouse down 540 960 Canvas/Stages");
            game.Run("mouse move 0 960");
            Assert.Equal(2.5f, CameraX(), 2);
            game.Run("mouse up 0 960");
            // A press on empty space drags the map in the opposite direction to the pointer:
            // moving 540 to 0 (leftward) raises x from 2.5 to 4.29.
            game.Run("mouse down 540 960");
            game.Run("mouse move 0 960");
            Assert.Equal(4.29f, CameraX(), 2);
            game.Run("mouse move 1080 960");
            // Dragging right to 1080 lowers x to -2.9; this expected value is the test's check of
            // the clamp named in the method title.
            Assert.Equal(-2.9f, CameraX(), 2);
            game.Run("mouse up 1080 960");

            game.Run("key Escape");
            Assert.Contains("scene: Main", game.Run("wait 1"));
            Assert.Equal("", Game.PrevSceneName);

            // The scene fields are set by hand to re-enter from Main with the entrance flag
            // already spent, which yields the StopFromMain trigger instead of Entrance.
            Game.PrevSceneName = "Main";
            Game.DestSceneName = "Chapter1";
            SceneManager.LoadScene("Chapter1");
            game.Run("wait 1");
            Assert.Contains("triggers=StopFromMain <Chapter1>", game.Dump("Chapter1"));
            Play.NoErrors();
        }

        [Fact]
        public void J9_PassingThroughShowsSkipNotTheTitleAndGoesOnThroughTheCutScene()
        {
            // The destination lies beyond Chapter1, so the chapter only passes through: it plays
            // the Pass trigger, shows Skip and keeps the title hidden.
            var game = Arrive("Chapter1", "Main", "Chapter3");
            game.Run("wait 1");
            Assert.Contains("triggers=Pass <Chapter1>", game.Dump("Chapter1"));
            Assert.Contains("SkipButton", game.Dump("Canvas"));
            Assert.False(game.Find("Canvas/Title").activeSelf);
            // After about 3.5 seconds the chapter moves on to its cut scene, and DestSceneName
            // still names the final chapter.
            Assert.Contains("scene: CutScene1", game.Run("wait 3.5"));
            Assert.Equal("Chapter3", Game.DestSceneName);

            Assert.Contains("scene: Chapter2", game.Run("wait 6.5"));
            game.Run("wait 1");
            Assert.Contains("triggers=Pass <Chapter2>", game.Dump("Chapter2"));
            // Skip jumps straight to the destination instead of playing through Chapter2's own cut
            // scene.
            game.Run("click Canvas/SkipButton");
            Assert.Contains("scene: Chapter3", game.Run("wait 1"));
            game.Run("wait 0.5");
            Assert.Contains("Text text=\"Birdcage of Trust\"", game.Dump("Canvas/Title"));
            Assert.Contains("triggers=Entrance <Chapter3>", game.Dump("Chapter3"));
            // Only Chapter3's entry (index 2) is spent; the chapters that were passed through keep
            // their entrance flags set to true.
            Assert.Contains("\"chapterEntranceAnimList\":[true,true,false", Saved());
            Play.NoErrors();
        }

        [Fact]
        public void J9_ReturnsFromAStageOrTheBookSkipTheEntranceAndOpenThePopupOrTheBoards()
        {
            // Returning from a stage with ImageKey 10003 reopens that stage's popup at once with
            // no entrance trigger, and the next board is held at scale 0.
            var game = Arrive("Chapter2", "Ingame", "Chapter2", 10003);
            game.Run("wait 1");
            Assert.Contains("Progress text=\"0 / 25\"", game.Dump("Canvas/BigMapPopup"));
            Assert.DoesNotContain("triggers", game.Dump("Chapter2"));
            Assert.False(game.Find("Canvas/Title").activeSelf);
            Assert.Contains("Stage10002 scale=0", game.Dump("Canvas/Stages"));
            Assert.Equal(1.99f, CameraX(), 2);

            // Returning from the book, with no image key, shows the stage boards directly and
            // keeps Chapter2 as PrevSceneName.
            game = Arrive("CollectionBook", "Chapter2", "Chapter2");
            game.Run("click Canvas/Book/CloseButton");
            Assert.Contains("scene: Chapter2", game.Run("wait 1"));
            game.Run("wait 0.5");
            Assert.DoesNotContain("triggers", game.Dump("Chapter2"));
            Assert.Contains("Stage10002 <StageButton>", game.Dump("Canvas/Stages"));
            Assert.Equal("Chapter2", Game.PrevSceneName);
            Play.NoErrors();
        }

        [Fact]
        public void J10_EachClearedStageOpensOneMoreBoardWithItsProgressAndTheFoldedBoardOpensTheStagePopup()
        {
            // Stage 10002 is fully cleared and stage 10003 has divisions 0 to 4 done, so 10003
            // should show 5 of 25 and 10004 should stay hidden.
            var game = Arrive("CollectionBook", "Chapter2", "Chapter2", save: s =>
            {
                Clear(s, 10002);
                for (int i = 0; i < 5; i++) s.mapData[10003].completeDivision[i] = true;
            });
            game.Run("click Canvas/Book/CloseButton");
            game.Run("wait 1.5");
            // A cleared board swaps its progress text for the stage_clear sprite and a Clear2
            // element; the next board shows "5/25" without spaces.
            string cleared = game.Dump("Canvas/Stages/Stage10002"), next = game.Dump("Canvas/Stages/Stage10003");
            Assert.Contains("State sprite=stage_clear", cleared);
            Assert.Contains("Clear2", cleared);
            Assert.DoesNotContain("Progress", cleared);
            Assert.Contains("Progress text=\"5/25\"", next);
            Assert.Contains("FoldToggle [on]", next);
            Assert.Contains("Stage10004 scale=0", game.Dump("Canvas/Stages"));

            // The first toggle click folds the board and removes its image; the second click
            // unfolds it again so the image can be clicked.
            game.Run("click Canvas/Stages/Stage10003/FoldToggle");
            game.Run("wait 0.5");
            Assert.DoesNotContain("BoardImage", game.Dump("Canvas/Stages/Stage10003"));
            game.Run("click Canvas/Stages/Stage10003/FoldToggle");
            game.Run("click Canvas/Stages/Stage10003/BoardImage");
            game.Run("wait 0.5");
            // Opening the popup records the stage in ImageKey and hides the option toggle; the
            // popup's progress uses the spaced "5 / 25" form.
            Assert.Equal(10003, Game.ImageKey);
            Assert.Contains("OptionToggle scale=0", game.Dump("Canvas/BasedUI"));
            string popup = game.Dump("Canvas/BigMapPopup");
            Assert.Contains("Progress text=\"5 / 25\"", popup);
            // Divisions 0 to 4 are done, so Tile0 to Tile4 show a made sprite and Tile5, the first
            // undone division, shows the plain tile.
            Assert.Contains("Tile4 sprite=(made)", popup);
            Assert.Contains("Tile5 sprite=tile", popup);

            game.Run("click Canvas/BigMapPopup/Board/CloseButton");
            game.Run("wait 1");
            Assert.False(game.Find("Canvas/BigMapPopup").activeSelf);
            Assert.Contains("Stage10003 <StageButton>", game.Dump("Canvas/Stages"));
            Play.NoErrors();
        }

        [Fact]
        public void J11_TheTutorialStageLocksAllButTiles11To13AndATileStartsItsBoard()
        {
            // In the tutorial stage, division 11 is done and a saved entry is stored under the
            // stage key plus tile index 12, so Tile12 shows tile_saved.
            var game = Arrive("Chapter1", "Ingame", "Chapter1", 10001, s =>
            {
                s.mapData[10001].completeDivision[11] = true;
                PlayerPrefs.SetString("10001_12", "0100");
            });
            game.Run("wait 1");
            string popup = game.Dump("Canvas/BigMapPopup");
            // Only tiles 11 to 13 count toward progress, so one done tile reads "1 / 3"; the story
            // title stays "???" because the stage is not cleared.
            Assert.Contains("Progress text=\"1 / 3\"", popup);
            Assert.Contains("StoryTitle text=\"???\"", popup);
            Assert.Contains("Size sprite=size10", popup);
            Assert.Contains("Tile0 [not interactable]", popup);
            Assert.Contains("Tile11 sprite=(made)", popup);
            Assert.Contains("Tile12 sprite=tile_saved", popup);
            // Carriage returns are removed first so that the trailing newline marks the end of the
            // sprite name and "tile" cannot match "tile_saved".
            Assert.Contains("Tile13 sprite=tile\n", popup.Replace("\r", ""));
            Assert.Contains("is not interactable", game.Run("click Canvas/BigMapPopup/Board/Tiles/Tile0"));
            Play.NoErrors();

            // Clicking an open tile loads Ingame with that tile's grid index and category and
            // keeps the chapter as PrevSceneName.
            game.Run("click Canvas/BigMapPopup/Board/Tiles/Tile12");
            Assert.Equal("Ingame", game.Scene);
            Assert.Equal(12, Game.GridIndex);
            Assert.Equal("10", Game.Category);
            Assert.Equal("Chapter1", Game.PrevSceneName);
        }

        [Fact]
        public void J11_TheLastTileClearedRevealsTheIllustrationAndItsStoryButNoEndingWhileImagesRemain()
        {
            // Putting the stage key in ClearKeys makes the popup run its reveal on arrival; the
            // reveal consumes the key.
            var game = Arrive("Chapter2", "Ingame", "Chapter2", 10002, s =>
            {
                Clear(s, 10002);
                Game.ClearKeys.Add("10002");
            });
            string shown = game.Run("wait 4");
            Assert.Contains("StoryTitle: \"Stage 10002\"", shown);
            Assert.Contains("Story: \"Story 10002 (en).\"", shown);
            // The reveal plays the GetIllust sound, shows the illustration in place of the tiles
            // and leaves bEnding false while other images are still locked.
            Assert.Contains("GetIllust", AudioSource.played);
            Assert.Empty(Game.ClearKeys);
            string popup = game.Dump("Canvas/BigMapPopup");
            Assert.Contains("Progress text=\"25 / 25\"", popup);
            Assert.Contains("10002(Clone) IsStart=True", popup);
            Assert.DoesNotContain("Tiles", popup);
            Assert.False(UserDatabase.userData.bEnding);

            // The swap button switches the popup back from the illustration to the tiles.
            game.Run("click Canvas/BigMapPopup/Board/SwapButton");
            game.Run("wait 1");
            popup = game.Dump("Canvas/BigMapPopup");
            Assert.Contains("Tiles", popup);
            Assert.Contains("10002(Clone) IsStart=False", popup);
            Play.NoErrors();
        }

        [Fact]
        public void J12_ClosingTheClearedLastStageSavesTheClearOncePlaysExitAndMovesOn()
        {
            // Closing a cleared last stage plays Exit and spends Chapter1's clear flag at index 0,
            // then moves on through CutScene1 toward Chapter2.
            var game = Arrive("Chapter1", "Ingame", "Chapter1", 10001, s => Clear(s, 10001));
            game.Run("wait 1");
            game.Run("click Canvas/BigMapPopup/Board/CloseButton");
            game.Run("wait 0.5");
            Assert.Contains("triggers=Exit <Chapter1>", game.Dump("Chapter1"));
            Assert.Contains("\"chapterClearAnimList\":[false,true", Saved());
            Assert.Contains("scene: CutScene1", game.Run("wait 4"));
            Assert.Equal("Chapter2", Game.DestSceneName);

            // With a destination further ahead, closing goes to the next chapter while
            // DestSceneName keeps Chapter6.
            game = Arrive("Chapter4", "Ingame", "Chapter6", 20003, s => Clear(s, 20001, 20002, 20003));
            game.Run("wait 1");
            game.Run("click Canvas/BigMapPopup/Board/CloseButton");
            Assert.Contains("scene: Chapter5", game.Run("wait 4.5"));
            Assert.Equal("Chapter6", Game.DestSceneName);

            // Chapter4's clear flag at index 3 is already spent, so closing the popup stays in
            // Chapter4 and brings the boards back instead of exiting again.
            game = Arrive("Chapter4", "Ingame", "Chapter4", 20003, s =>
            {
                Clear(s, 20001, 20002, 20003);
                s.chapterClearAnimList[3] = false;
            });
            game.Run("wait 1");
            game.Run("click Canvas/BigMapPopup/Board/CloseButton");
            game.Run("wait 4.5");
            Assert.Equal("Chapter4", game.Scene);
            Assert.DoesNotContain("triggers", game.Dump("Chapter4"));
            Assert.Contains("Stage20003 <StageButton>", game.Dump("Canvas/Stages"));
            Play.NoErrors();
        }

        [Fact]
        public void J13_CutScenesPlayTheirClipThenLoadTheNextChapterAndSkipGoesToDest()
        {
            // Cut scenes started directly play their Start trigger and then load the following
            // chapter after their clip, here about 6.5 seconds in.
            var game = Play.Start("CutScene1");
            game.Run("wait 1");
            Assert.Contains("triggers=Start <CutScene1>", game.Dump("CutScene1"));
            Assert.Contains("scene: Chapter2", game.Run("wait 5.5"));

            game = Play.Start("CutScene3");
            Assert.Contains("scene: Chapter4", game.Run("wait 7.5"));

            // Skip in a cut scene goes to DestSceneName rather than to the next chapter.
            game = Arrive("CutScene2", "Chapter2", "Chapter5");
            game.Run("click Canvas/SkipButton");
            Assert.Contains("scene: Chapter5", game.Run("wait 1"));
            Play.NoErrors();
        }

        [Fact]
        public void J14_TheEndingPlaysOnceAfterEveryImageThenTheChapterReturnsWithItsBoards()
        {
            // Every map key above 10000 is cleared, which leaves out smaller keys such as 1001;
            // this is the state in which the test expects the ending.
            var game = Arrive("Chapter7", "Ingame", "Chapter7", 30004, s => Clear(s, s.mapData.Keys.Where(k => k > 10000).ToArray()));
            game.Run("wait 1");
            Assert.Contains("\"bEnding\":true", Saved());
            game.Run("click Canvas/BigMapPopup/Board/CloseButton");
            Assert.Contains("scene: Ending", game.Run("wait 1"));
            // The ending scene sets an "Ending" prefs key, and the scene later returns to Chapter7
            // with its boards instead of replaying its entrance.
            Assert.True(PlayerPrefs.HasKey("Ending"));

            Assert.Contains("scene: Chapter7", game.Run("wait 9.5"));
            game.Run("wait 1.5");
            Assert.Contains("Stage30004 <StageButton>", game.Dump("Canvas/Stages"));
            Assert.DoesNotContain("triggers", game.Dump("Chapter7"));
            Assert.False(game.Find("Canvas/Title").activeSelf);

            // Reopening and closing another cleared stage after the ending keeps the player in
            // Chapter7 and does not start the ending again.
            game.Run("click Canvas/Stages/Stage30003/FoldToggle");
            game.Run("click Canvas/Stages/Stage30003/BoardImage");
            game.Run("wait 0.5");
            game.Run("click Canvas/BigMapPopup/Board/CloseButton");
            game.Run("wait 1.5");
            Assert.Equal("Chapter7", game.Scene);
            Assert.Contains("Stage30003 <StageButton>", game.Dump("Canvas/Stages"));
            Play.NoErrors();
        }

        [Fact]
        public void J12_Chapter7HasNoNextSceneSoClosingItsClearedLastStageBringsTheBoardsBack()
        {
            // Chapter7 has no next scene, so closing its cleared last stage only spends flag 6 of
            // the seven and then restores the boards.
            var game = Arrive("Chapter7", "Ingame", "Chapter7", 30004, s => Clear(s, 30003, 30004));
            game.Run("wait 1");
            game.Run("click Canvas/BigMapPopup/Board/CloseButton");
            game.Run("wait 1");
            Assert.Contains("\"chapterClearAnimList\":[true,true,true,true,true,true,false]", Saved());
            Assert.Contains("Stage30004 <StageButton>", game.Dump("Canvas/Stages"));
            game.Run("key Escape");
            Assert.Contains("scene: Main", game.Run("wait 1"));
            Play.NoErrors();
        }

        [Fact]
        public void J15_TheChapterMenuRestoresAndSwitchesSoundAndMusicKeepsAdsUnpaidOpensChaptersAndGoesHome()
        {
            // BGM is stored as 0 before arrival, so the menu must start with music shown off while
            // sound keeps its default on.
            var game = Arrive("CollectionBook", "Chapter1", "Chapter1", save: s =>
            {
                Clear(s, 10001);
                PlayerPrefs.SetInt("BGM", 0);
            });
            game.Run("click Canvas/Book/CloseButton");
            // The list of played sounds is emptied first, so the check below covers only the
            // arrival and not earlier clicks.
            AudioSource.played.Clear();
            game.Run("wait 1.5");
            Assert.DoesNotContain("Button", AudioSource.played);
            game.Run("click Canvas/BasedUI/OptionToggle");
            const string menu = "Canvas/BasedUI/OptionUIs/Board/";
            Assert.Contains("Icon sprite=music_off", game.Dump(menu + "MusicToggle"));
            Assert.Contains("Icon sprite=sound_on", game.Dump(menu + "SoundToggle"));

            game.Run("click " + menu + "SoundToggle");
            game.Run("click " + menu + "MusicToggle");
            // Each toggle writes its new state to prefs as 0 or 1 and swaps its icon to match.
            Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
            Assert.Equal(1, PlayerPrefs.GetInt("BGM"));
            Assert.Contains("Icon sprite=sound_off", game.Dump(menu + "SoundToggle"));
            Assert.Contains("Icon sprite=music_on", game.Dump(menu + "MusicToggle"));

            // The no-ads button leaves bNoAds false and the button's dump unchanged.
            game.Run("click " + menu + "NoAdsButton");
            Assert.False(UserDatabase.userData.bNoAds);
            Assert.Equal("NoAdsButton <UpdateImageColorOnPressed>\n  Icon sprite=noads", game.Dump(menu + "NoAdsButton").Trim());

            game.Run("click " + menu + "ChapterButton");
            Assert.True(game.Find("Canvas/Dreamy").activeSelf);
            game.Run("click " + menu + "HomeButton");
            Assert.Contains("scene: Main", game.Run("wait 1"));
            Assert.Equal("", Game.PrevSceneName);
            Play.NoErrors();
        }

        [Fact]
        public void J8_DreamyInAChapterKeepsLockedChaptersShutLoadsAChapterDirectlyAndOpensTheBook()
        {
            // The Intro pref is set before arrival and nothing is cleared; the test then checks
            // that the chapter menu shows Chapter2 locked while Chapter4 can be opened.
            var game = Arrive("CollectionBook", "Chapter1", "Chapter1", save: s => PlayerPrefs.SetInt("Intro", 1));
            game.Run("click Canvas/Book/CloseButton");
            game.Run("wait 1.5");
            game.Run("click Canvas/BasedUI/OptionToggle");
            game.Run("click Canvas/BasedUI/OptionUIs/Board/ChapterButton");
            // A locked chapter button is not interactable and shows the chapter_locked icon, so
            // clicking it is refused.
            Assert.Contains("Chapter2Button [not interactable]\n      Frame\n      Icon sprite=chapter_locked", game.Dump("Canvas/Dreamy"));
            Assert.Contains("is not interactable", game.Run("click Canvas/Dreamy/Board/Chapter2Button"));
            game.Run("key Escape");
            game.Run("wait 0.5");
            Assert.False(game.Find("Canvas/Dreamy").activeSelf);
            Assert.Equal("Chapter1", game.Scene);

            // Picking Chapter4 loads it directly with DestSceneName set to Chapter4, and its
            // entrance plays.
            game.Run("click Canvas/BasedUI/OptionUIs/Board/ChapterButton");
            game.Run("click Canvas/Dreamy/Board/Chapter4Button");
            Assert.Contains("scene: Chapter4", game.Run("wait 1"));
            Assert.Equal("Chapter4", Game.DestSceneName);
            game.Run("wait 4");
            Assert.Contains("triggers=Entrance <Chapter4>", game.Dump("Chapter4"));
            game.Run("click Canvas/BasedUI/OptionToggle");
            game.Run("click Canvas/BasedUI/OptionUIs/Board/ChapterButton");
            game.Run("click Canvas/Dreamy/Board/CollectionBookButton");
            Assert.Contains("scene: CollectionBook", game.Run("wait 1"));
            Assert.Equal("Chapter4", Game.PrevSceneName);
            Play.NoErrors();
        }

        [Fact]
        public void J16_TheBookShowsClearedStoriesPagesToItsEndsOffersTheAfterStoryAndClosesToItsOpener()
        {
            // With stages 10001 and 10008 cleared, the book has 18 pages: cleared pages show their
            // story and illustration, and the others show a cover with an empty title.
            var game = Arrive("CollectionBook", "Chapter3", "Chapter3", save: s => Clear(s, 10001, 10008));
            game.Run("wait 1");
            string book = game.Dump("Canvas/Book");
            Assert.Contains("PageText text=\"1/18\"", book);
            Assert.Contains("Title text=\"Stage 10001\"", book);
            Assert.Contains("Body text=\"Story 10001 (en).\"", book);
            Assert.Contains("10001 IsStart=True", book);
            Assert.DoesNotContain("Cover", book);
            Assert.DoesNotContain("AfterStoryButton", book);
            // Previous on page 1 stays on page 1 instead of wrapping around.
            game.Run("click Canvas/Book/PrevButton");
            Assert.Contains("PageText text=\"1/18\"", game.Dump("Canvas/Book"));

            // Swiping leftward from x 900 to 100 turns one page forward; the reverse swipe later
            // turns one page back.
            game.Run("mouse down 900 900 Canvas/Book/Pages");
            game.Run("mouse up 100 900 Canvas/Book/Pages");
            book = game.Dump("Canvas/Book");
            Assert.Contains("PageText text=\"2/18\"", book);
            Assert.Contains("Title text=\"\"", book);
            Assert.Contains("Cover", book);
            // Six more Next clicks go from page 2 to page 8, the page where the after-story button
            // appears.
            for (int i = 0; i < 6; i++) game.Run("click Canvas/Book/NextButton");
            game.Run("click Canvas/Book/AfterStoryButton");
            Assert.Contains("The bluebird sent by the Dream Watcher", game.Dump("Canvas/AfterStoryPopup"));
            game.Run("key Escape");
            game.Run("wait 0.5");
            Assert.False(game.Find("Canvas/AfterStoryPopup").activeSelf);
            game.Run("mouse down 100 900 Canvas/Book/Pages");
            game.Run("mouse up 900 900 Canvas/Book/Pages");
            Assert.Contains("PageText text=\"7/18\"", game.Dump("Canvas/Book"));
            string dots = game.Dump("Canvas/Book/Pagination");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(dots, @"\[on\]"));
            Assert.Equal("Dot [on]", dots.Split('\n')[7].Trim());

            // Twelve clicks from page 7 would reach 19, but the book stops at 18/18, and the last
            // page offers no after-story button.
            for (int i = 0; i < 12; i++) game.Run("click Canvas/Book/NextButton");
            book = game.Dump("Canvas/Book");
            Assert.Contains("PageText text=\"18/18\"", book);
            Assert.DoesNotContain("AfterStoryButton", book);
            game.Run("key Escape");
            // Escape closes the book to the chapter that opened it, and that chapter shows no
            // entrance trigger.
            Assert.Contains("scene: Chapter3", game.Run("wait 1"));
            game.Run("wait 1");
            Assert.DoesNotContain("triggers", game.Dump("Chapter3"));
            Play.NoErrors();
        }
    }
}
