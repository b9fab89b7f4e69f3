/*
 * Deactivates its own GameObject on any frame in which an EasyTouch touch is released.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
public class EmptyAreaClose : MonoBehaviour
{
    void Update()
    {
        if (EasyTouch.current.type == EasyTouch.EvtType.On_TouchUp)
        {
            gameObject.SetActive(false);
        }
    }
}
