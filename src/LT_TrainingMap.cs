/*
 * Inspector data for one training map: image, name, info text, start transforms and a usable flag.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class LT_TrainingMap : MonoBehaviour {
    public enum UnlockType
    {
        Video,
        Gold,
    }
    public Sprite MapImage;
    public string MapName;
    public string MapInfor;
    public List<Transform> StartTransforms;
    public bool Useable = true;
}
