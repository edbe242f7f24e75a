/*
 * Issue "Controller settings screen" (scene 3): move and resize the controls, save them for the
 * levels, restore the defaults, go back to the menu; then the screen-bounds and slider rules.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests : PlayerTest {

    // Settings scene names and the level's names for the same controls.
    private static readonly string[,] controls = {
        { "pause", "pauseButton" }, { "help", "helpButton" }, { "switch", "switchButton" }, { "destroy", "destroyButton" },
        { "catch", "catchButton" }, { "digital", "padbase" }, { "leftright", "leftRightController" }, { "updown", "upDownController" }
    };

    // Holds a finger on the object, moves it and lets the control follow for a second.
    private void Move(string name, float dx, float dy) {
        host.Press(name, 0, 0);
        host.Drag(name, dx, dy);
        host.Frames(60);
        host.Release(name);
    }

    // An object of the scene, active or not.
    private static GameObject Any(string name) {
        return Engine.SceneObjects().First(g => g.name == name);
    }

    private static void Near(float x, float y, Vector3 p) {
        Assert.Equal(x, p.x, 0.01);
        Assert.Equal(y, p.y, 0.01);
    }

    private float SliderX() {
        return Find("slider").transform.position.x;
    }

    [Fact]
    public void MenuSettingsButtonOpensTheScreenAndBackReturns() {
        Start(0);
        host.Tap("gb");
        host.Wait(0.2f);
        host.Tap("settings");
        host.Wait(1.2f);
        Assert.Equal(3, Engine.sceneIndex);
        Assert.Contains("<color=yellow>save</color>", Text("settingsText"));
        Assert.Contains("<color=yellow>default</color>", Text("settingsText"));

        host.Tap("back");
        host.Wait(1.2f);
        Assert.Equal(0, Engine.sceneIndex);
        Assert.True(Active("world1"));

        host.Tap("settings");
        host.Wait(1.2f);
        host.Back();
        host.Wait(1.2f);
        Assert.Equal(0, Engine.sceneIndex);
        Assert.True(Active("world1"));
    }

    [Fact]
    public void SelectedControlIsResizedWithTheSlider() {
        Start(3);
        float start = SliderX();
        host.Tap("help");
        Move("slider", 1, 0);
        Assert.Equal(start + 1, SliderX(), 0.01);
        Assert.Equal(1 + 1 / 3f, Find("help").transform.localScale.x, 0.01);
        Assert.Equal(1, Find("switch").transform.localScale.x);

        host.Tap("switch");
        Assert.Equal(start, SliderX(), 0.01);
        host.Tap("help");
        Assert.Equal(start + 1, SliderX(), 0.01);
    }

    [Fact]
    public void SavedLayoutIsPlacedInTheLevel() {
        Start(3);
        Move("leftright", 2, 1.5f);
        host.Tap("leftright");
        Move("slider", 0.75f, 0);
        host.Tap("save");
        Assert.Equal(GameManager.getInstance.getTextLoader().CONTROLLERS_SAVED, Text("popupText"));
        Assert.Contains("prefCustom = 1", host.Prefs());
        Vector3 leftright = Find("leftright").transform.position;
        Assert.Equal(1.25f, Find("leftright").transform.localScale.x, 0.01);
        Vector3 saved = Utils.getPrefsVector3("prefLeftright", Vector3.zero);
        Near(leftright.x, leftright.y, saved);
        Assert.Equal(1.25f, saved.z, 0.01);

        var layout = new Vector3[8];
        for (int i = 0; i < 8; i++) {
            Transform t = Find(controls[i, 0]).transform;
            layout[i] = new Vector3(t.position.x, t.position.y, t.localScale.x);
        }

        Start(3);
        Near(leftright.x, leftright.y, Find("leftright").transform.position);
        Assert.Equal(1.25f, Find("leftright").transform.localScale.x, 0.01);

        Start(2);
        host.Wait(0.2f);
        Vector3 camera = Camera.main.transform.position;
        for (int i = 0; i < 8; i++) {
            Transform t = Any(controls[i, 1]).transform;
            Near(layout[i].x, layout[i].y, t.position - camera);
            Assert.Equal(layout[i].z, t.localScale.x, 0.01);
            Assert.Equal(layout[i].z, t.localScale.y, 0.01);
        }
    }

    [Fact]
    public void DefaultPutsEverythingBackAndSavesIt() {
        Start(3);
        float start = SliderX();
        Move("digital", -3, 2);
        host.Tap("updown");
        Move("slider", -1, 0);
        Assert.Equal(2f / 3, Find("updown").transform.localScale.x, 0.01);

        host.Tap("revert");
        Near(5.1f, -2.2f, Find("digital").transform.position);
        Assert.Equal(1, Find("updown").transform.localScale.x);
        Assert.Equal(start, SliderX(), 0.01);
        Assert.Equal(GameManager.getInstance.getTextLoader().CONTROLLERS_DEFAULT, Text("popupText"));
        Near(5.1f, -2.2f, Utils.getPrefsVector3("prefDigital", Vector3.zero));
        Assert.Equal(1, Utils.getPrefsVector3("prefUpdown", Vector3.zero).z);
        Assert.Equal(1, Find("revert").GetComponent<Animator>().triggerCount);
    }

    // Each finger is hit-tested where it is: a second finger picks up a control while the first
    // rests where no collider lies, and a control let go there is free again.
    [Fact]
    public void SecondFingerMovesAControl() {
        Start(3);
        host.Press("settingsScene", -3, 1.5f);
        host.Frames(2);
        Move("catch", -2, 1);
        Near(3.5f, 0.8f, Find("catch").transform.position);
        host.Release("settingsScene");

        host.Press("pause", 0, 0);
        host.Drag("pause", 0, -2);
        host.Release("pause");
        Move("help", 1, -1);
        Near(-3.9f, 2.1f, Find("help").transform.position);
    }

    // Bound = screen half size - collider extents x scale - 0.3, checked while dragging and again
    // when the slider that scaled the control is released.
    [Fact]
    public void ControlsStayInsideTheScreenBounds() {
        Start(3);
        Move("digital", 20, 20);
        Near(6.4f - 1 - 0.3f, 3.6f - 1 - 0.3f, Find("digital").transform.position);

        Move("catch", -20, 20);
        Near(-(6.4f - 0.6f - 0.3f), 3.6f - 0.6f - 0.3f, Find("catch").transform.position);

        Move("slider", 5, 0);
        Assert.Equal(1.5f, Find("catch").transform.localScale.x, 0.01);
        Near(-(6.4f - 0.9f - 0.3f), 3.6f - 0.9f - 0.3f, Find("catch").transform.position);

        Move("catch", 20, -20);
        Near(6.4f - 0.9f - 0.3f, -(3.6f - 0.9f - 0.3f), Find("catch").transform.position);
    }

    // Scale = (slider x - left) / (right - left) + 0.5, the slider kept within 1.5 of its start.
    [Fact]
    public void SliderScaleRuleAndItsBounds() {
        Start(3);
        float start = SliderX();
        host.Tap("updown");
        Move("slider", 0.6f, 0);
        Assert.Equal(1.2f, Find("updown").transform.localScale.x, 0.01);
        Move("slider", 10, 0);
        Assert.Equal(start + 1.5f, SliderX(), 0.001);
        Assert.Equal(1.5f, Find("updown").transform.localScale.x, 0.001);
        Move("slider", -10, 0);
        Assert.Equal(start - 1.5f, SliderX(), 0.001);
        Assert.Equal(0.5f, Find("updown").transform.localScale.x, 0.001);
    }
}
