/*
 * Issue "Playing a level": choosing and loading levels, each vehicle's controls, switch and delete,
 * pause, help and tip, leaving; then GameScene's element rules and the controllers' direction rules.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game through a test host: each test starts scene 0 or loads a level into scene 2,
/// sends taps, presses, waits and frames, then checks scene objects, GameManager state and
/// component values. Play sets the level and world on the GameManager singleton before starting
/// scene 2, so it must run before any lookup of level objects; PlayTemp does the same for a level
/// written to temp.xml. All, Snap, Built and Near read the built scene by walking transforms,
/// counting components and comparing positions within a tolerance. Tests share engine state such as
/// PlayerPrefs, Time.timeScale, the current culture and Engine.errors, and the last two are
/// restored or cleared before a test ends.
/// </summary>
public class LevelTests : PlayerTest {

    // Level N as the menu starts it: its number and world set, then scene 2 loaded.
    private GameScene Play(int level) {
        // Start(0) runs only when no host exists yet, so later calls reuse the running host and
        // just restart scene 2.
        if (host == null) {
            Start(0);
        }
        // World 2 is chosen for levels 25 to 999: level 27 gives world 2, while levels 24 and 1000
        // give world 1.
        GameManager.getInstance.setLevelWorldID(level, level > 24 && level < 1000 ? 2 : 1);
        host.Start(2);
        return Get<GameScene>("gameScene");
    }

    private static IEnumerable<T> All<T>(Transform t) {
        // Depth first: the components of t's own object come first, then each child's subtree in
        // child order; the cast works because Transform enumerates its children.
        return Engine.ComponentsOf(t.gameObject).OfType<T>().Concat(t.Cast<Transform>().SelectMany(All<T>));
    }

    // What a control can change on a vehicle: arm and slide motors, ropes, sounds, sprays, lift.
    private string Snap(string vehicle) {
        // One value per component, wheel joints left out, so a change in any motor speed, rope
        // length, vertical velocity, playing flag or emission flag changes the string; components
        // of any other type give null, which string.Join writes as empty.
        return string.Join(" ", All<Component>(Find(vehicle).transform).Where(c => !(c is WheelJoint2D)).Select(c =>
            (c as HingeJoint2D)?.motor.motorSpeed ?? (c as SliderJoint2D)?.motor.motorSpeed ?? (c as DistanceJoint2D)?.distance ?? (c as Rigidbody2D)?.velocity.y
            ?? (object)(c as AudioSource)?.isPlaying ?? (c as ParticleSystem)?.emissionEnabled));
    }

    private static int Built<T>(Func<T, bool> which = null) where T : Component {
        // Counts scene objects whose GetComponent of type T is found and passes the filter; with
        // no filter each such object counts once.
        return Engine.SceneObjects().Count(g => g.GetComponent<T>() is T c && (which == null || which(c)));
    }

    private static bool Near(Vector3 p, float x, float y) {
        // Checks x and y within 0.05 and ignores z.
        return Math.Abs(p.x - x) < 0.05f && Math.Abs(p.y - y) < 0.05f;
    }

    [Fact]
    public void ChoosingAnUnlockedLevelInTheMenuLoadsIt() {
        Start(0);
        PlayerPrefs.SetInt("prefsWorld2", 2);
        // The second start reloads the menu so it reads the stored value; with 2 stored, world 2's
        // second icon shows level 26 and the third icon is hidden and cannot be tapped.
        Start(0);
        Run("tap gb", "wait 0.1", "tap world2");
        Assert.Equal("26", Get<LevelIcon>("level2").number.text);
        Assert.False(Get<LevelIcon>("level3").number.gameObject.activeSelf || Get<BoxCollider2D>("level3").enabled);
        Run("tap level3", "wait 1.5");
        // Tapping a locked icon must not load scene 2 and must leave the selection window open.
        Assert.True(Engine.sceneIndex != 2 && Active("levelSelectionWindow"));
        Run("tap level2", "wait 1.5");
        Assert.Equal((2, "26", 2), (Engine.sceneIndex, GameManager.getInstance.levelToLoad, GameManager.getInstance.worldID));
        Assert.True(Active("TelescopicCraneRight(Clone)") && Active("TruckRight(Clone)"));
    }

    [Fact]
    public void EveryShippedLevelLoadsWithAllItsElements() {
        // Each file is named by its level number, which int.Parse requires.
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "levels"), "*.xml")) {
            string level = Path.GetFileNameWithoutExtension(file);
            GameScene scene = Play(int.Parse(level));
            List<XElement> xml = XDocument.Load(file).Root.Elements().ToList();
            List<GameObject> roots = Engine.SceneObjects().Where(g => g.transform.parent == null).ToList();
            // Reads the attribute at position i rather than by name, the same way the scene reads
            // elements, as a later test checks.
            Func<XElement, int, float> num = (e, i) => float.Parse(e.Attributes().ElementAt(i).Value);
            Func<string, int> n = name => xml.Count(e => e.Name == name);
            Assert.True(Engine.errors.Count == 0, level);
            // Tags map to built types: v to vehicles, obj and pobj to objects, b to bricks, tar to
            // rocks and t to trailers; the tuple comparison checks all five counts at once.
            Assert.True((n("v"), n("obj") + n("pobj"), n("b"), n("tar"), n("t")) == (Built<BaseVehicle>(), Built<BaseObject>(), Built<Brick>(), Built<TarmacRock>(), Built<BaseTrailer>()), level);

            foreach (XElement e in xml.Where(e => e.Name == "terr" || e.Name == "d" || e.Name == "m")) {
                string name = e.Attributes().First().Value;
                // Each terr, d and m element must match exactly one root object named by its first
                // attribute plus "(Clone)", or "tip" as it stands, at the position given in
                // attributes 1 and 2.
                Transform t = roots.Single(g => g.name == (name == "tip" ? "tip" : name + "(Clone)") && Near(g.transform.position, num(e, 1), num(e, 2))).transform;
                // For terrain the path vertices must equal the first two attributes of the child
                // elements, in order.
                Assert.True(e.Name != "terr" || t.GetComponent<Ferr2D_Path>().pathVerts.SequenceEqual(e.Elements().Select(p => new Vector2(num(p, 0), num(p, 1)))), level);
            }

            XElement v = xml.First(e => e.Name == "v");
            // The first v element gives the vehicle prefab name by prefix and its position in
            // attributes 2 and 3.
            BaseVehicle vehicle = roots.Single(g => g.name.StartsWith(v.Attributes().First().Value) && Near(g.transform.position, num(v, 2), num(v, 3))).GetComponentInChildren<BaseVehicle>();
            // After loading, exactly one vehicle is active, and it is the first one listed.
            Assert.True(vehicle.isActive() && Built<BaseVehicle>(o => o.isActive()) == 1, level);
            Assert.True(Active("objectivesPanel") && scene.objectivesText.text != "" && admob.Admob.Instance().bannerShown, level);
        }

        // With prem stored as 1 and the menu restarted, a level loads without showing the banner.
        PlayerPrefs.SetInt("prem", 1);
        Start(0);
        Play(1);
        Assert.False(admob.Admob.Instance().bannerShown);
    }

    // Class, level, switches to reach it, the controls it shows (pad, up/down, left/right,
    // catch), the control that reels its rope, what the catch button acts on.
    [Fact]
    public void EachVehicleAnswersTheControlsItShows() {
        foreach (string row in new[] {
            "Boat 25 0 P-L- - -", "Bulldozer 6 0 P-L- - -", "CementTruck 7 0 --LC - spray",
            "ContainerStacker 23 0 PUL- - -", "ContainerTruck 18 0 -ULC - container", "DumpTruck 27 1 -UL- - -",
            "Excavator 10 0 PUL- - -", "FireTruck 11 0 -ULC - spray", "Forklift 3 0 P-L- - -",
            "Helicopter 19 0 PU-C U box", "HydraulicBraker 13 0 PUL- - -", "Ladder 22 0 PULC - spray",
            "Pickup 3 1 --L- - -", "Roller 8 0 --L- - -", "SelfLoader 4 0 PULC U barrel",
            "SkidLoader 14 0 P-L- - -", "TeleForklift 15 0 PUL- - -", "TelescopicCrane 16 0 PULC U box",
            "Tipper 10 1 -UL- - -", "TowTruck 17 0 -ULC - car1", "TowerCrane 24 0 P--C P pallet",
            "TrashTruck 12 0 -ULC - bin", "Truck 2 0 --LC - trailerRight", "WreckingCrane 9 0 P-L- P -"
        }) {
            Drive(row);
        }
    }

    private void Drive(string row) {
        string[] r = row.Split(' ');
        string name = r[0], caught = r[5];
        GameScene scene = Play(int.Parse(r[1]));
        for (int i = int.Parse(r[2]); i > 0; i--) {
            Run("tap switchButton");
        }
        BaseVehicle vehicle = Get<BaseVehicle>(name);
        Transform t = vehicle.transform;
        // One character per control in this order, a letter if the control is active and '-' if
        // not; a vehicle showing only up/down and left/right gives "-UL-".
        string shown = string.Concat(new[] { "padbase", "upDownController", "leftRightController", "catchButton" }.Select((c, i) => Active(c) ? "PULC"[i] : '-'));
        Assert.True(vehicle.isActive() && shown == r[3], row + " shows " + shown);

        // Every direction changes something while held; up shortens the rope and down lengthens it.
        foreach (var (control, dy) in new[] { ("padbase", 0), ("padbase", 0.7f), ("padbase", -0.7f), ("upDownController", 0.5f), ("upDownController", -0.5f) }) {
            // The uppercased first letter of the control name matches the row's mask: padbase
            // gives P and upDownController gives U.
            char letter = char.ToUpper(control[0]);
            if (r[3].Contains(letter)) {
                string before = Snap(name);
                DistanceJoint2D rope = All<DistanceJoint2D>(t).FirstOrDefault();
                float length = rope?.distance ?? 0;
                host.Press(control, dy == 0 ? 0.7f : 0, dy);
                host.Frames(3);
                // When this control reels the rope and dy is not 0, the sign of the length change
                // must be the opposite of dy's, so up shortens the rope.
                Assert.True(before != Snap(name) && (r[4][0] != letter || dy == 0 || Math.Sign(rope.distance - length) == -Math.Sign(dy)), row + " " + control + " " + dy);
                host.Release(control);
            }
        }
        if (r[3].Contains('L')) {
            Run("press leftRightController 0.8 0", "frames 3");
            // Holding right must make a wheeled vehicle's first wheel motor speed negative, or
            // give a boat's main body a positive x velocity.
            Assert.True(vehicle is BaseWheeledVehicle w ? w.wheel1.motor.motorSpeed < 0 : ((Boat)vehicle).mainBody.velocity.x > 0, row);
            Run("release leftRightController");
        }

        if (caught == "spray") {
            ParticleSystem spray = All<ParticleSystem>(t).Single();
            Run("press catchButton", "frames 3");
            // The spray emits while the button is held, and a playing waterAudio source is
            // required for every spraying vehicle except the cement truck.
            Assert.True(spray.emissionEnabled && All<AudioSource>(t).Any(a => a.clip.name == "waterAudio" && a.isPlaying) == (name != "CementTruck"), row);
            Run("release catchButton");
            Assert.False(spray.emissionEnabled, row);
        } else if (caught != "-") {
            bool trailer = caught == "trailerRight";
            // A trailer hooks onto the vehicle itself through its sensor; any other catch hooks
            // onto the hook object.
            GameObject holder = trailer ? vehicle.gameObject : Find("hook");
            AudioSource sound = All<AudioSource>(Find(trailer ? "sensor" : "hookTrigger").transform).Single();
            for (int tap = 1; tap <= 2; tap++) {
                // The first pass triggers the sensor with the caught object and taps catch to
                // attach it; the second waits 1.1 seconds and taps again to release it. Across the
                // two passes the holder's hinge joints go from 1 to 0, hookedObjects holds the
                // caught transform's id only after the first tap and only when it is not a
                // trailer, and the catch sprite goes from pressed to not pressed.
                Run(tap == 1 ? (trailer ? "trigger sensor " : "trigger hookTrigger ") + caught : "wait 1.1", "tap catchButton");
                Assert.True(Engine.ComponentsOf(holder).OfType<HingeJoint2D>().Count() == 2 - tap && sound.isPlaying
                    && scene.hookedObjects.SequenceEqual(tap == 1 && !trailer ? new[] { Find(caught).transform.GetInstanceID() } : new int[0])
                    && scene.catchSpriteRenderer.sprite == (tap == 1 ? scene.catchPressed : scene.catchNotPressed), row + " tap " + tap);
            }
        }
    }

    [Fact]
    public void SwitchCyclesTheVehiclesAndDeleteRemovesTheCurrentOne() {
        GameScene scene = Play(3);
        Run("tap switchButton");
        Assert.True(Get<Pickup>("Pickup").isActive() && !Get<Forklift>("Forklift").isActive());
        Assert.True(scene.globalGameAudioManager.wooshSound.isPlaying && !Active("destroyButton"));
        Run("wait 1.5");
        // After 1.5 seconds the camera has settled near (4, 0).
        Assert.True(Near(Camera.main.transform.position, 4, 0));
        Run("tap switchButton");
        // Switching again wraps back to index 0; the delete button shows for the forklift although
        // it was hidden for the pickup.
        Assert.True(scene.currentVehicleID == 0 && Get<Forklift>("Forklift").isActive() && Active("destroyButton"));
        Run("tap destroyButton");
        // With only one vehicle left, switching and deleting are both hidden and the pickup
        // becomes the active vehicle.
        Assert.False(Active("ForkliftRight(Clone)") || Active("switchButton") || Active("destroyButton"));
        Assert.True(Get<Pickup>("Pickup").isActive());

        // A vehicle switched away from while its arm is held parks the arm with its own motor.
        PlayTemp("<v n='TeleForklift' d='1' x='-3.5' y='-2.4'/><v n='Pickup' d='1' x='4.0' y='-2.4'/>");
        TeleForklift tele = Get<TeleForklift>("TeleForklift");
        Run("press upDownController 0 0.5", "frames 3", "tap switchButton");
        Assert.Equal((0f, 20f), (tele.armJoint2.motor.motorSpeed, tele.armJoint2.motor.maxMotorTorque));
    }

    // The elements given, as scene 2 plays DIR/temp.xml.
    private void PlayTemp(string elements) {
        Start(0);
        Directory.CreateDirectory(data);
        // The info element comes first; its a value of 14.0 reappears later as the x position of
        // wallRight.
        File.WriteAllText(Path.Combine(data, "temp.xml"), "<level><info a='14.0' b='3.6'/>" + elements + "</level>");
        GameManager.getInstance.levelToLoad = "temp";
        host.Start(2);
    }

    [Fact]
    public void PauseStopsTimeAndHidesTheWindowsUntilResumed() {
        GameScene scene = Play(3);
        // Pausing works from the pause button or the back key, and resuming from the back button
        // or the back key.
        foreach (var (pause, resume) in new[] { ("tap pauseButton", "tap back"), ("back", "back") }) {
            Run(pause);
            Assert.True(Active("menuWindow") && Time.timeScale == 0);
            Assert.Equal(GameManager.getInstance.getTextLoader().LEVEL_PAUSED, scene.pauseText.text);
            Assert.False(Active("tipWindow") || Active("objectivesWindow") || Active("guiLayer"));
            Run(resume);
            Assert.False(Active("menuWindow"));
            // Resuming must also bring back the pad, which lives under the guiLayer that pausing
            // hid.
            Assert.True(Time.timeScale == 1 && Active("tipWindow") && Active("objectivesWindow") && Active("padbase"));
        }
    }

    [Fact]
    public void TipOpensAndClosesAndHelpShowsTheObjectiveAgain() {
        GameScene scene = Play(3);
        string message = scene.objectivesText.text;
        Assert.True(Active("objectivesPanel") && !Active("tipPanel"));
        Run("tap tip");
        Assert.True(Active("tipPanel") && !Active("objectivesPanel"));
        Run("tap tipClose");
        Assert.False(Active("tipPanel"));
        Run("tap helpButton");
        Assert.True(Active("objectivesPanel") && scene.objectivesText.text == message);
        // Touching a control closes the objectives panel.
        Run("tap leftRightController");
        Assert.False(Active("objectivesPanel"));
    }

    [Fact]
    public void ExitLeavesForTheMenuEvenDuringTheFadeIn() {
        Start(0);
        // The exit is tapped 0.8 seconds after choosing the level, so it happens while the level
        // is still fading in.
        Run("tap gb", "wait 0.1", "tap world1", "tap level1", "wait 0.8", "tap pauseButton", "tap exit", "wait 1.5");
        // Leaving returns to scene 1 and restores a time scale of 1, even though pausing had set
        // it to 0.
        Assert.Equal((1, 1f), (Engine.sceneIndex, Time.timeScale));
        Assert.False(admob.Admob.Instance().bannerShown || GameManager.getInstance.gameMode);
        Assert.True(GameManager.getInstance.menuMusic.isPlaying);
    }

    [Fact]
    public void ElementsAreReadByAttributePositionAndObjectIndicesShareOneSpace() {
        // Attributes are read by position, so the first v means name Truck, d 1, x -3.0, y -2.4.
        // The unknown what element builds nothing, which leaves one box, from the pobj. ids='1'
        // then points at the box, because bin is index 0 and the pobj box is index 1.
        PlayTemp("<v x='Truck' y='1' n='-3.0' d='-2.4'/><v n='Pickup' d='0' x='3.0' y='-2.4'/><obj n='bin' x='1.0' y='-2.6'/>"
            + "<what n='box' x='0' y='0'/><pobj n='box' x='4.0' y='-2.7' dx='9.0' dy='-2.7'/><o n='4' ids='1'/>");
        Assert.True(Near(Find("TruckRight").transform.position, -3, -2.4f) && Near(Find("Pickup(Clone)").transform.position, 3, -2.4f)
            && Near(Find("wallRight").transform.position, 14, 0));
        Assert.Single(Engine.SceneObjects(), g => g.name == "box(Clone)");
        Assert.Equal(GameManager.getInstance.getTextLoader().OBJECTIVE_PLACE_OBJECT, Text("objectivesText"));

        // An objective may only name objects that come before it.
        PlayTemp("<o n='4' ids='0'/><pobj n='box' x='4.0' y='-2.7' dx='9.0' dy='-2.7'/>");
        // ids='0' given before any object throws ArgumentOutOfRange from GameScene.loadLevel; the
        // list is cleared so later checks of Engine.errors start empty.
        Assert.Matches("(?s)ArgumentOutOfRange.*GameScene.loadLevel", Engine.errors[0]);
        Engine.errors.Clear();

        // On a device whose culture writes a decimal comma the numbers read the same.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma; the culture is restored right after loading, before
        // the checks, so a failed check cannot leave it set.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Play(1);
        CultureInfo.CurrentCulture = culture;
        Assert.True(Near(Find("TruckRight").transform.position, -3, -2.4f) && Near(Find("wallRight").transform.position, 14, 0));
    }

    [Fact]
    public void ControllerDirectionRules() {
        GameScene scene = Play(10);
        Excavator excavator = Get<Excavator>("Excavator");
        // Arm joint 2's speed divided by 20 is the x step, and arm joint 1's speed divided by 20
        // is the y step.
        Func<(float, float)> sent = () => (excavator.armJoint2.motor.motorSpeed / 20, excavator.armJoint1.motor.motorSpeed / 20);
        for (int degrees = -20; degrees < 340; degrees += 20) {
            // Adding 22 centres each 45-degree sector on its direction: -20 gives 362/45 = 8, so
            // sector 0 (right); 20 gives 402/45 = 8, also sector 0; 40 gives 422/45 = 9, so sector
            // 1.
            int sector = (degrees + 360 + 22) / 45 % 8;
            // Rounding the cosine and sine of the sector angle gives steps of -1, 0 or 1: sector 1
            // gives (1, 1) and sector 4 gives (-1, 0).
            var expected = ((float)Math.Round(Math.Cos(sector * Math.PI / 4)), (float)Math.Round(Math.Sin(sector * Math.PI / 4)));
            host.Press("padbase", (float)(0.7 * Math.Cos(degrees * Math.PI / 180)), (float)(0.7 * Math.Sin(degrees * Math.PI / 180)));
            host.Frames(1);
            Vector3 stick = scene.padStick.transform.localPosition;
            // The angle is part of the tuple so a failure names it, and the stick's local position
            // must round to the same steps that were sent.
            Assert.Equal((degrees, expected, expected), (degrees, sent(), ((float)Math.Round(stick.x), (float)Math.Round(stick.y))));
            host.Release("padbase");
        }
        // After release both arm motors are back at 0.
        Assert.Equal((0f, 0f), sent());

        // Right sends 1, which the scene negates; level with the middle counts as left and down.
        var leftRight = new LeftRightController(scene.leftRightContainer, scene.leftButton, scene.rightButton, scene);
        var upDown = new UpDownController(scene.upDownContainer, scene.upButton, scene.downButton, scene);
        leftRight.onGetMouseButtonDown();
        upDown.onGetMouseButtonDown();
        // d of 0.5 is right or up, 0 is level with the middle and -0.5 is left or down; the middle
        // must behave like left and down.
        foreach (var (d, sign) in new[] { (0.5f, 1), (0f, -1), (-0.5f, -1) }) {
            float before = excavator.wheel1.motor.motorSpeed;
            leftRight.onGetMouseButton(new Vector2(scene.leftRightContainer.transform.position.x + d, 0));
            host.Frames(3);
            Assert.Equal(-sign, Math.Sign(excavator.wheel1.motor.motorSpeed - before));
            upDown.onGetMouseButton(new Vector2(0, scene.upDownContainer.transform.position.y + d));
            // The up/down controller sets arm joint 3 at once, with no frames run: 50 for up, and
            // -50 for the middle and for down.
            Assert.Equal(sign * 50, excavator.armJoint3.motor.motorSpeed);
        }
    }
}
