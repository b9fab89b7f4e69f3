/*
 * Shows one sprite from Sprites in mapUnitImage, starting with index 0.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;

using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;
using Michsky.UI.ModernUIPack;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
public class LT_MapUnitInfo : MonoBehaviour
{
    public HorizontalSelector MapUnitSelector;
    public List<Sprite> Sprites;
    public Image mapUnitImage;

    void Start()
    {
        changSprite(0);
    }


    /// <summary>
    /// The index is used directly, so it must be within Sprites. An empty list makes Start fail.
    /// </summary>
    public void changSprite(int i)
    {
        mapUnitImage.sprite = Sprites[i];
    }
}
