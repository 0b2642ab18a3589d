/*
 * Checks that values saved by one DataManager are read back by a new one after an engine reset,
 * while levelsPlayedThisSession and fields left untouched come back at their defaults.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataManagerTests
{
    [Fact]
    public void savedProgressAndSettingsSurviveARestart()
    {
        // Deleting the preferences file first means anything read after the restart can only come
        // from this test's own save.
        File.Delete("playerprefs.txt");
        Engine.reset();
        DataManager saved = new DataManager();
        saved.activeLevel = 7;
        saved.isSoundOn = 0;
        saved.dangerSpeedMin = 2.25f;
        saved.levelsPlayedThisSession = 4;
        saved.SaveParams();

        Engine.reset();
        DataManager restarted = new DataManager();

        Assert.Equal(7, restarted.activeLevel);
        Assert.Equal(0, restarted.isSoundOn);
        Assert.Equal(2.25f, restarted.dangerSpeedMin);
        Assert.Equal(0, restarted.levelsPlayedThisSession);
        Assert.Equal(1, restarted.isFirstStart);
        Assert.Equal(11, restarted.mazeColCountMin);
    }
}
