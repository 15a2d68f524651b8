using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests
    {
        [Fact]
        public void Encryption_RoundTripsTheRecordText()
        {
            string text = "{\"bAutoLogin\":true,\"mapData\":{\"1001\":{\"bClear\":false}}}";
            string sealedText = Encryption.EncryptData(text);
            Assert.NotEqual(text, sealedText);
            Assert.Equal(text, Encryption.DecryptData(sealedText));
        }

        [Fact]
        public void J30_TheSavedRecordReadsBackEqualAfterARestart()
        {
            string prefs = Path.GetTempFileName();
            File.Delete(prefs);
            Play.Start("Main", prefs);
            var record = UserDatabase.userData;
            Assert.Equal(1001, System.Linq.Enumerable.First(record.mapData.Keys));
            Assert.Equal(3, System.Linq.Enumerable.Count(record.mapData[10001].completeDivision, done => !done));
            record.mapData[1001].bClear = true;
            record.mapData[1005].completeDivision[1] = true;
            record.chapterEntranceAnimList[0] = false;
            record.bNoAds = true;
            UserDatabase.SaveUserData();
            string saved = JsonMapper.ToJson(record);
            Assert.DoesNotContain("bNoAds", PlayerPrefs.GetString("UserData"));

            Play.Start("Main", prefs);

            Assert.NotSame(record, UserDatabase.userData);
            Assert.Equal(saved, JsonMapper.ToJson(UserDatabase.userData));
            File.Delete(prefs);
            Play.NoErrors();
        }

        [Fact]
        public void J30_WithNothingSavedTheRecordIsNewAndNothingIsWritten()
        {
            Play.Start("Main");
            Assert.False(UserDatabase.userData.bAutoLogin);
            Assert.Equal(7, UserDatabase.userData.chapterClearAnimList.Count);
            Assert.False(PlayerPrefs.HasKey("UserData"));
        }

        [Fact]
        public void SoundSwitchesPersistAcrossScenesAndRuns()
        {
            string prefs = Path.GetTempFileName();
            File.Delete(prefs);
            var game = Play.Start("Main", prefs);
            SoundManager.Instance.SetBGMOnOff(false);
            SoundManager.Instance.SetSFXOnOff(false);
            Assert.Equal(0, PlayerPrefs.GetInt("BGM"));

            UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
            game.Run("wait 1");
            Assert.Contains("playing=Main (muted)", game.Run("dump SoundManager"));

            Play.Start("Main", prefs);
            AudioSource.played.Clear();
            SoundManager.Instance.PlaySFX("Button");
            Assert.Empty(AudioSource.played);
            Assert.Contains("playing=Main (muted)", game.Run("dump SoundManager"));
            SoundManager.Instance.SetBGMOnOff(true);
            Assert.Contains("playing=Main", game.Run("dump SoundManager"));
            Assert.DoesNotContain("muted", game.Run("dump SoundManager"));
            File.Delete(prefs);
        }
    }
}
