/*
 * Saves an edited record to a prefs file, restarts the host on that same file, and checks that the
 * reloaded record matches the saved one field for field.
 */
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests
    {
        [Fact]
        public void J30_TheSavedRecordReadsBackEqualAfterARestart()
        {
            string prefs = Path.GetTempFileName();
            // Deleting the new temp file leaves a unique unused path, so the first start sees no
            // saved data and the second start reads what the first one wrote.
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
            // The raw stored string must not show the field name in the clear.
            Assert.DoesNotContain("bNoAds", PlayerPrefs.GetString("UserData"));

            Play.Start("Main", prefs);

            Assert.NotSame(record, UserDatabase.userData);
            Assert.Equal(saved, JsonMapper.ToJson(UserDatabase.userData));
            File.Delete(prefs);
            Play.NoErrors();
        }
    }
}
