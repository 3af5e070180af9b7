using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineTests : GameTest
{
    class Probe : MonoBehaviour
    {
        public static readonly List<string> calls = new List<string>();
        void Awake() { calls.Add("Awake"); }
        void OnEnable() { calls.Add("OnEnable"); }
        void Start() { calls.Add("Start"); }
        void Update() { calls.Add("Update"); }
        void OnDisable() { calls.Add("OnDisable"); }
    }

    [Fact]
    public void GameComponentGetsItsMessagesInUnitysOrder()
    {
        Probe.calls.Clear();
        Probe probe = Make<Probe>();
        PlayerLoop.Frames(2);
        probe.gameObject.SetActive(false);
        PlayerLoop.Frame();
        Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "Update", "OnDisable" }, Probe.calls);
    }

    [Fact]
    public void BaseSaveWritesAndReadsBack()
    {
        Assert.False(BaseSave.FileExist("screen"));
        BaseSave.SaveBinary("screen", true);
        Assert.True(BaseSave.FileExist("screen"));
        Assert.True(BaseSave.LoadBinary<bool>("screen"));
    }
}
