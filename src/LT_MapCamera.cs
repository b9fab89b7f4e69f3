using UnityEngine;

using UnityEngine.UI;


using DG.Tweening;

using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;
using Michsky.UI.ModernUIPack;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;

/// <summary>
/// Has no behaviour; adding it to an object has no effect.
/// </summary>
public class LT_MapCamera : MonoBehaviour
{




    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        

    }


}
