/*
 * Keeps the large map-details panel in sync: every frame it takes the manager's ChooseMap, when
 * one is set, and redraws the image, name, description and lock state from it. ShowMap lets the
 * manager push a map directly.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
public class LT_MapInfoGlobal : MonoBehaviour
{



    public LT_TrainingMap ShowingMap;

    public Image MapSprite;
    public Text MapName;
    public Text MapInfo;
    public Text MapLockState;


    private void Update()
    {

        // While any map is chosen, the panel follows the manager's choice.
        if (LT_GameManager.Instance.ChooseMap)
        {
            if (LT_GameManager.Instance.ChooseMap!= ShowingMap)
            {
                ShowingMap = LT_GameManager.Instance.ChooseMap;
            }
        }

        if (ShowingMap)
        {
            MapSprite.sprite = ShowingMap.MapImage;
            MapName.text = ShowingMap.MapName;
            MapInfo.text = ShowingMap.MapInfor;
            // Assigning null to a Text gives an empty string when read back.
            if (MapInfo.text=="")
            {
                MapInfo.text = "普通地图";
            }

            // Reads Useable every frame, so an unlock from an ad shows up here on the next frame.
            if (ShowingMap.Useable)
            {
                MapLockState.text = "已解锁";
                MapLockState.color = Color.green;
            }
            else
            {
                MapLockState.text = "未解锁";
                MapLockState.color = Color.red;
            }
        }



    }

    /// <summary>
    /// A null argument is ignored, so the panel keeps its current map.
    /// </summary>
    public void ShowMap(LT_TrainingMap SM=null)
    {
        if(SM!= null)
        {
            ShowingMap = SM;
        }
    }
}
