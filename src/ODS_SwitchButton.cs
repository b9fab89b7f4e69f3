/*
 * Wraps a Button with an on/off look that is set from outside through GetSwitch, which shows
 * On_Groups and hides Off_Groups or the reverse. A click fires Click, then ClickWhenOn or
 * ClickWhenOff depending on isOn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ODS_SwitchButton : MonoBehaviour
{ 
    public bool isOn = false;

    public List<GameObject> On_Groups;
    public List<GameObject> Off_Groups;

    public UnityEvent Click;
    public UnityEvent ClickWhenOn;
    public UnityEvent ClickWhenOff;

    Button button;
    private void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(onClick);
    }

    public void GetSwitch(bool isOn)
    {
        this.isOn = isOn;
        ODS_EXtendFun.Switch_GameObject(isOn, On_Groups, Off_Groups);
    }

    public void onClick()
    {
        // A click never flips isOn; the state changes only through GetSwitch.
        Click.Invoke();
        if (isOn)
        {
            ClickWhenOn.Invoke();
        }
        else
        {
            ClickWhenOff.Invoke();
        }
    }


}
