/*
 * Checks that the loading logo takes the first palette colour, that its slider grows between the
 * first and second second, and that by 4.5 s ad 1 has completed and the main menu is active.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootShowsLoadingInUserColourThenLoadsMenuAndShowsAdOne()
    {
        Play.Boot(toMenu: false);
        Play.Do("wait 1");
        LoadView load = Play.All<LoadView>()[0];
        Assert.Equal(AppConst.g_colors[0], load.m_logo.color);
        float early = load.mSlider.value;
        Assert.True(early > 0);
        Play.Do("wait 1");
        Assert.True(load.mSlider.value > early);
        string printed = Play.Do("wait 2.5");
        Assert.Contains("ad 1: complete", printed);
        Assert.NotNull(MainMenu.m_MainMenu);
        Assert.True(MainMenu.m_MainMenu.gameObject.activeInHierarchy);
    }
}
