using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stand-in world is static: tests run one at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void SwitchGameObjectByIndexWrapsAndSkipsAnEmptyList()
    {
        World.Reset();
        List<GameObject> list = new List<GameObject> { new GameObject("a"), new GameObject("b"), new GameObject("c") };
        ODS_EXtendFun.Switch_GameObject(4, list, true);
        Assert.Equal(new[] { false, true, false }, list.ConvertAll(g => g.activeSelf));
        ODS_EXtendFun.Switch_GameObject(-1, list, false);
        Assert.Equal(new[] { true, true, false }, list.ConvertAll(g => g.activeSelf));
        ODS_EXtendFun.Switch_GameObject(0, new List<GameObject>(), true);
    }

    [Fact]
    public void GetAngleIsSignedAboutUp()
    {
        Assert.Equal(90f, MyMath.GetAngle(Vector3.forward, Vector3.right), 3);
        Assert.Equal(-90f, MyMath.GetAngle(Vector3.forward, Vector3.left), 3);
        Assert.Equal(90f, MyMath.GetAngle(Vector3.forward, Vector3.left, true), 3);
    }
}
