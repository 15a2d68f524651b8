/*
 * Drives the Main scene end to end through a GameHost. Each test starts or reloads Main, clicks
 * objects by hierarchy path and advances time with "wait" commands. It then asserts on active
 * state, dumped text, PlayerPrefs and the shared UserDatabase and GameManager objects. Menu, Open
 * and List build the common starting points: a guest launch, an opened menu panel, and a card list
 * reached as if returning from Ingame. Cleared maps, PlayerPrefs keys and GameManager scene names
 * set before a Reload are what the reloaded Main reads, so setup must come before Reload. Every
 * test ends with Play.NoErrors.
 */
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class MainTests
    {
        /// <summary>
        /// Path prefix ending in a slash, so a toggle name can be appended directly; J3 trims the
        /// slash to dump the Board object itself.
        /// </summary>
        const string Toggles = "Canvas/MainUI/MainToggles/Board/";
        /// <summary>
        /// Content of the 10-size scroll view in the card list; Card builds its page and card paths
        /// under it.
        /// </summary>
        const string View10 = "Canvas/NormalUI/Board/ScrollView10/Content/";

        /// <summary>A first launch at Main: the Guest choice, then the menu.</summary>
        internal static GameHost Menu()
        {
            var game = Play.Start("Main");
            game.Click("Canvas/GuestButton");
            // The wait lets the guest choice hand over to the menu before callers check MainUI.
            game.Run("wait 1");
            return game;
        }

        /// <summary>The main toggle, then one of its three panels.</summary>
        internal static void Open(GameHost game, string toggle)
        {
            game.Click("Canvas/MainUI/MainToggle");
            game.Click(Toggles + toggle);
            // Half a second lets the chosen panel show before callers dump or check it.
            game.Run("wait 0.5");
        }

        /// <summary>Main loaded again through the game, as another scene loads it.</summary>
        static void Reload(GameHost game, float wait = 1f)
        {
            // Loading through SceneManager rather than Play.Start keeps the same GameHost, so the
            // PlayerPrefs and userData a test changed beforehand are what the new Main reads.
            SceneManager.LoadScene("Main");
            // Defaults to one second; J4 passes 0.2 to catch a newly unlocked trophy while its
            // alpha is still 0.
            game.Wait(wait);
        }

        static void Clear(params int[] keys)
        {
            // Marks maps cleared in memory only, without saving; keys are map ids such as 1001,
            // which J6 finds on the first card of list 10.
            foreach (var key in keys) UserDatabase.userData.mapData[key].bClear = true;
        }

        /// <summary>
        /// Uses activeInHierarchy, so an object counts as hidden when any of its parents is
        /// inactive.
        /// </summary>
        static bool Active(GameHost game, string path) => game.Find(path).activeInHierarchy;

        /// <summary>
        /// Reads the saved record back as text, so tests can search it for JSON fragments such as
        /// "bNoAds":true.
        /// </summary>
        static string Saved() => Encryption.DecryptData(PlayerPrefs.GetString("UserData"));

        [Fact]
        public void J2_LoginIsRefusedByTheSignInServiceSoAutoLoginIsSavedAndTheMenuOpens()
        {
            var game = Play.Start("Main");
            // A fresh start shows the sign-in button before any choice is made.
            Assert.Contains("text=\"Google\\nLogin\"", game.Run("dump Canvas/LoginButton"));

            // The sign-in is refused, yet the click still sets bAutoLogin, saves the record and
            // moves on to the menu.
            game.Click("Canvas/LoginButton");
            game.Run("wait 1");

            Assert.Contains("\"bAutoLogin\":true", Saved());
            Assert.False(Active(game, "Canvas/LoginButton"));
            Assert.False(Active(game, "Canvas/LoadingText"));
            Assert.True(Active(game, "Canvas/MainUI"));
            Play.NoErrors();
        }

        [Fact]
        public void J2_GuestSavesNothing_TheChoiceIsSkippedAfterTheIntroWithAutoLoginOrOffline()
        {
            // A guest run writes no UserData but stores Intro as 1, which is what lets a later
            // load skip the guest choice.
            var game = Menu();
            Assert.True(Active(game, "Canvas/MainUI"));
            Assert.False(PlayerPrefs.HasKey("UserData"));
            Assert.Equal(1, PlayerPrefs.GetInt("Intro"));

            // With Intro set, reloading goes straight to the menu.
            Reload(game);
            Assert.False(Active(game, "Canvas/GuestButton"));
            Assert.True(Active(game, "Canvas/MainUI"));

            // Each of the next three cases deletes Intro first so only the condition under test
            // can skip the choice: auto-login, then offline, then neither, where the guest button
            // shows again.
            PlayerPrefs.DeleteKey("Intro");
            UserDatabase.userData.bAutoLogin = true;
            Reload(game);
            Assert.False(Active(game, "Canvas/GuestButton"));

            PlayerPrefs.DeleteKey("Intro");
            UserDatabase.userData.bAutoLogin = false;
            // Set back to true before the last case, so that reload sees the online, no-auto-login
            // combination.
            Application.online = false;
            Reload(game);
            Assert.False(Active(game, "Canvas/GuestButton"));
            Assert.True(Active(game, "Canvas/MainUI"));

            PlayerPrefs.DeleteKey("Intro");
            Application.online = true;
            Reload(game);
            Assert.True(Active(game, "Canvas/GuestButton"));
            Play.NoErrors();
        }

        [Fact]
        public void J3_PanelsOpenOneAtATime_EscapeClosesTheTopLayerThenTheQuitBarThenQuits()
        {
            var game = Menu();
            Open(game, "OptionToggle");
            // Option is checked open first so the next click shows that switching panels closes
            // it.
            Assert.True(Active(game, "Canvas/Option"));
            game.Click(Toggles + "JournyToggle");
            game.Run("wait 0.5");
            Assert.False(Active(game, "Canvas/Option"));
            Assert.True(Active(game, "Canvas/Journy"));
            // Switching between panels leaves the main toggle on.
            Assert.Contains("MainToggle [on]", game.Run("dump Canvas/MainUI"));
            game.Click(Toggles + "OptionToggle");
            game.Run("wait 0.5");
            string menu = game.Run("dump Canvas/MainUI");
            Assert.Contains("OptionToggle [on]", menu);
            Assert.Contains("JournyToggle [off]", menu);
            Assert.False(Active(game, "Canvas/Journy"));
            // Clicking the open panel's toggle again turns it off, leaving every toggle in Board
            // off.
            game.Click(Toggles + "OptionToggle");
            game.Run("wait 0.5");
            // TrimEnd drops the trailing slash so the dump targets Board; "Toggle [on]" matches
            // any toggle there that is on.
            Assert.DoesNotContain("Toggle [on]", game.Run("dump " + Toggles.TrimEnd('/')));
            Assert.False(Active(game, "Canvas/Option"));
            // Journy is reopened so the Escape sequence starts with a panel as the top layer.
            game.Click(Toggles + "JournyToggle");
            game.Run("wait 0.5");

            // The first Escape closes the open panel but keeps the main toggle on; the second
            // turns the main toggle off.
            game.Key("Escape");
            game.Run("wait 0.5");
            Assert.False(Active(game, "Canvas/Journy"));
            Assert.Contains("MainToggle [on]", game.Run("dump Canvas/MainUI"));
            game.Key("Escape");
            Assert.Contains("MainToggle [off]", game.Run("dump Canvas/MainUI"));

            // Escape on the bare menu only slides up the quit bar; the second one quits.
            var bar = (RectTransform)game.Find("Canvas/MainUI/TapToFinish").transform;
            game.Key("Escape");
            Assert.False(game.Quit);
            // After 1.1 seconds the bar captured above has moved below -340 on y, while Quit is
            // still false.
            game.Run("wait 1.1");
            Assert.True(bar.anchoredPosition.y < -340f);
            game.Key("Escape");
            Assert.True(game.Quit);
            Play.NoErrors();
        }

        [Fact]
        public void J4_TheShelfUnlocksTiersByCumulativeCountsAndAnimatesOnlyNewOnes()
        {
            var game = Play.Start("Main");
            // Clears are set before the guest click so the menu's first show counts them:
            // clearCount10 becomes 3 from 1001, 1002 and one division of 1005.
            Clear(1001, 1002, 2001, 3001, 3002, 3003);
            // One finished division of the multi-board map 1005 adds one to the 10-size count.
            UserDatabase.userData.mapData[1005].completeDivision[0] = true;
            game.Click("Canvas/GuestButton");
            game.Run("wait 2.6");

            // 10: three units reach tier 0 (3) but not tier 1 (3+3); 15: one unit is short of 3; 20: three reach 3.
            Assert.True(Active(game, "NormalAward/Difficulty0/Tier0"));
            Assert.False(Active(game, "NormalAward/Difficulty0/Tier1"));
            Assert.False(Active(game, "NormalAward/Difficulty1/Tier0"));
            Assert.True(Active(game, "NormalAward/Difficulty2/Tier0"));
            // The award effect is spawned because tiers were newly unlocked on this visit.
            Assert.NotNull(game.Find("GetAwardEffect(Clone)"));
            // The counts are kept in PlayerPrefs; the next visit compares against them to decide
            // which tiers are new.
            Assert.Equal(new[] { 3, 1, 3 }, new[] { PlayerPrefs.GetInt("clearCount10"), PlayerPrefs.GetInt("clearCount15"), PlayerPrefs.GetInt("clearCount20") });

            // Adding 1003, 1004 and the second division of 1005 raises the 10-size count from 3 to
            // 6, the 3+3 needed for Tier1.
            Clear(1003, 1004);
            UserDatabase.userData.mapData[1005].completeDivision[1] = true;
            Reload(game, 0.2f);
            Assert.True(Active(game, "NormalAward/Difficulty0/Tier1"));
            // The newly reached Tier1 trophy starts transparent, while Tier0, reached at the
            // stored count 3, shows at full alpha.
            Assert.Equal(0f, game.Find("NormalAward/Difficulty0/Tier1/Trophy").GetComponent<SpriteRenderer>().color.a);
            Assert.Equal(1f, game.Find("NormalAward/Difficulty0/Tier0/Trophy").GetComponent<SpriteRenderer>().color.a);
            // The stored count is raised to the new total, so Tier1 will not animate again.
            Assert.Equal(6, PlayerPrefs.GetInt("clearCount10"));
            Play.NoErrors();
        }

        [Fact]
        public void J5_JourneyCountsClearsAndItsFirstPickGoesToHowToThenTheListOpensInPlace()
        {
            var game = Menu();
            // 1001 and the second division of 1005 count as two 10-size clears and 2002 as one
            // 15-size clear, giving 2/150, 1/80 and 0/30.
            Clear(1001, 2002);
            UserDatabase.userData.mapData[1005].completeDivision[1] = true;
            Open(game, "JournyToggle");
            string panel = game.Run("dump Canvas/Journy");
            Assert.Contains("text=\"2/150\"", panel);
            Assert.Contains("text=\"1/80\"", panel);
            Assert.Contains("text=\"0/30\"", panel);

            // With Intro at 1, the first pick plays the character's Normal trigger and then loads
            // HowTo, carrying Category 15, PrevSceneName Ingame and DestSceneName Main.
            game.Click("Canvas/Journy/Board/Normal15Button");
            Assert.Contains("triggers=Normal", game.Run("dump Character"));
            Assert.Contains("scene: HowTo", game.Run("wait 2.5"));
            Assert.Equal("15", GameManager.Instance.Category);
            Assert.Equal("Ingame", GameManager.Instance.PrevSceneName);
            Assert.Equal("Main", GameManager.Instance.DestSceneName);

            // Intro 2 marks HowTo as seen; PrevSceneName is cleared so the reload opens the menu
            // rather than a list.
            PlayerPrefs.SetInt("Intro", 2);
            GameManager.Instance.PrevSceneName = "";
            Reload(game);
            Open(game, "JournyToggle");
            // The pick now stays in Main: MainUI hides, the 20-size scroll view shows instead of
            // the 10-size one, and the camera moves to x of about -10.76, checked to two decimals.
            game.Click("Canvas/Journy/Board/Normal20Button");
            game.Run("wait 2.6");
            Assert.Equal("Main", game.Scene);
            Assert.False(Active(game, "Canvas/MainUI"));
            Assert.True(Active(game, "Canvas/NormalUI/Board/ScrollView20"));
            Assert.False(Active(game, "Canvas/NormalUI/Board/ScrollView10"));
            Assert.Equal(-10.76f, Camera.main.transform.position.x, 2);
            Play.NoErrors();
        }

        /// <summary>The list of a size opened as Ingame's Back leaves it: PrevSceneName "Ingame", then Main.</summary>
        static GameHost List(string category, GameHost game = null)
        {
            // An existing host is reused when given; otherwise a fresh guest launch is made.
            game ??= Menu();
            GameManager.Instance.Category = category;
            // PrevSceneName Ingame before Reload is what makes Main open the card list for
            // Category instead of the menu.
            GameManager.Instance.PrevSceneName = "Ingame";
            Reload(game);
            return game;
        }

        /// <summary>
        /// Four cards per page by integer division: Card(5) gives View10 + "Page1/Card5", Card(3)
        /// stays on Page0.
        /// </summary>
        static string Card(int i) => View10 + "Page" + i / 4 + "/Card" + i;

        [Fact]
        public void J6_CardsAreKeyedInContainerOrderWithTheirStatesPageAndAwardRing()
        {
            var game = Menu();
            // Card states follow: 1001 cleared, 1003 cleared but still listed in ClearKeys so it
            // first shows its uncleared face, 1004 with a saved entry, 1005 with one of two
            // divisions done.
            Clear(1001, 1003);
            UserDatabase.userData.mapData[1005].completeDivision[0] = true;
            GameManager.Instance.ClearKeys.Add("1003");
            PlayerPrefs.SetString("1004", "0120000000");
            // A saved page index of 1 opens the list on its second page, shown as "02".
            PlayerPrefs.SetInt("Normal10curPage", 1);
            List("10", game);

            // Image keys follow container order: Card0 holds 1001 through Card4 holding 1005.
            for (int i = 0; i < 5; i++) Assert.Equal(1001 + i, game.Find(Card(i)).GetComponent<Content>().imageKey);
            Assert.Contains("Card0 sprite=card_1X1_on", game.Run("dump " + Card(0)));
            Assert.Contains("Name text=\"Puzzle 1001\"", game.Run("dump " + Card(0)));
            Assert.Contains("Overlay sprite=card_locked", game.Run("dump " + Card(1)));
            Assert.Contains("card_1X1_off", game.Run("dump " + Card(2)));
            Assert.Contains("Overlay sprite=card_saved", game.Run("dump " + Card(3)));
            Assert.Contains("text=\"1 / 2\"", game.Run("dump " + Card(4)));
            Assert.Contains("PageText text=\"02\"", game.Run("dump Canvas/NormalUI"));
            // Three 10-size clears (1001, 1003 and one division of 1005) fill Tier0 exactly, so
            // the ring shows 0 of the next tier's 3.
            Assert.Contains("AwardProgress text=\"0/3\"", game.Run("dump Canvas/NormalUI"));
            // Prev and Next turn the pages from the saved one, within the list's two pages.
            Assert.Contains("PageText: \"01\"", game.Run("click Canvas/NormalUI/Board/PrevButton"));
            // A second Prev at page 01 changes nothing, which the following Next confirms by
            // landing on 02.
            game.Click("Canvas/NormalUI/Board/PrevButton");
            Assert.Contains("PageText: \"02\"", game.Run("click Canvas/NormalUI/Board/NextButton"));

            // The card cleared since the last visit flips to its cleared face.
            game.Run("wait 1.2");
            Assert.Contains("Card2 sprite=card_1X1_on", game.Run("dump " + Card(2)));
            Assert.Contains("Puzzle 1003", game.Run("dump " + Card(2)));
            // The flip removes its key from ClearKeys, so it does not replay on the next visit.
            Assert.Empty(GameManager.Instance.ClearKeys);

            // Back from a puzzle with one more clear: the ring fills one mark of the same award.
            Clear(1002);
            // Entering the list again shows the ring at 0/3 first, then it moves to 1/3 once the
            // fourth clear, 1002, is counted.
            List("10", game);
            Assert.Contains("AwardProgress text=\"0/3\"", game.Run("dump Canvas/NormalUI"));
            Assert.Contains("AwardProgress: \"1/3\"", game.Run("wait 1.5"));
            Play.NoErrors();
        }

        [Fact]
        public void J7_AOneBoardCardOpensItsPuzzle_ASeveralBoardCardOpensTheBoardPicker()
        {
            var game = List("10");
            // A one-board card loads Ingame at once with GridIndex 0 and PrevSceneName Main, and
            // stores the current page, 0.
            game.Click(Card(0));
            Assert.Equal("Ingame", game.Scene);
            Assert.Equal((1001, 0, "Main"), (GameManager.Instance.ImageKey, GameManager.Instance.GridIndex, GameManager.Instance.PrevSceneName));
            Assert.Equal(0, PlayerPrefs.GetInt("Normal10curPage"));

            // Back from the puzzle: the list again; the two-board card opens the picker.
            UserDatabase.userData.mapData[1005].completeDivision[0] = true;
            // Saved progress under 1005_1 together with division 0 done gives the picker "1 / 2",
            // with one tile for each of the two boards and no third.
            PlayerPrefs.SetString("1005_1", "0100000000");
            List("10", game);
            game.Click(Card(4));
            game.Run("wait 0.5");
            string picker = game.Run("dump Canvas/NormalUI/NormalBigPopup");
            Assert.Contains("CompleteText text=\"1 / 2\"", picker);
            Assert.Contains("Tile0 sprite=(made)", picker);
            Assert.Contains("Tile1 sprite=tile_read", picker);
            Assert.DoesNotContain("Tile2", picker);
            // Opening the picker from Card4 stores page 1 as the list's saved page.
            Assert.Equal(1, PlayerPrefs.GetInt("Normal10curPage"));

            // Escape closes the picker first, not the list.
            game.Key("Escape");
            game.Run("wait 0.5");
            Assert.False(Active(game, "Canvas/NormalUI/NormalBigPopup"));
            Assert.Equal("Main", game.Scene);
            game.Click(Card(4));
            // Picking Tile1 loads Ingame with the map's key and GridIndex 1.
            game.Click("Canvas/NormalUI/NormalBigPopup/Board/Contents/Tile1");
            Assert.Equal("Ingame", game.Scene);
            Assert.Equal((1005, 1, "Main"), (GameManager.Instance.ImageKey, GameManager.Instance.GridIndex, GameManager.Instance.PrevSceneName));

            // An unfinished board left from the picker reopens it on the way back.
            GameManager.Instance.IsNormalBigClear = false;
            // With IsNormalBigClear false on return, the picker reopens and the flag is set back
            // to true.
            List("10", game);
            Assert.True(Active(game, "Canvas/NormalUI/NormalBigPopup"));
            Assert.True(GameManager.Instance.IsNormalBigClear);

            // Escape on the list goes home: Main again with its menu.
            game.Click("Canvas/NormalUI/NormalBigPopup/Board/CloseButton");
            game.Run("wait 0.5");
            game.Key("Escape");
            game.Run("wait 1");
            // Leaving the list by Escape clears PrevSceneName, so later loads open the menu.
            Assert.Equal("", GameManager.Instance.PrevSceneName);
            Assert.True(Active(game, "Canvas/MainUI"));
            Play.NoErrors();
        }

        [Fact]
        public void J8_ChaptersUnlockByTheirGateStagesAndLoadTheEntryMapOrHowTo()
        {
            var game = Menu();
            Open(game, "DreamyToggle");
            const string Dreamy = "Canvas/Dreamy/Board/";
            string panel = game.Run("dump Canvas/Dreamy");
            // Chapters 2, 3, 5 and 7 start locked while 1, 4 and 6 are open.
            foreach (int i in new[] { 2, 3, 5, 7 }) Assert.Contains("Chapter" + i + "Button [not interactable]", panel);
            Assert.Contains("Icon sprite=chapter_locked", game.Run("dump " + Dreamy + "Chapter2Button"));
            Assert.DoesNotContain("Child", panel);
            foreach (int i in new[] { 1, 4, 6 }) Assert.DoesNotContain("Chapter" + i + "Button [not", panel);
            // Clicking a locked chapter does nothing, so DestSceneName stays empty.
            Assert.Contains("is not interactable", game.Run("click " + Dreamy + "Chapter2Button"));
            Assert.Equal("", GameManager.Instance.DestSceneName);

            // Clearing these four gate stages unlocks every locked chapter.
            Clear(10001, 10004, 20003, 30002);
            Reload(game);
            Open(game, "DreamyToggle");
            Assert.DoesNotContain("not interactable", game.Run("dump Canvas/Dreamy"));
            // Chapter5 sets DestSceneName and PrevSceneName at once, shows Chapter4Background, and
            // then, with Intro still 1, goes to HowTo.
            game.Click(Dreamy + "Chapter5Button");
            Assert.Equal(("Chapter5", "Main"), (GameManager.Instance.DestSceneName, GameManager.Instance.PrevSceneName));
            game.Run("wait 1");
            Assert.True(Active(game, "Chapter4Background"));
            Assert.Contains("scene: HowTo", game.Run("wait 3.1"));

            PlayerPrefs.SetInt("Intro", 2);
            Reload(game);
            Open(game, "DreamyToggle");
            // With Intro 2 the HowTo step is skipped: Chapter7 loads Chapter6 while DestSceneName
            // stays Chapter7.
            game.Click(Dreamy + "Chapter7Button");
            Assert.Contains("scene: Chapter6", game.Run("wait 4.1"));
            Assert.Equal("Chapter7", GameManager.Instance.DestSceneName);

            Reload(game);
            Open(game, "DreamyToggle");
            // The collection book loads its own scene with PrevSceneName Main.
            game.Click(Dreamy + "CollectionBookButton");
            Assert.Contains("scene: CollectionBook", game.Run("wait 0.6"));
            Assert.Equal("Main", GameManager.Instance.PrevSceneName);
            Play.NoErrors();
        }

        [Fact]
        public void J27_OptionSwitchesSoundAndLanguage_SignInIsRefused_ResetKeepsTheThreeFlags()
        {
            var game = Menu();
            Open(game, "OptionToggle");
            const string Options = "Canvas/Option/Board/OptionToggles/Board/";
            // Each click turns a sound off: SFX and BGM are stored as 0, the sound icon switches,
            // and the Main music keeps playing muted.
            game.Click(Options + "SoundToggle");
            game.Click(Options + "MusicToggle");
            Assert.Equal((0, 0), (PlayerPrefs.GetInt("SFX"), PlayerPrefs.GetInt("BGM")));
            Assert.Contains("sprite=sound_off", game.Run("dump " + Options + "SoundToggle"));
            Assert.Contains("playing=Main (muted)", game.Run("dump SoundManager"));

            // The sign-in stand-in refuses: auto-login is flagged, nothing saved, achievements stay off.
            game.Click(Options + "SocialButton");
            Assert.True(UserDatabase.userData.bAutoLogin);
            Assert.False(PlayerPrefs.HasKey("UserData"));
            Assert.Contains("sprite=login", game.Run("dump " + Options + "SocialButton"));
            // Achievements stay disabled without a sign-in.
            Assert.Contains("is not interactable", game.Run("click " + Options + "AwardButton"));

            // Language replaces the option toggles with its own toggle group until Back.
            game.Click(Options + "LanguageButton");
            Assert.False(Active(game, "Canvas/Option/Board/OptionToggles"));
            game.Click("Canvas/Option/Board/LanguageToggles/Board/Korean");
            // The stored value is the SystemLanguage enum number.
            Assert.Equal((int)SystemLanguage.Korean, PlayerPrefs.GetInt("Language"));
            // One language is on at a time, and the one on stays on when clicked again.
            game.Click("Canvas/Option/Board/LanguageToggles/Board/English");
            game.Click("Canvas/Option/Board/LanguageToggles/Board/English");
            string languages = game.Run("dump Canvas/Option/Board/LanguageToggles/Board");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(languages, @"\[on\]"));
            Assert.Contains("English [on]", languages);
            Assert.Equal((int)SystemLanguage.English, PlayerPrefs.GetInt("Language"));
            // Korean is chosen last, so the reset question below is shown in Korean.
            game.Click("Canvas/Option/Board/LanguageToggles/Board/Korean");
            game.Click("Canvas/Option/Board/BackButton");
            Assert.True(Active(game, "Canvas/Option/Board/OptionToggles"));

            // Reset asks first (in the new language); Escape closes the question.
            game.Click(Options + "ResetButton");
            Assert.Contains("게임 초기화", game.Run("dump Canvas/MainUI/ConfirmPopup"));
            game.Key("Escape");
            game.Run("wait 0.5");
            Assert.False(Active(game, "Canvas/MainUI/ConfirmPopup"));

            // Setup for a confirmed reset: a clear, the ending and no-ads flags, and a shelf
            // count.
            Clear(1001);
            var record = UserDatabase.userData;
            record.bEnding = record.bNoAds = true;
            PlayerPrefs.SetInt("clearCount10", 1);
            game.Click(Options + "ResetButton");
            // Confirming deletes the shelf counts at once; after a second the option panel has
            // closed and userData is a new object.
            game.Click("Canvas/MainUI/ConfirmPopup/Confirm");
            Assert.False(PlayerPrefs.HasKey("clearCount10"));
            game.Run("wait 1");
            Assert.False(Active(game, "Canvas/Option"));
            Assert.NotSame(record, UserDatabase.userData);
            // The new record is saved with bAutoLogin, bEnding and bNoAds kept, while the clear of
            // 1001 is gone.
            Assert.Contains("\"bAutoLogin\":true,\"bEnding\":true,\"bNoAds\":true", Saved());
            Assert.False(UserDatabase.userData.mapData[1001].bClear);

            Open(game, "OptionToggle");
            // HowTo from the options loads directly with PrevSceneName empty and DestSceneName
            // Main.
            game.Click(Options + "HowToButton");
            Assert.Equal("HowTo", game.Scene);
            Assert.Equal(("", "Main"), (GameManager.Instance.PrevSceneName, GameManager.Instance.DestSceneName));
            Play.NoErrors();
        }

        [Fact]
        public void J28_NoAdsIsUnpaidByDefault_AGrantedPurchaseSavesItAndRemovesTheAds()
        {
            var game = List("10");
            const string NoAds = "Canvas/NormalUI/Board/NoAdsButton";
            // Without a granted purchase the click changes nothing: bNoAds stays false, nothing is
            // saved and the banner stays.
            game.Click(NoAds);
            Assert.False(UserDatabase.userData.bNoAds);
            Assert.False(PlayerPrefs.HasKey("UserData"));
            Assert.True(Active(game, "AdmobManager/BannerBackground"));

            // Makes the next purchase succeed.
            UnityEngine.Purchasing.UnityPurchasing.GrantNextPurchase();
            game.Click(NoAds);
            // A granted purchase saves bNoAds, hides the banner background, reports a banner
            // height of 0, and leaves the private interstitialAd field null, read through
            // reflection.
            Assert.Contains("\"bNoAds\":true", Saved());
            Assert.False(Active(game, "AdmobManager/BannerBackground"));
            Assert.Equal(0f, AdmobManager.Instance.GetBannerHeight());
            Assert.Null(typeof(AdmobManager).GetField("interstitialAd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(AdmobManager.Instance));
            // The button then stays disabled, with its done icon and its press tint switched off.
            Assert.Contains("NoAdsButton [not interactable]", game.Run("dump " + NoAds));
            Assert.Contains("Icon sprite=noads_done", game.Run("dump " + NoAds));
            Assert.False(game.Find(NoAds).GetComponent<UpdateImageColorOnPressed>().enabled);
            Play.NoErrors();
        }

        [Fact]
        public void J29_MainRequestsTheBannerUnlessAdsAreRemoved()
        {
            var game = Play.Start("Main");
            // bNoAds is set before the guest click so Main's first load sees it and shows no
            // banner.
            UserDatabase.userData.bNoAds = true;
            game.Click("Canvas/GuestButton");
            game.Run("wait 1");
            Assert.False(Active(game, "AdmobManager/BannerBackground"));

            UserDatabase.userData.bNoAds = false;
            // With the flag off again, the reload requests a banner with a positive height.
            Reload(game);
            Assert.True(Active(game, "AdmobManager/BannerBackground"));
            Assert.True(AdmobManager.Instance.GetBannerHeight() > 0f);
            Play.NoErrors();
        }
    }
}
