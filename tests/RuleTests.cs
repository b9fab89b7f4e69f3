/*
 * Checks single behaviours behind the jobs: wrapped-index list switching, signed angles, camera
 * pivot limits, ad results, training-mode assists, switch-button clicks and car locking. Most
 * tests build a Host, drive its scene with JobTests.Run command strings, then read component state
 * directly. The first test instead resets World itself and calls the helpers directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The stand-in world is static: tests run one at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void SwitchGameObjectByIndexWrapsAndSkipsAnEmptyList()
    {
        World.Reset();
        List<GameObject> list = new List<GameObject> { new GameObject("a"), new GameObject("b"), new GameObject("c") };
        // With three items, index 4 wraps to 1. That item gets the given value, true, and the
        // other two get the opposite.
        ODS_EXtendFun.Switch_GameObject(4, list, true);
        Assert.Equal(new[] { false, true, false }, list.ConvertAll(g => g.activeSelf));
        // Index -1 wraps to the last item, 2, which gets false while the other two turn to true.
        ODS_EXtendFun.Switch_GameObject(-1, list, false);
        Assert.Equal(new[] { true, true, false }, list.ConvertAll(g => g.activeSelf));
        // Passes only if an empty list is ignored without throwing.
        ODS_EXtendFun.Switch_GameObject(0, new List<GameObject>(), true);
    }

    [Fact]
    public void GetAngleIsSignedAboutUp()
    {
        Assert.Equal(90f, MyMath.GetAngle(Vector3.forward, Vector3.right), 3);
        Assert.Equal(-90f, MyMath.GetAngle(Vector3.forward, Vector3.left), 3);
        // Passing true makes the left turn read 90 as well, so the sign is dropped.
        Assert.Equal(90f, MyMath.GetAngle(Vector3.forward, Vector3.left, true), 3);
    }

    [Fact]
    public void CameraPivotsStopAtTheirLimits()
    {
        Host host = new Host();
        LT_TariningCar.CamGroup group = host.Scene.Manager.LoadedCar.CamGroups[0];
        JobTests.Run(host, "LT_GameManager Start_TrainDrive", "stick ScreenY 30", "stick ScreenY 0");
        // A Y stick of 30 leaves the X pivot at 330, Unity's reading of -30 degrees.
        Assert.Equal(330f, group.CamRotateCenter_X.localEulerAngles.x, 2);
        JobTests.Run(host, "stick ScreenX 120");
        // An X stick of 120 stops the Y pivot at 90. Then -30 takes it to 60, and -200 stops it at
        // 270, which is -90.
        Assert.Equal(90f, group.CamRotateCenter_Y.localEulerAngles.y, 2);
        JobTests.Run(host, "stick ScreenX -30");
        Assert.Equal(60f, group.CamRotateCenter_Y.localEulerAngles.y, 2);
        JobTests.Run(host, "stick ScreenX -200");
        Assert.Equal(270f, group.CamRotateCenter_Y.localEulerAngles.y, 2);
    }

    [Fact]
    public void FinishedAndSkippedAdsUnlockAndFailedOnesSaySo()
    {
        Host host = new Host();
        LT_GameManager m = host.Scene.Manager;
        foreach (ShowResult result in new[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed })
        {
            // Relocks before each result so an unlock can only come from that ad.
            m.ChooseMap.Useable = false;
            Advertisement.SetNextShowResult(result);
            JobTests.Run(host, "LT_GameManager WatchVideo");
            Assert.Equal(result != ShowResult.Failed, m.ChooseMap.Useable);
            // A failed ad leaves the map locked and shows T_Fail, while finished and skipped ones
            // both show T_Success.
            Assert.Equal(result == ShowResult.Failed ? m.T_Fail : m.T_Success, m.ReturnText.text);
        }
    }

    [Fact]
    public void TrainingModeAssistsTowardTheClutchTargetSpeed()
    {
        Host host = new Host();
        ODS_CustomInput_UI ui = host.Scene.Controls;
        JobTests.Run(host, "LT_GameManager Start_TrainDrive", "ODS_CustomInput_UI BT_StartEngine", "key Space", "key LeftShift",
            "slide Clutch 0.8", "key LeftControl");
        // With the clutch at 0.8, the gear stays neutral, the target speed is 0 and a 0.05 brake
        // is held.
        Assert.Equal(MyGear.N, ui.CurrentMyGear);
        Assert.Equal(0f, ui.RightSpeed);
        Assert.Equal(0.05f, ui.CustomInput.Break, 3);
        JobTests.Run(host, "slide Clutch 0");
        // Releasing the clutch fully sets the target speed to 7 and applies gas between 0.06 and
        // 0.07.
        Assert.Equal(7f, ui.RightSpeed);
        Assert.InRange(ui.CustomInput.Gas, 0.06f, 0.0701f);
        // Raising the car's speed to 20 must not push the gas out of that band within two frames.
        ui.carController.carController.speed = 20;
        JobTests.Run(host, "frames 2");
        Assert.InRange(ui.CustomInput.Gas, 0.06f, 0.0701f);
    }

    [Fact]
    public void SwitchButtonClickFollowsTheStateBeforeTheClick()
    {
        Host host = new Host();
        ODS_SwitchButton mode = host.Scene.Controls.InputModeSwitch;
        int on = 0, off = 0;
        mode.ClickWhenOn.AddListener(() => on++);
        mode.ClickWhenOff.AddListener(() => off++);
        JobTests.Run(host, "LT_GameManager Start_TrainDrive", "frames 1");
        mode.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        // Only ClickWhenOff fires on this first click.
        Assert.Equal((0, 1), (on, off));
        JobTests.Run(host, "frames 1", "InputModeSwitch onClick");
        // The second click fires only ClickWhenOn and leaves simple input off.
        Assert.Equal((1, 1), (on, off));
        Assert.False(host.Scene.Controls.UseSimpleInput);
    }

    [Fact]
    public void LockedCarsAndIndexesPastTheList()
    {
        Host host = new Host();
        LT_GameManager m = host.Scene.Manager;
        Assert.False(m.LockButton.activeSelf);
        JobTests.Run(host, "select CarSelector 1", "frames 2");
        // Selecting car 1 shows the lock button.
        Assert.True(m.LockButton.activeSelf);
        JobTests.Run(host, "select CarSelector 5", "frames 2");
        // After selecting index 5, the loaded car is the one named SUV.
        Assert.True(m.LoadedCar && m.LoadedCar.CarName == "SUV");
        JobTests.Run(host, "LT_GameManager GetAllCar");
        // After GetAllCar, the lock button is hidden again.
        Assert.False(m.LockButton.activeSelf);
    }
}
