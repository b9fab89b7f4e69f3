using UnityEngine;

using UnityEngine.UI;


using DG.Tweening;

using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;
using Michsky.UI.ModernUIPack;
/// <summary>
/// Has no behaviour yet; both Unity callbacks are empty.
/// </summary>
public class LT_MobileController : MonoBehaviour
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
