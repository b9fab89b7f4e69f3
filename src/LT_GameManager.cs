/*
 * Runs the driving-practice scene: Start sets up two ad SDKs, fills a map list through
 * Addressables, builds one empty car-selector entry per car asset, loads car 0 and shows the start
 * UI. Cars are spawned with Addressables, and each one starts frozen. Start_TrainDrive activates
 * the car and swaps in the driving UI. End_TrainDrive returns to the start UI, freezes the car and
 * reloads the car picked in the selector. Map-list buttons call ChooseMapToGM, which puts a copy
 * of the chosen map prefab in the scene. LT_MapUnit triggers move ReStartPoint, which RestartCar
 * uses to put the car back. A finished or skipped Unity Ads video unlocks ChooseMap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.Advertisements;

using DG.Tweening;

using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;
using Michsky.UI.ModernUIPack;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;

using Cinemachine;

/// <summary>
/// Implementing IUnityAdsListener and registering in Start is what routes ad results to
/// OnUnityAdsDidFinish.
/// </summary>
public class LT_GameManager : MonoBehaviour,IUnityAdsListener
{
    /// <summary>
    /// Set in Awake and read by the map panel, the map-list entries and the LT_MapUnit triggers.
    /// Those components need this Awake to have run before they use it.
    /// </summary>
    public static LT_GameManager Instance;

    [Title("ADS")]
    public string gameId = "YOUR_UNITY_ADS_GAME_ID";
    /// <summary>
    /// Passed to Advertisement.Initialize and then forced to false in Start. After that only
    /// SwitchTestMode changes it, and ShowYomobVideo reads it to choose between the test view and a
    /// real ad.
    /// </summary>
    public bool testMode;
    public Text AdsDebugText;
    public string myPlacementId = "rewardedVideo";
    /// <summary>
    /// Once true, Update hides LockButton for every selector index. GetAllCar sets it.
    /// </summary>
    public bool WatchSuccess;
    public GameObject LockButton;


    public GameObject ReturnInfo;
    public Text ReturnText;

    #region UI
    [Title("UI")]
    public GameObject MainUI;
    public ODS_CustomInput_UI CarOperatorUI;
    public List<GameObject> ActiveGameObjectsOnReset;
    public List<GameObject> UnactiveGameObjectsOnReset;
    public List<GameObject> ActiveUIOnDriving;
    public List<GameObject> UnActiveUIOnDriving;
    public CinemachineFreeLook SceneVCam;
    public HorizontalSelector CarSelector;
    public Camera MainCamera;
    #endregion

    #region Map

    [Title("Map")]
    public Transform MapInfoUnitGrid;
    public AssetReference MapInfoUnityAsset;

    public Transform MapCreatPosition;
    public List<GameObject> MapUnits;
    public List<AssetReference> AllMap;
    /// <summary>
    /// ChooseMap is the LT_TrainingMap on a loaded map prefab asset, and Load_Map instantiates a
    /// copy of it into LoadedMap. Unlock_Success changes Useable on the prefab, not on the scene
    /// copy.
    /// </summary>
    public LT_TrainingMap ChooseMap;
    public LT_TrainingMap LoadedMap;

    #endregion

    #region Car

    [Title("car")]
    public List<AssetReference> AllCarAsset;
    public List<LT_TariningCar> AllLoadedCar;
    public Transform CarCreatPostion;
    [ReadOnly]
    public LT_TariningCar LoadedCar;

    #endregion

    #region FinishAndRestart
    [Title("Finish/Restart")]
    [ReadOnly]
    public LT_MapUnit UsingMapUnit;

    [ReadOnly]
    public Transform ReStartPoint;

    /// <summary>
    /// Selector indexes above this value are locked. With 2, indexes 0 to 2 are free and index 3 or
    /// higher shows LockButton until WatchSuccess is true.
    /// </summary>
    public int LockIndex = 2;

    public string T_Success = "地图成功解锁！感谢您的支持。";
    public string T_Fail = "错误，请稍后重试。";
    #endregion

    [Title("Component")]
    public List<GameObject> ChoosePointBTs;
    public LT_MapInfoGlobal GlobalInfo;

    public Rect Cam_SmallRect = new Rect(0,0.5f,0.25f,0.25f);
    public Rect Cam_BigRect = new Rect(0, 0.25f, 0.5f, 0.5f);
    public bool Training;
    /// <summary>
    /// Raised at the end of LoadCarSuccessful, after CarOperatorUI has been given the new car.
    /// </summary>
    public System.Action OnLoadedCarChange;


    private Coroutine LoadCarCoroutine;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Order matters here. SelectorGetInit must create the selector items before car 0 finishes
    /// loading, because LoadCarSuccessful writes the car name into the item at its index.
    /// SwitchToStartUI calls ResetUI again, so the first call only repeats the same toggles.
    /// </summary>
    private void Start()
    {
        Advertisement.AddListener(this);
        Advertisement.Initialize(gameId, testMode);
        Together.TGSDK.Initialize(appID);//初始化。
        Together.TGSDK.PreloadAd();





        // Comes after Advertisement.Initialize, so the inspector value only affects ad
        // initialization.
        testMode = false;
        RefreshAllMap();
        SelectorGetInit();
        LoadCarFromAsset(0);

        ResetUI();
        SwitchToStartUI();

        ReStartPoint = CarCreatPostion;
    }



    private void Update()
    {
        // Runs every frame. With LockIndex 2, selector index 3 shows the lock and index 2 hides
        // it.
        if (!WatchSuccess && CarSelector.index > LockIndex)
        {
            LockButton.SetActive(true);
        }
        else
        {
            LockButton.SetActive(false);
        }

        if (LoadedMap)
        {
            // Shows one start-point button per start transform on the loaded map. With 3 start
            // transforms and 5 buttons, buttons 0 to 2 are shown and buttons 3 and 4 are hidden.
            // Nothing changes while no map is loaded.
            for (int i=0;i< ChoosePointBTs.Count; i++)
            {
                if(i < LoadedMap.StartTransforms.Count)
                {
                    ChoosePointBTs[i].SetActive(true);
                }
                else
                {
                    ChoosePointBTs[i].SetActive(false);
                }
            }
        }
    }


    [Button]
    public void LoadAllCar()
    {

    }

    [Button]
    public void LoadCarFromAsset(int CarIndex)
    {
        // Only indexes below AllCarAsset.Count start a load, so a larger index leaves the current
        // car in place.
        if (CarIndex< AllCarAsset.Count)
        {
            LoadCarCoroutine = StartCoroutine(LoadCar(CarIndex));
        }
    }

    /// <summary>
    /// Releases the current car before the new instance is requested, then waits for the new
    /// instance at CarCreatPostion with no parent. After that, LoadCarSuccessful takes over.
    /// </summary>
    public IEnumerator LoadCar(int CarIndex)
    {
        if (LoadedCar)
        {
            Addressables.ReleaseInstance(LoadedCar.gameObject);
        }

        AsyncOperationHandle<GameObject> loadProcess = AllCarAsset[CarIndex].InstantiateAsync(CarCreatPostion.position, new Quaternion(), null);
        yield return loadProcess;

        LoadCarSuccessful(loadProcess.Result,CarIndex);
    }


    /// <summary>
    /// The spawned object must carry LT_TariningCar; LoadedCar is read from that component. The
    /// guard on itemList.Count skips the title update when the selector has no item at CarIndex.
    /// </summary>
    private void LoadCarSuccessful(GameObject obj,int CarIndex)
    {
        if (LoadedCar)
        {
            Addressables.ReleaseInstance(LoadedCar.gameObject);
        }

        LoadedCar = obj.GetComponent<LT_TariningCar>();
        LoadedCar.gameObject.SetActive(true);

        if (CarSelector.itemList.Count>CarIndex)
        {
            CarSelector.itemList[CarIndex].itemTitle = LoadedCar.CarName;
             CarSelector.label.text = LoadedCar.CarName;
        }
       



        // The new car starts with its engine off, its controller disabled and its cameras closed,
        // until Start_TrainDrive activates it.
        LoadedCar.FreezeCar();

        if (CarOperatorUI)
        {
            CarOperatorUI.GetCarController(LoadedCar);
        }

        OnLoadedCarChange?.Invoke();   
    }

    /// <summary>
    /// Adds one blank item per car asset. Each title is filled in only when that car is loaded, so
    /// unloaded entries keep the default item text.
    /// </summary>
    void SelectorGetInit()
    {
        CarSelector.itemList.Clear();

        foreach(var v in AllCarAsset)
        {
            HorizontalSelector.Item item = new HorizontalSelector.Item();
            CarSelector.itemList.Add(item);
        }
    }

    #region Map Function

    [Button]
    public void RefreshAllMap()
    { 



        ReleaseMapUnits();

        // The load is asynchronous: the first map is chosen in LoadMapUnit, once entries exist.
        Addressables.LoadAssetsAsync<GameObject>(
    new List<object>() { "MapPrefab", "default" },
    null, Addressables.MergeMode.UseFirst).Completed += LoadMapInfo;

    }

    /// <summary>
    /// Starts one coroutine per map prefab that was found. Each prefab must have an LT_TrainingMap
    /// component for the list entry to show it.
    /// </summary>
    void LoadMapInfo(AsyncOperationHandle<IList<GameObject>> handle)
    {
        foreach(var result in handle.Result)
        {
            StartCoroutine(LoadMapUnit(result.GetComponent<LT_TrainingMap>()));
        }
    }

    public IEnumerator LoadMapUnit(LT_TrainingMap map)
    {
        // Creates a list entry under MapInfoUnitGrid, keeping its local layout (worldPositionStays
        // false). Entries are added to MapUnits in the order their instantiation finishes.
        AsyncOperationHandle<GameObject> loadProcess = MapInfoUnityAsset.InstantiateAsync(MapInfoUnitGrid, false);
        yield return loadProcess;

        loadProcess.Result.GetComponent<LT_MapInfoUnit>().ShowMap(map);
        // The count check below always passes after this Add. Because of that, each finished entry
        // sets ChooseMap and the global panel back to the first entry's map.
        MapUnits.Add(loadProcess.Result);

        if(MapUnits.Count>0)
        {
            var firstMap = MapUnits[0].GetComponent<LT_MapInfoUnit>().ShowingMap;
            ChooseMap = firstMap;
            GlobalInfo.ShowMap(firstMap);
        }
    }

    [Button]
    public void ReleaseMapUnits()
    {
        foreach (GameObject obj in MapUnits)
        {
            Addressables.ReleaseInstance(obj);
        }

        MapUnits.Clear();
    }

    /// <summary>
    /// Called from a map-list entry's click. Picking a map replaces any loaded map right away.
    /// </summary>
    public void ChooseMapToGM(LT_TrainingMap map)
    {
        ChooseMap = map;
        Load_Map();
    }

    [Button]
    public void Load_Map()
    {
        CarOperatorUI.ResetUI();
        if (LoadedMap)
        {
            Destroy(LoadedMap.gameObject);
        }
        if (ChooseMap)
        {
            LoadedMap = Instantiate(ChooseMap);
            // The chosen map needs at least one entry in StartTransforms. Its first entry becomes
            // the restart point until an LT_MapUnit trigger changes it.
            ReStartPoint = LoadedMap.StartTransforms[0];
        }
    }


    public void UpdateRestartPoint(Transform Point)
    {
        ReStartPoint = Point;
    }

    public void UpdateUsingMapUnit(LT_MapUnit unit)
    {
        UsingMapUnit = unit;
    }


    /// <summary>
    /// Resets the car's speed, engine and gear first, then moves and turns it to ReStartPoint.
    /// Before any map is loaded, ReStartPoint is still CarCreatPostion, as set in Start.
    /// </summary>
    public void RestartCar()
    {
        LoadedCar.ResetCar();
        CarOperatorUI.ResetUI();
        LoadedCar.transform.position = ReStartPoint.position;
        LoadedCar.transform.rotation = ReStartPoint.rotation;
    }

    #endregion


    #region switchUI

    [Button(ButtonSizes.Medium)]
    public void Start_TrainDrive()
    {
        OppenDrivingCar();
        SwitchToGameUI();
    }

    [Button]
    public void End_TrainDrive()
    {
        SwitchToStartUI();
        FreezeDrivingCar();
        LoadedCar.transform.position = CarCreatPostion.position;
        LoadedCar.transform.rotation = new Quaternion();

    }

    [Button]
    public void CarCam_Top()
    {

    }

    [Button]
    public void CarCam_Botton()
    {

    }

    public void SwitchToStartUI()
    {
        ResetUI();
        this.gameObject.SetActive(true);
        CarOperatorUI.gameObject.SetActive(false);
    }

    public void SwitchToGameUI()
    {
        CarOperatorUI.gameObject.SetActive(true);
        CarOperatorUI.ResetUI();
        foreach (var v in ActiveUIOnDriving)
        {
            v.SetActive(true);
        }
        foreach (var v in UnActiveUIOnDriving)
        {
            v.SetActive(false);
        }
    }

    /// <summary>
    /// Reloading from the asset replaces the driven car with a fresh instance at CarCreatPostion.
    /// The new instance is frozen again in LoadCarSuccessful.
    /// </summary>
    private void FreezeDrivingCar()
    {
        LoadedCar.FreezeCar();
        LoadCarFromAsset(CarSelector.index);
    }

    private void OppenDrivingCar()
    {
        LoadedCar.ActiveCar();
    }


    /// <summary>
    /// The deactivate loop runs second, so an object listed in both lists ends up inactive.
    /// </summary>
    public void ResetUI()
    {
        foreach(var obj in ActiveGameObjectsOnReset)
        {
            obj.SetActive(true);
        }

        foreach (var obj in UnactiveGameObjectsOnReset)
        {
            obj.SetActive(false);
        }
    }

    #endregion

    #region SceneFunction
    [Button]
    public void SetQuality(int i=0)
    {
        QualitySettings.SetQualityLevel(i);
    }



    [Button]
    public void ExitGame()
    {
        Application.Quit();
    }

    public void CopyQQGroupNumber()
    {
        GUIUtility.systemCopyBuffer = "123456789";
    }

    public void GetAllCar()
    {
        WatchSuccess = true;
    }
    #endregion

    #region Ads小广告
    /// <summary>
    /// The result arrives later through OnUnityAdsDidFinish, because Start registered this object
    /// as a listener.
    /// </summary>
    public void WatchVideo()
    {
        Advertisement.Show(myPlacementId);
    }

    /// <summary>
    /// Needs ChooseMap to be set. Shows the ReturnInfo panel with T_Success.
    /// </summary>
    public void Unlock_Success()
    {
        // Unlocks ChooseMap, the map that LT_MapInfoGlobal shows.
        ChooseMap.Useable = true;
        ReturnInfo.SetActive(true);
        ReturnText.text = T_Success;
    }

    public void Unlock_Fail()
    {
        ReturnInfo.SetActive(true);
        ReturnText.text = T_Fail;
    }

    public void SwitchTestMode()
    {
        testMode = !testMode;
    }

    /// <summary>
    /// Finished and Skipped both unlock the map. Failed logs a warning and shows T_Fail. Any other
    /// result does nothing. placementId is not checked.
    /// </summary>
    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        
        if (showResult == ShowResult.Finished)
        {
            // Reward the user for watching the ad to completion.
            Unlock_Success();
        }
        else if (showResult == ShowResult.Skipped)
        {
            Unlock_Success();
        }
        else if (showResult == ShowResult.Failed)
        {
            Debug.LogWarning("The ad did not finish due to an error.");
            Unlock_Fail();
        }


        
    }

    public void OnUnityAdsReady(string placementId)
    {
    }

    public void OnUnityAdsDidError(string message)
    {
    }

    public void OnUnityAdsDidStart(string placementId)
    {
        // Optional actions to take when the end-users triggers an ad.
    }

    [Header("Yomob")]
    public string appID = "YOUR_YOMOB_APP_ID";//项目ID 在TogetherYomob控制台项目设置页面获取
    public string sceneID = "YOUR_YOMOB_SCENE_ID";//广告ID 在Together控制台项目设置页面获取
    public string sceneID2 = "YOUR_YOMOB_SCENE_ID_2";//广告ID 在Together控制台项目设置页面获取
    /// <summary>
    /// The choice between the test view and a real ad depends on testMode, which Start resets to
    /// false.
    /// </summary>
    public void ShowYomobVideo()
    {
        if (testMode)
        {
            Together.TGSDK.ShowTestView(sceneID);
        }
        else
        {
            Together.TGSDK.ShowAd(sceneID);
        }

        // Sets WatchSuccess right after the ad call returns, without waiting for an ad result, so
        // every car unlocks here.
        GetAllCar();

    }
    #endregion
}
