/*
 * Builds in code the object tree the game scripts expect, giving each reference field a fresh
 * object named as a scene would name it. UI objects get a RectTransform through UI, others a plain
 * Transform through Add or Obj. Templates the scripts copy at run time (the cars, the map entry
 * and the maps) sit under the inactive Prefabs root, which Host.Target skips. They reach the game
 * only through an AssetReference or Addressables.Registry. HorizontalSelector has no change event
 * here, so SelectorWiring records the handler that Host calls for "select".
 */
using System.Collections.Generic;
using Cinemachine;
using Michsky.UI.ModernUIPack;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that the scripts' fields name, as a Unity scene would hold it: the manager, the menu
/// and driving UI, and under an inactive root the prefabs of two cars, the map-list entry and two maps.
/// </summary>
public class Scene
{
    public LT_GameManager Manager;
    public ODS_CustomInput_UI Controls;
    /// <summary>
    /// Host.InPrefabs compares each object's ancestors against this root.
    /// </summary>
    public GameObject Prefabs;
    /// <summary>What the scene wires to each HorizontalSelector's change.</summary>
    public readonly Dictionary<HorizontalSelector, System.Action<int>> SelectorWiring = new Dictionary<HorizontalSelector, System.Action<int>>();

    static GameObject Obj(string name, Transform parent, bool ui = false)
    {
        // UI objects get a RectTransform, which the UI layout needs; the others keep a plain
        // Transform.
        GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // worldPositionStays false keeps the local values as set, and a null parent leaves the
        // object at the root.
        g.transform.SetParent(parent, false);
        return g;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static T UI<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent, true).AddComponent<T>();
    }

    public static Scene Build()
    {
        World.Reset();
        Scene s = new Scene();
        s.Prefabs = new GameObject("Prefabs");
        // The root is deactivated before anything is put under it, so the templates never start
        // out active.
        s.Prefabs.SetActive(false);
        LT_GameManager m = s.Manager = new GameObject("GameManager").AddComponent<LT_GameManager>();
        m.LockIndex = 0;

        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        GameObject mainUI = m.MainUI = Obj("MainUI", canvas, true);
        m.LockButton = UI<Button>("LockButton", mainUI.transform).gameObject;
        m.CarSelector = UI<HorizontalSelector>("CarSelector", mainUI.transform);
        m.CarSelector.label = UI<Text>("CarLabel", m.CarSelector.transform);
        // The handler receives the selector's new index.
        s.SelectorWiring[m.CarSelector] = m.LoadCarFromAsset;
        m.MapInfoUnitGrid = Obj("MapInfoUnitGrid", mainUI.transform, true).transform;
        LT_MapInfoGlobal info = m.GlobalInfo = UI<LT_MapInfoGlobal>("GlobalInfo", mainUI.transform);
        info.MapSprite = UI<Image>("MapSprite", info.transform);
        info.MapName = UI<Text>("MapName", info.transform);
        info.MapInfo = UI<Text>("MapInfo", info.transform);
        info.MapLockState = UI<Text>("MapLockState", info.transform);
        for (int i = 1; i <= 3; i++)
        {
            m.ChoosePointBTs.Add(UI<Button>("ChoosePointBT" + i, mainUI.transform).gameObject);
        }
        LT_MapUnitInfo unitInfo = UI<LT_MapUnitInfo>("MapUnitInfo", mainUI.transform);
        unitInfo.MapUnitSelector = UI<HorizontalSelector>("MapUnitSelector", unitInfo.transform);
        unitInfo.mapUnitImage = UI<Image>("MapUnitImage", unitInfo.transform);
        unitInfo.Sprites.Add(new Sprite { name = "MapUnitSprite0" });
        unitInfo.Sprites.Add(new Sprite { name = "MapUnitSprite1" });
        s.SelectorWiring[unitInfo.MapUnitSelector] = unitInfo.changSprite;
        UI<EmptyAreaClose>("SettingsPanel", canvas);
        m.ReturnInfo = Obj("ReturnInfo", canvas, true);
        m.ReturnText = UI<Text>("ReturnText", m.ReturnInfo.transform);
        m.AdsDebugText = UI<Text>("AdsDebugText", canvas);
        m.ActiveGameObjectsOnReset.Add(mainUI);
        m.UnactiveGameObjectsOnReset.Add(m.ReturnInfo);

        // The chained assignment makes one component both the manager's CarOperatorUI and
        // Scene.Controls.
        ODS_CustomInput_UI c = m.CarOperatorUI = s.Controls = UI<ODS_CustomInput_UI>("CarOperatorUI", canvas);
        m.ActiveUIOnDriving.Add(c.gameObject);
        m.UnActiveUIOnDriving.Add(mainUI);
        c.Clutch = UI<Slider>("Clutch", c.transform);
        c.Break = UI<Slider>("Break", c.transform);
        ODS_Slider gas = UI<ODS_Slider>("Gas", c.transform);
        gas.JumpValues.AddRange(new[] { 0f, 0.5f, 1f });
        // The Slider is read from the Gas object rather than added here, so it must already sit
        // beside ODS_Slider.
        c.Gas = gas.GetComponent<Slider>();
        c.GY_Slider = UI<Slider>("GY_Slider", c.transform);
        c.GYMaxAngle_Text = UI<Text>("GYMaxAngle_Text", c.transform);
        c.GYtext = UI<Text>("GYtext", c.transform);
        c.CurrentGearText = UI<Text>("CurrentGearText", c.transform);
        c.GY_X = Obj("GY_X", c.transform, true);
        c.GY_Y = Obj("GY_Y", c.transform, true);
        c.GY_Z = Obj("GY_Z", c.transform, true);
        // Every public ODS_SwitchButton field gets its own object named after the field, with one
        // On and one Off child group, so a new switch field is filled without editing this method.
        foreach (var f in typeof(ODS_CustomInput_UI).GetFields())
        {
            if (f.FieldType == typeof(ODS_SwitchButton))
            {
                ODS_SwitchButton b = UI<ODS_SwitchButton>(f.Name, c.transform);
                b.On_Groups.Add(Obj("On", b.transform, true));
                b.Off_Groups.Add(Obj("Off", b.transform, true));
                f.SetValue(c, b);
            }
        }
        Slider steer = UI<Slider>("SteerSlider", c.transform);
        // maxValue keeps its default of 1, so steering spans -1 to 1.
        steer.minValue = -1;
        c.ShowSteerSliders.Add(steer);
        c.SteerImages.Add((RectTransform)Obj("SteerImage", c.transform, true).transform);

        // The cameras and spawn points sit at the root, outside both the canvas and Prefabs.
        m.SceneVCam = Add<CinemachineFreeLook>("SceneVCam", null);
        m.MainCamera = Add<Camera>("MainCamera", null);
        m.MapCreatPosition = Obj("MapCreatPosition", null).transform;
        m.CarCreatPostion = Obj("CarCreatPostion", null).transform;

        string[] carNames = { "Sedan", "SUV" };
        foreach (string carName in carNames)
        {
            GameObject car = Obj(carName, s.Prefabs.transform);
            car.tag = "Player";
            car.AddComponent<Rigidbody>();
            // Each car template is tagged Player and carries a rigidbody, a 2 by 1.5 by 4 box
            // collider, the training-car script and the car controller.
            car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
            LT_TariningCar t = car.AddComponent<LT_TariningCar>();
            car.AddComponent<ODS_CarController>();
            t.CarName = carName;
            t.Cam_Parent = Obj("Cam_Parent", car.transform);
            foreach (string cam in new[] { "LeftViewMirror", "LeftMirror", "RightViewMirror", "RightMirror", "TopView" })
            {
                // Each camera is stored in the LT_TariningCar field of the same name; a name with
                // no such field makes GetField return null and the assignment throws.
                typeof(LT_TariningCar).GetField(cam).SetValue(t, Add<Camera>(cam, t.Cam_Parent.transform));
            }
            t.VCam_Parent = Obj("VCam_Parent", car.transform);
            // Two groups are built, each as CamGroup, then PivotY, then PivotX, then VCam;
            // CamPosition is the virtual camera's own transform.
            for (int i = 0; i < 2; i++)
            {
                Transform group = Obj("CamGroup" + i, t.VCam_Parent.transform).transform;
                Transform pivotY = Obj("PivotY", group).transform;
                Transform pivotX = Obj("PivotX", pivotY).transform;
                GameObject vcam = Add<CinemachineVirtualCamera>("VCam", pivotX).gameObject;
                t.CamGroups.Add(new LT_TariningCar.CamGroup { VCam = vcam, CamPosition = vcam.transform, CamRotateCenter_Y = pivotY, CamRotateCenter_X = pivotX });
            }
            // AllCarAsset follows carNames, so index 0 is Sedan and index 1 is SUV.
            m.AllCarAsset.Add(new AssetReference(car));
        }

        LT_MapInfoUnit entry = UI<LT_MapInfoUnit>("MapEntry", s.Prefabs.transform);
        entry.MapSprite = UI<Image>("MapSprite", entry.transform);
        entry.MapLock = Obj("MapLock", entry.transform, true);
        entry.MapName = UI<Text>("MapName", entry.transform);
        m.MapInfoUnityAsset = new AssetReference(entry.gameObject);

        // LoadAssetsAsync with the key "MapPrefab" returns these maps in the order they are added.
        List<Object> maps = Addressables.Registry["MapPrefab"] = new List<Object>();
        for (int i = 0; i < 2; i++)
        {
            LT_TrainingMap map = Add<LT_TrainingMap>(i == 0 ? "Map_Town" : "Map_Hills", s.Prefabs.transform);
            map.MapName = i == 0 ? "Town" : "Hills";
            map.MapInfor = i == 0 ? "Streets and crossings" : null;
            map.MapImage = new Sprite { name = map.MapName };
            map.Useable = i == 0;
            // Town gets two start points at x 0 and 20, and Hills gets three, at x 0, 20 and 40;
            // all sit at z 10.
            for (int p = 0; p < 2 + i; p++)
            {
                Transform start = Obj("StartPoint" + p, map.transform).transform;
                start.localPosition = new Vector3(20 * p, 0, 10);
                map.StartTransforms.Add(start);
            }
            // Each map has one trigger checkpoint at z 30, 10 by 4 by 4, carrying LT_MapUnit and a
            // RestartPoint child.
            BoxCollider checkpoint = Add<BoxCollider>("Checkpoint", map.transform);
            checkpoint.transform.localPosition = new Vector3(0, 0, 30);
            checkpoint.size = new Vector3(10, 4, 4);
            checkpoint.isTrigger = true;
            LT_MapUnit unit = checkpoint.gameObject.AddComponent<LT_MapUnit>();
            unit.RestartPoint = Obj("RestartPoint", checkpoint.transform).transform;
            maps.Add(map.gameObject);
        }
        // Only Hills (maps[1]) gets brake zones; the cast holds because every entry added is a
        // map's GameObject.
        RCC_AIBrakeZonesContainer zones = Add<RCC_AIBrakeZonesContainer>("BrakeZones", ((GameObject)maps[1]).transform);
        for (int i = 0; i < 2; i++)
        {
            BoxCollider zone = Add<BoxCollider>("BrakeZone" + i, zones.transform);
            // Zone 0 sits at z 60 with depth 10, and zone 1 at z 100 with depth 20.
            zone.transform.localPosition = new Vector3(0, 0, 60 + 40 * i);
            zone.size = new Vector3(8, 2, 10 + 10 * i);
            zone.isTrigger = true;
            zone.gameObject.AddComponent<RCC_AIBrakeZone>();
            zones.brakeZones.Add(zone.transform);
        }
        return s;
    }
}
