/*
 * Checks the statistics save. Taps counted through the host's tap command persist across a restart
 * on the same data folder, and merging two saves keeps the larger session count and the stronger
 * ID type.
 */
using H.Common;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class SaveTests
    {
        [Fact]
        public void EachTapIsCountedAndSurvivesARestart()
        {
            TestHost.Start();
            TestHost.Run("tap");
            TestHost.Run("tap 10 10");
            Assert.Equal(2, HCommon.Save.GetGameStatisticsSaveData().GetParamIfExist("taps"));
            Assert.True(HCommon.Save.GetGameStatisticsSaveData().IsGame);

            // Restart keeps DataDir, so the count of 2 is loaded back and the next tap makes it 3.
            TestHost.Restart();
            TestHost.Run("tap");
            Assert.Equal(3, HCommon.Save.GetGameStatisticsSaveData().GetParamIfExist("taps"));
        }

        [Theory]
        [InlineData("facebook", "online", "facebook")] // a facebook id is kept
        [InlineData("online", "facebook", "facebook")] // the other's facebook id is taken
        [InlineData("online", "offline", "online")] // an online id is kept
        [InlineData("offline", "online", "online")] // any other id takes the other's, unless offline
        [InlineData("", "offline", "")]
        public void MergeKeepsMoreSessionsAndTheHigherIdType(string own, string other, string merged)
        {
            StatisticsSaveData save = ScriptableObject.CreateInstance<StatisticsSaveData>();
            StatisticsSaveData otherSave = ScriptableObject.CreateInstance<StatisticsSaveData>();
            save.IDType = own;
            save.Sessions = 3;
            otherSave.IDType = other;
            otherSave.Sessions = 5;
            // Own 3 sessions against the other's 5 merge to 5 in every row, whichever ID type
            // wins; an empty own ID against an offline one stays empty.
            save.MergeSave(otherSave);
            Assert.Equal(merged, save.IDType);
            Assert.Equal(5, save.Sessions);
        }
    }
}
