using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job of JOBS.md, driven from where it starts through the scene of example/.</summary>
public class JobTests
{
    /// <summary>What the action printed.</summary>
    public static string Said(Action action)
    {
        // Console.Out is replaced for the length of the action and restored in the finally, so
        // output is captured even when the action throws, and the exception still reaches the
        // test.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>Runs each command as the program does and returns what they printed.</summary>
    public static string Run(Host host, params string[] commands)
    {
        // Commands run one at a time, in the order given, inside a single capture, so the returned
        // text covers all of them; an exception from one command stops the rest.
        return Said(() => Array.ForEach(commands, host.Do));
    }

    /// <summary>The newest object of that name in the scene.</summary>
    public static GameObject Named(string name)
    {
        // FindLast takes the last match, and each GameObject is appended to World.Objects when it
        // is constructed, so a copy made after its source wins; the result is null when nothing
        // has that name. Destroyed objects stay in the list until a frame ends, so one may still
        // be returned.
        return World.Objects.FindLast(g => g.name == name);
    }

    /// <summary>A started game whose drive has begun, in simple controls, engine on and handbrake off.</summary>
    public static Host Driving()
    {
        Host host = new Host();
        // DriveWithManualControls starts a drive without the InputModeSwitch command and drives
        // with keys and the Gas slider, so in these tests the switch is what sets up simple
        // controls.
        Run(host, "LT_GameManager Start_TrainDrive", "InputModeSwitch onClick", "ODS_CustomInput_UI BT_StartEngine", "ODS_CustomInput_UI BT_HandBreak_Up");
        return host;
    }

    static LT_TrainingMap Hills(Host host)
    {
        // MapUnits[1] is the second map entry, which BrowseMaps shows is the locked Hills entry;
        // every test that uses this helper depends on that order of units.
        return host.Scene.Manager.MapUnits[1].GetComponent<LT_MapInfoUnit>().ShowingMap;
    }

    [Fact]
    public void StartTheGame()
    {
        Host host = null;
        // The Host is built inside Said so that whatever its construction prints is captured for
        // the check below.
        string said = Said(() => host = new Host());
        LT_GameManager m = host.Scene.Manager;
        // World.Run catches exceptions from scripts and prints them with their type name instead
        // of throwing, so the captured text is where a failure during start-up would show.
        Assert.DoesNotContain("Exception", said);
        Assert.True(Advertisement.isInitialized);
        Assert.Equal(2, m.MapUnits.Count);
        Assert.Equal("Town", m.ChooseMap.MapName);
        Assert.Equal("Town", m.GlobalInfo.MapName.text);
        Assert.Equal(2, m.CarSelector.itemList.Count);
        Assert.Equal("Sedan", m.LoadedCar.CarName);
        Assert.Equal("Sedan", m.CarSelector.label.text);
        // Assert.Equal on Vector3 falls back to struct equality and compares the three floats with
        // no tolerance, so the car must stand exactly at the creation point.
        Assert.Equal(m.CarCreatPostion.position, m.LoadedCar.transform.position);
        Assert.False(m.LoadedCar.carController.enabled);
        Assert.True(m.MainUI.activeSelf);
        Assert.False(host.Scene.Controls.gameObject.activeSelf);
    }

    [Fact]
    public void ChooseACar()
    {
        Host host = new Host();
        LT_TariningCar old = host.Scene.Manager.LoadedCar;
        Run(host, "select CarSelector 1", "frames 2");
        // Assert.False goes through Object's implicit bool, which is false once World.Destroy has
        // flagged the object, so this holds as soon as the old car is destroyed, whether or not it
        // has left World.Objects.
        Assert.False(old);
        Assert.Equal("SUV", host.Scene.Manager.LoadedCar.CarName);
        Assert.Equal("SUV", host.Scene.Manager.CarSelector.label.text);
        Assert.True(host.Scene.Manager.LockButton.activeSelf);
    }

    [Fact]
    public void BrowseMaps()
    {
        Host host = new Host();
        LT_GameManager m = host.Scene.Manager;
        LT_MapInfoUnit hillsEntry = m.MapUnits[1].GetComponent<LT_MapInfoUnit>();
        Assert.Equal("**Hills**", hillsEntry.MapName.text);
        Assert.Equal("Hills", hillsEntry.MapSprite.sprite.name);
        // Hills starts locked while Town, the map chosen at start, shows the unlocked text;
        // UnlockByAd later makes Hills usable.
        Assert.True(hillsEntry.MapLock.activeSelf);
        Assert.Equal("Streets and crossings", m.GlobalInfo.MapInfo.text);
        Assert.Equal("已解锁", m.GlobalInfo.MapLockState.text);

        m.ChooseMapToGM(Hills(host));
        // ChooseMapToGM is called directly rather than through a command, and the info texts are
        // read only after one frame has run.
        Run(host, "frames 1");
        Assert.Equal("Hills", m.GlobalInfo.MapName.text);
        Assert.Equal("普通地图", m.GlobalInfo.MapInfo.text);
        Assert.Equal("未解锁", m.GlobalInfo.MapLockState.text);
    }

    [Fact]
    public void ChooseAndLoadAMap()
    {
        Host host = new Host();
        LT_GameManager m = host.Scene.Manager;
        Run(host, "LT_MapInfoUnit OnClik");
        LT_TrainingMap town = m.LoadedMap;
        // World.Copy names a copy after its source with "(Clone)" appended, so the loaded map is a
        // copy of an object named Map_Town.
        Assert.Equal("Map_Town(Clone)", town.name);
        // ReStartPoint begins at the map's first start transform; CheckpointsAndRestart shows it
        // moving to a checkpoint.
        Assert.Equal(town.StartTransforms[0], m.ReStartPoint);
        // ConvertAll maps each start-point button to its activeSelf: Town shows the first two of
        // three, and after the switch to Hills all three are active.
        Assert.Equal(new[] { true, true, false }, m.ChoosePointBTs.ConvertAll(b => b.activeSelf));

        m.ChooseMapToGM(Hills(host));
        Run(host, "frames 1");
        // The Town copy counts as null after the switch, so loading another map destroys the one
        // loaded before it.
        Assert.False(town);
        Assert.Equal("Map_Hills(Clone)", m.LoadedMap.name);
        Assert.Equal(new[] { true, true, true }, m.ChoosePointBTs.ConvertAll(b => b.activeSelf));
    }

    [Fact]
    public void StartAndEndADrive()
    {
        Host host = new Host();
        LT_GameManager m = host.Scene.Manager;
        Run(host, "LT_GameManager Start_TrainDrive");
        // Starting a drive turns on the car controller, the camera parent and the driving controls
        // and hides the main menu; ending it reverses each of these and puts the car back at
        // CarCreatPostion.
        Assert.True(m.LoadedCar.carController.enabled);
        Assert.True(m.LoadedCar.Cam_Parent.activeSelf);
        Assert.True(host.Scene.Controls.gameObject.activeSelf);
        Assert.False(m.MainUI.activeSelf);

        Run(host, "LT_GameManager End_TrainDrive", "frames 2");
        Assert.True(m.MainUI.activeSelf);
        Assert.False(host.Scene.Controls.gameObject.activeSelf);
        Assert.Equal(m.CarCreatPostion.position, m.LoadedCar.transform.position);
        Assert.False(m.LoadedCar.carController.enabled);
    }

    [Fact]
    public void DriveWithSimpleControls()
    {
        Host host = Driving();
        RCC_CarControllerV3 car = host.Scene.Manager.LoadedCar.carController;
        // Forward is held for 100 frames, and the check needs both a speed above 5 and a move of
        // more than one unit along z.
        Run(host, "ODS_CustomInput_UI GoForwardDown", "frames 100", "ODS_CustomInput_UI GoForwardUP");
        Assert.True(car.speed > 5 && car.transform.position.z > 1);
        Run(host, "ODS_CustomInput_UI GoBackDown", "frames 20");
        Assert.Equal(-1, car.direction);
        // z is sampled while back is held and 20 more frames run before the next check, so a
        // smaller z afterwards means the car really moved backwards past that point.
        float z = car.transform.position.z;
        Run(host, "frames 20", "ODS_CustomInput_UI GoBackUP", "axis Vertical 1", "frames 2");
        Assert.True(car.transform.position.z < z);
        // With back released, a Vertical axis of 1 gives a Gas of 0.3 (compared to three
        // decimals), so the axis is not passed straight through; an axis of 0 gives exactly 0.
        Assert.Equal(0.3f, car.CustomInput.Gas, 3);
        Run(host, "axis Vertical 0");
        Assert.Equal(0f, car.CustomInput.Gas);
    }

    [Fact]
    public void DriveWithManualControls()
    {
        Host host = new Host();
        ODS_CustomInput_UI ui = host.Scene.Controls;
        RCC_CarControllerV3 car = host.Scene.Manager.LoadedCar.carController;
        // This drive skips InputModeSwitch and does not release the handbrake; after the Space and
        // LeftShift keys the gear text reads G1.
        Run(host, "LT_GameManager Start_TrainDrive", "ODS_CustomInput_UI BT_StartEngine", "key Space", "key LeftShift");
        Assert.Equal("G1", ui.CurrentGearText.text);
        Run(host, "slide Gas 1", "frames 20");
        Assert.True(car.speed > 0);
        // After RightShift, LeftShift and LeftControl, the UI's gear is MyGear.G2 while the
        // controller's currentGear is 1, so the two count gears differently.
        Run(host, "key RightShift", "key LeftShift", "key LeftControl");
        Assert.Equal(MyGear.G2, ui.CurrentMyGear);
        Assert.Equal(1, car.currentGear);
        // With the clutch button down the Clutch slider reads 1, and the empty-gear button shows
        // neutral both in the gear text and in car.NGear.
        Run(host, "ODS_CustomInput_UI BT_CBDowm", "ODS_CustomInput_UI BT_EmptyGear");
        Assert.Equal(1, ui.Clutch.value);
        Assert.Equal("空挡", ui.CurrentGearText.text);
        Assert.True(car.NGear);
        // From neutral, LeftControl selects reverse: the text reads R and the controller's
        // direction is -1.
        Run(host, "key LeftControl");
        Assert.Equal("R", ui.CurrentGearText.text);
        Assert.Equal(-1, car.direction);
    }

    [Fact]
    public void Steer()
    {
        Host host = new Host();
        ODS_CustomInput_UI ui = host.Scene.Controls;
        Run(host, "LT_GameManager Start_TrainDrive", "stick SteerAxis 0.5", "frames 1");
        // A stick value of 0.5 reaches CustomInput.Steer unchanged and appears on the first
        // steering slider; the image angle is compared to two decimals because it is read back
        // through the stub's quaternion maths.
        Assert.Equal(0.5f, ui.CustomInput.Steer);
        Assert.Equal(0.5f, ui.ShowSteerSliders[0].value);
        Assert.Equal(90f, ui.SteerImages[0].localEulerAngles.z, 2);

        // A stick value of 0.05 gives a steer of exactly 0, so small values fall in a dead zone;
        // the test does not fix how wide it is.
        Run(host, "stick SteerAxis 0.05");
        Assert.Equal(0f, ui.CustomInput.Steer);
        // Tilt 20 is set before the tilt mode is switched on; with GY_Slider at 1, tilt 0 then
        // gives a steer of 0.5, and tilt 358 gives 0.55, both compared to three decimals.
        Run(host, "stick SteerAxis 0", "tilt 20", "ODS_CustomInput_UI SwitchGY", "slide GY_Slider 1", "tilt 0");
        Assert.Equal(0.5f, ui.CustomInput.Steer, 3);
        Run(host, "tilt 358");
        Assert.Equal(0.55f, ui.CustomInput.Steer, 3);
    }

    [Fact]
    public void EngineHandbrakeLightsAndIndicators()
    {
        Host host = new Host();
        ODS_CustomInput_UI ui = host.Scene.Controls;
        Run(host, "LT_GameManager Start_TrainDrive", "ODS_CustomInput_UI BT_StartEngine", "ODS_CustomInput_UI BT_HandBreak_Up",
            "LT_TariningCar SwitchHeadLights_No_Low_High 1", "LT_TariningCar Indicator_Switch Left", "frames 1");
        // Starting the engine shows on both the manual and the simple engine switch, and the
        // handbrake switch shows its first On group.
        Assert.True(ui.carCondition.Engine && ui.EngineSwitch.isOn && ui.EngineSwitch_Simple.isOn);
        Assert.True(ui.HandBreakSwitch.isOn && ui.HandBreakSwitch.On_Groups[0].activeSelf);
        Assert.True(ui.LowLightSwitch.isOn && !ui.HighLightSwitch.isOn);
        Assert.True(ui.LeftLightSwitch.isOn && !ui.RightLightSwitch.isOn && !ui.DoubleLightSwitch.isOn);

        // These commands toggle: the engine switch goes off, the handbrake goes to its Off group,
        // and indicator All turns on the right and the double switches; the left switch is not
        // checked here.
        Run(host, "ODS_CustomInput_UI BT_SwitchEngine", "ODS_CustomInput_UI BT_SwitchHandBreak", "LT_TariningCar Indicator_Switch All", "frames 1");
        Assert.False(ui.EngineSwitch.isOn);
        Assert.True(!ui.HandBreakSwitch.isOn && ui.HandBreakSwitch.Off_Groups[0].activeSelf);
        Assert.True(ui.RightLightSwitch.isOn && ui.DoubleLightSwitch.isOn);
    }

    [Fact]
    public void CamerasAndMirrors()
    {
        Host host = new Host();
        LT_TariningCar car = host.Scene.Manager.LoadedCar;
        Run(host, "LT_GameManager Start_TrainDrive", "ODS_CustomInput_UI SwitchView");
        // SwitchView sets CamIndex to 1, and SwitchCarCam then brings it back to 0.
        Assert.Equal(1, car.CamIndex);
        Run(host, "ODS_CustomInput_UI SwitchCarCam", "stick ScreenX 30", "frames 1");
        Assert.Equal(0, car.CamIndex);
        // A ScreenX of 30 turns the first camera group's Y rotation centre to 60 degrees within
        // one frame.
        Assert.Equal(60f, car.CamGroups[0].CamRotateCenter_Y.localEulerAngles.y, 2);
        Run(host, "stick ScreenX 0", "stick ScreenY 5", "stick ScreenY 0");
        // localEulerAngles reads angles back in 0 to 360, so 355 is also how a -5 degree turn
        // reads: (-5 % 360 + 360) % 360 = 355.
        Assert.Equal(355f, car.CamGroups[0].CamRotateCenter_X.localEulerAngles.x, 2);
        Run(host, "ODS_CustomInput_UI SwitchCam_Left", "ODS_CustomInput_UI SwitchMirror_Right", "ODS_CustomInput_UI SwitchCam_Top");
        // After the three switches, every named view is disabled and both named mirrors are
        // enabled; which switch changed which camera is not checked one by one.
        Assert.False(car.LeftViewMirror.enabled || car.RightMirror.enabled || car.TopView.enabled);
        Assert.True(car.LeftMirror.enabled && car.RightViewMirror.enabled);
    }

    [Fact]
    public void CheckpointsAndRestart()
    {
        Host host = new Host();
        LT_GameManager m = host.Scene.Manager;
        Run(host, "LT_MapInfoUnit OnClik");
        // Named takes the newest object called Checkpoint, so a copy made when the map loaded wins
        // over any earlier one.
        LT_MapUnit checkpoint = Named("Checkpoint").GetComponent<LT_MapUnit>();
        // ResetCar runs before the car has moved, then simple controls, engine, handbrake and
        // forward are applied; 300 frames of forward driving must carry the car to the checkpoint.
        Run(host, "LT_GameManager Start_TrainDrive", "ODS_CustomInput_UI ResetCar", "InputModeSwitch onClick",
            "ODS_CustomInput_UI BT_StartEngine", "ODS_CustomInput_UI BT_HandBreak_Up", "ODS_CustomInput_UI GoForwardDown", "frames 300");
        Assert.Equal(checkpoint.RestartPoint, m.ReStartPoint);
        Assert.Equal(checkpoint, m.UsingMapUnit);

        // The camera is turned and released before the reset, so the last check shows that
        // ResetCar also returns the camera's Y rotation to 0.
        Run(host, "stick ScreenX 30", "stick ScreenX 0", "ODS_CustomInput_UI ResetCar");
        RCC_CarControllerV3 car = m.LoadedCar.carController;
        Assert.Equal(checkpoint.RestartPoint.position, car.transform.position);
        // After the reset the car stands still with the handbrake on and the engine off, so
        // driving again needs both buttons.
        Assert.True(car.speed == 0 && car.CustomInput.HandBreak && !car.engineRunning);
        Assert.Equal(0f, m.LoadedCar.CamGroups[0].CamRotateCenter_Y.localEulerAngles.y);
    }

    [Fact]
    public void UnlockByAd()
    {
        Host host = new Host();
        LT_GameManager m = host.Scene.Manager;
        // With Town chosen and no result set by SetNextShowResult, watching a video shows T_Fail.
        Run(host, "LT_GameManager WatchVideo");
        Assert.Equal(m.T_Fail, m.ReturnText.text);

        LT_TrainingMap hills = Hills(host);
        m.ChooseMapToGM(hills);
        Run(host, "frames 1");
        // SetNextShowResult fixes what the next ad returns; with Finished, the chosen Hills map
        // becomes usable.
        Advertisement.SetNextShowResult(ShowResult.Finished);
        Run(host, "LT_GameManager WatchVideo");
        Assert.True(hills.Useable);
        Assert.Equal(m.T_Success, m.ReturnText.text);

        // TGSDK only logs its calls, so the printed text is the only evidence that test mode made
        // ShowYomobVideo open the test view.
        string said = Run(host, "LT_GameManager SwitchTestMode", "LT_GameManager ShowYomobVideo");
        Assert.Contains("TGSDK.ShowTestView", said);
        Assert.True(m.WatchSuccess);
    }

    [Fact]
    public void Settings()
    {
        Host host = new Host();
        Run(host, "LT_GameManager SetQuality 3", "LT_GameManager CopyQQGroupNumber", "LT_GameManager ExitGame");
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal("123456789", GUIUtility.systemCopyBuffer);
        Assert.True(World.QuitRequested);
    }

    [Fact]
    public void UIParts()
    {
        Host host = new Host();
        Slider gas = host.Scene.Controls.Gas;
        // Gas ends at 0.5 after jumps to 1 and to 3, so neither value is simply copied into the
        // slider, and nothing printed contains "cannot".
        string said = Run(host, "LT_GameManager Start_TrainDrive", "ODS_Slider JumpValueTo 1", "ODS_Slider JumpValueTo 3");
        Assert.Equal(0.5f, gas.value);
        Assert.DoesNotContain("cannot", said);
        // Selecting the second map unit opens SettingsPanel; a touch then closes it and the unit
        // image shows the second sprite.
        Run(host, "select MapUnitSelector 1");
        Assert.True(Named("SettingsPanel").activeSelf);
        Run(host, "touch");
        Assert.Equal("MapUnitSprite1", Named("MapUnitImage").GetComponent<Image>().sprite.name);
        Assert.False(Named("SettingsPanel").activeSelf);
    }

    [Fact]
    public void InspectorMirrors()
    {
        Host host = Driving();
        Run(host, "ODS_CustomInput_UI GoForwardDown", "frames 10");
        LT_TariningCar car = host.Scene.Manager.LoadedCar;
        // ODS_CarController copies the controller's gas input and gear, and carCondition copies
        // its speed; the comparisons are exact, so every copy must match after the tenth frame.
        ODS_CarController mirror = car.GetComponent<ODS_CarController>();
        Assert.Equal(car.carController.gasInput, mirror.gasInput);
        Assert.Equal(car.carController.currentGear, mirror.CurrentGear);
        Assert.Equal(car.carController.speed, car.carCondition.R_Speed);
        Assert.True(car.carCondition.Engine && car.carCondition.R_gasInput > 0);
    }

    [Fact]
    public void BrakeZoneGizmos()
    {
        Host host = new Host();
        host.Scene.Manager.ChooseMapToGM(Hills(host));
        // World.DrawGizmos clears Gizmos.Cubes before drawing, so the count covers one drawing
        // pass, not a running total.
        string said = Run(host, "gizmos");
        Assert.Equal(2, Gizmos.Cubes.Count);
        // The expected lines fix each brake zone's box as printed: red at a quarter alpha, centred
        // at z 60 and z 100, 8 wide, 2 high and 10 or 20 deep.
        Assert.Contains("cube RGBA(1.000, 0.000, 0.000, 0.250) at (0.00, 0.00, 60.00) size (8.00, 2.00, 10.00)", said);
        Assert.Contains("at (0.00, 0.00, 100.00) size (8.00, 2.00, 20.00)", said);
    }
}
