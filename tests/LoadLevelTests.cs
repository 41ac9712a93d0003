/*
 * Drives the _LoadLevel scene with SceneTest's Play and checks what it prints, which scene it ends
 * in and what it leaves in LoadLevel's static sex fields. Engine.Settings["sceneName"] picks the
 * target: a known name switches scenes within about a second, while an unknown one leaves the
 * loader where it is.
 */
using UnityEngine;
using Xunit;

public class LoadLevelTests : SceneTest
{
    [Fact]
    public void HostSceneSetsTheSexAndLoadsWhileTheSliderRises()
    {
        Engine.Settings["sceneName"] = "Birthday_Girl";
        Play("_LoadLevel", "wait 0.1");

        Assert.True(Printed("Host: onUnityEvent(0 LoadLevelStart)"));
        // After 0.1 s the load is still under way: the slider has risen above zero, but the scene
        // has not changed yet.
        Assert.InRange(Find<UISlider>("LoadProgressUI").value, 0.01f, 1f);
        Assert.Equal("_LoadLevel", Engine.CurrentScene);

        Play(null, "wait 1");
        Assert.Equal("Birthday_Girl", Engine.CurrentScene);
        Assert.Equal("Girl", LoadLevel.sex);
        Assert.Equal(Sex.Girl, LoadLevel.selectedSex);
        Assert.NotNull(Engine.Find("Bridge"));
        Assert.Null(Engine.Find("LoadProgressUI"));
    }

    [Fact]
    public void UnknownSceneNameLeavesTheSexUnknownAndCannotLoad()
    {
        Engine.Settings["sceneName"] = "Nowhere";
        Play("_LoadLevel", "wait 1");

        Assert.Equal(Sex.Unknown, LoadLevel.selectedSex);
        Assert.True(Printed("Level 'Nowhere' (-1) couldn't be loaded"));
        Assert.Equal("_LoadLevel", Engine.CurrentScene);
    }
}
