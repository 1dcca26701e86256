/*
 * Checks two core rules. A StateManager applies a requested state only on its next OnThink,
 * calling the old state's OnExit before the new state's OnEnter. MenuController.Init seeds save
 * data on the first run and leaves it alone afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreTests {
    /// <summary>
    /// Logs each callback with its name, so a test can assert the exact order of enter, think and
    /// exit calls.
    /// </summary>
    private class RecordingState : State {
        private readonly List<string> _log;
        private readonly string _name;

        public RecordingState(List<string> log, string name) { _log = log; _name = name; }

        public override void OnEnter() { _log.Add(_name + " enter"); }
        public override void OnExit() { _log.Add(_name + " exit"); }
        public override void OnThink() { _log.Add(_name + " think"); }
    }

    [Fact]
    public void StateChangeTakesEffectOnNextThinkExitBeforeEnter() {
        List<string> log = new List<string>();
        StateManager manager = new StateManager();
        manager.RegisterState(1, new RecordingState(log, "a"));
        manager.RegisterState(2, new RecordingState(log, "b"));
        manager.SetState(1);
        // SetState only queues the change, so until the first OnThink there is no current state,
        // reported as -1.
        Assert.Equal(-1, manager.GetCurrentState());
        manager.OnThink();
        manager.SetState(2);
        Assert.Equal(1, manager.GetCurrentState());
        manager.OnThink();
        Assert.Equal(new[] { "a enter", "a think", "a exit", "b enter", "b think" }, log);
    }

    [Fact]
    public void SaveDataIsSeededOnceAndNeverReset() {
        PlayerPrefs.DeleteAll();
        MenuController menu = new GameObject("Menu").AddComponent<MenuController>();
        menu.Init();
        Assert.Equal(888888888, PlayerPrefs.GetInt("UmbraCoin"));
        Assert.True(PlayerPrefs.HasKey("Level0101"));
        // Once the coins have changed, a second Init keeps 5 rather than reseeding 888888888.
        PlayerPrefs.SetInt("UmbraCoin", 5);
        menu.Init();
        Assert.Equal(5, PlayerPrefs.GetInt("UmbraCoin"));
    }
}
