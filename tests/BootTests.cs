/*
 * Starts the game from each intro scene and checks that both end in Main. Intro1 gets there after
 * its music and story lines and shows the guest and Google sign-in buttons; Intro2 gets there
 * after a splash alone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void J1_Intro1PlaysTheStoryLinesThenLoadsMainWithTheSignInChoice()
        {
            var game = Play.Start("Intro1");
            Assert.Contains("Intro", AudioSource.played);

            string shown = game.Run("wait 40");

            Assert.Contains("Canvas/Text: \"This is a story about a dream we all once had.\"", shown);
            Assert.Contains("Canvas/Text: \"and deeper...\"", shown);
            Assert.Contains("scene: Main", shown);
            Assert.Equal("Main", game.Run("scene"));
            string dump = game.Run("dump Canvas");
            Assert.Contains("GuestButton", dump);
            Assert.Contains("text=\"Google\\nLogin\"", dump);
            Play.NoErrors();
        }

        [Fact]
        public void J1_Intro2ShowsOnlyTheSplashThenLoadsMain()
        {
            var game = Play.Start("Intro2");
            // Main has not loaded five seconds in, but has one second later.
            Assert.DoesNotContain("scene: Main", game.Run("wait 5"));
            Assert.Contains("scene: Main", game.Run("wait 1"));
            Play.NoErrors();
        }
    }
}
