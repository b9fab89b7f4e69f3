// Stand-ins for packages the scripts use that can't be had here: Odin Inspector's attributes (inspector hints, no
// behaviour), Modern UI Pack's HorizontalSelector, Cinemachine's cameras, and namespaces the scripts only import
// (DOTween, SceneManagement, EventSystems, ResourceProviders).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small,
        Medium,
        Large
    }

    public class ReadOnlyAttribute : Attribute
    {
    }

    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string title)
        {
        }
    }

    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(ButtonSizes size = ButtonSizes.Small)
        {
        }
    }
}

namespace Michsky.UI.ModernUIPack
{
    public class HorizontalSelector : MonoBehaviour
    {
        public int index;
        public Text label;
        public List<Item> itemList = new List<Item>();

        [Serializable]
        public class Item
        {
            public string itemTitle;
        }
    }
}

namespace Cinemachine
{
    public class CinemachineFreeLook : MonoBehaviour
    {
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
    }
}

namespace DG.Tweening
{
}

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.EventSystems
{
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
}
