/*
 * One clickable entry in the map list. ShowMap fills in the image, the name (wrapped in "**") and
 * the lock icon. Update keeps the lock icon matching Useable. OnClik loads the map through the
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
public class LT_MapInfoUnit : MonoBehaviour
{
    [ReadOnly]
    public LT_TrainingMap ShowingMap;

    public Image MapSprite;

    public GameObject MapLock;

    public Text MapName;


    private void Update()
    {
        if (ShowingMap)
        {
            MapLock.SetActive(!ShowingMap.Useable);
        }

    }

    public void ShowMap(LT_TrainingMap SM = null)
    {
        if (SM != null)
        {
            ShowingMap = SM;
        }
        // With a null argument and no earlier ShowingMap, these lines fail, so the first call must
        // pass a map.
        MapSprite.sprite = ShowingMap.MapImage;
        MapName.text = "**"+ ShowingMap.MapName+"**";
        MapLock.SetActive(!ShowingMap.Useable);
    }

    public void OnClik()
    {
        LT_GameManager.Instance.ChooseMapToGM(ShowingMap);
    }

}
