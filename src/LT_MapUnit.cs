/*
 * A trigger zone on a map. When a collider tagged Player enters it, the manager gets this zone's
 * RestartPoint and this unit, which RestartCar then uses.
 */
using UnityEngine;

using UnityEngine.UI;

public class LT_MapUnit : MonoBehaviour
{ 

    LT_GameManager manager; 

    public Transform RestartPoint;

    void Start()
    {
        manager = LT_GameManager.Instance;
    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // The manager is cached in Start, so any trigger before then is ignored.
        if(manager)
        {
            if (other.CompareTag("Player"))
            {
                manager.UpdateRestartPoint(RestartPoint);
                manager.UpdateUsingMapUnit(this);
            }
        }

    }
}
