/*
 * Static helpers that switch GameObjects on or off in opposing sets. The pair and list overloads
 * give one side the state and the other side its opposite, skipping missing objects. The index
 * overload gives one list item the target state and every other item the opposite, after wrapping
 * the index into range.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;


public static class ODS_EXtendFun
{
    public static void Switch_GameObject(bool SwitchState, GameObject GO_true, GameObject GO_false)
    {
        if (GO_true)
        {
            GO_true.SetActive(SwitchState);
        }
        if (GO_false)
        {
            GO_false.SetActive(!SwitchState);
        }
    }

    /// <summary>
    /// Either list may be null and is then skipped, so a caller can pass just one group.
    /// </summary>
    public static void Switch_GameObject(bool SwitchState, List<GameObject> GO_Same = null, List<GameObject> GO_Anti = null)
    {
        if (GO_Same != null)
        {
            foreach (GameObject g in GO_Same)
            {
                if (g)
                {
                    g.SetActive(SwitchState);
                }
            }
        }
        if (GO_Anti != null)
        {
            foreach (GameObject g in GO_Anti)
            {
                if (g)
                {
                    g.SetActive(!SwitchState);
                }
            }
        }
    }

    /// <summary>
    /// An out-of-range index is shifted by one list length per recursive call; index 7 on three
    /// items becomes 4, then 1. The empty-list return stops a shift of zero from recursing forever.
    /// </summary>
    public static void Switch_GameObject(int SwitchIndex, List<GameObject> gameObjects, bool AimActive)
    {
        if (gameObjects.Count == 0)
            return;
        if (SwitchIndex >= gameObjects.Count)
        {
            SwitchIndex -= gameObjects.Count;
            Switch_GameObject(SwitchIndex, gameObjects, AimActive);
            return;
        }
        if (SwitchIndex < 0)
        {
            SwitchIndex += gameObjects.Count;
            Switch_GameObject(SwitchIndex, gameObjects, AimActive);
            return;
        }

        for (int i = 0; i < gameObjects.Count; i++)
        {
            if (i == SwitchIndex)
                gameObjects[i].SetActive(AimActive);
            else
                gameObjects[i].SetActive(!AimActive);
        }

    }

}
