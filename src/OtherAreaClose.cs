/*
 * Adds a component whose Start and Update do no work.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherAreaClose : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
    }
}
