/*
 * Part of the stand-in for the Unity player: the scenes, built in code as the editor's scenes
 * would hold them and registered for their build index. 0 and 1 the menu, 2 a level, 3 the
 * controller settings, 4 the level test-play. Objects are named and tagged as the scripts match
 * them; the camera shows 12.8 x 7.2 units around its position.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static Player.Builder;

namespace Player {

    public static class Scenes {

        public static void Register() {
            Engine.RegisterScene(0, menu);
            Engine.RegisterScene(1, menu);
            Engine.RegisterScene(2, level);
            Engine.RegisterScene(3, settings);
            Engine.RegisterScene(4, editor);
        }

        // GameManager first: it keeps the first of its kind and later scenes' copies go away.
        private static Camera common(bool services) {
            GameObject manager = Make("GameManager");
            GameManager gameManager = manager.AddComponent<GameManager>();
            gameManager.clickSound = Audio("clickSound", manager.transform);
            gameManager.menuMusic = Audio("menuMusic", manager.transform);
            gameManager.menuMusic.loop = true;
            gameManager.secondaryFont = (TextMeshProFont)Prefabs.Load("fonts/secondary");

            GameObject cameraObject = Make("Main Camera", null, 0, 0, -10);
            cameraObject.tag = "MainCamera";
            Camera camera = cameraObject.AddComponent<Camera>();

            if (services) {
                Make("IAPManager").AddComponent<IAPManager>();
                Make("UnityAdsInitializer").AddComponent<UnityAdsInitializer>();
            }
            return camera;
        }

        private static void menu() {
            common(true);

            // The level selection comes before the menu script, so that the release which opens
            // it is not also read by it in the same frame.
            GameObject window = Make("levelSelectionWindow", null, 0, 0, -1);
            LevelSelectionWindow selection = window.AddComponent<LevelSelectionWindow>();
            selection.layerLevels = Make("layerLevels", window.transform);
            selection.layerBonus = Make("layerBonus", window.transform);
            selection.levelIconObjects = new List<GameObject>();
            for (int i = 0; i < 24; i++) {
                GameObject icon = Button("level" + (i + 1), selection.layerLevels.transform, -4.5f + (i % 6) * 1.8f, 2.2f - (i / 6) * 1.4f, 1, 1);
                icon.tag = "level";
                LevelIcon levelIcon = icon.AddComponent<LevelIcon>();
                levelIcon.number = Text("number", icon.transform);
                Fill(levelIcon, icon);
                selection.levelIconObjects.Add(icon);
            }

            GameObject popup = Make("popup", window.transform, 0, 0, -0.5f);
            Sprite(popup, 8, 4);
            BonusPopup bonusPopup = popup.AddComponent<BonusPopup>();
            bonusPopup.descriptionText = Text("descriptionText", popup.transform, 0, 0.8f);
            bonusPopup.closeText = Text("closeText", Button("back", popup.transform, -1.5f, -1.2f, 2, 0.8f).transform);
            bonusPopup.continueText = Text("continueText", Button("ok", popup.transform, 1.5f, -1.2f, 2, 0.8f).transform);
            selection.popup = popup;
            selection.bonusPopup = popup;

            BonusLevelIcon[] bonus = new BonusLevelIcon[3];
            for (int k = 0; k < 3; k++) {
                GameObject icon = Button("bonus" + (k + 1), selection.layerBonus.transform, -3 + k * 3, 0, 1.5f, 1.5f);
                icon.tag = "bonus";
                bonus[k] = icon.AddComponent<BonusLevelIcon>();
                bonus[k].levelID = 1001 + k;
                bonus[k].worldID = 1;
                bonus[k].levelSelectionWindow = selection;
                bonus[k].bonusPopup = bonusPopup;
                bonus[k].number = Text("number", icon.transform);
                bonus[k].number.text = (k + 1).ToString();
                Fill(bonus[k], icon);
            }
            selection.bonus1 = bonus[0];
            selection.bonus2 = bonus[1];
            selection.bonus3 = bonus[2];
            selection.closeText = Text("closeText", Button("close", window.transform, 5.4f, 3.0f, 1.4f, 0.8f).transform);

            GameObject exit = Make("exitWindow", null, 0, 0, -1.5f);
            Sprite(exit, 8, 5);
            ExitWindow exitWindow = exit.AddComponent<ExitWindow>();
            exitWindow.exitText = Text("exitText", exit.transform, 0, 1);
            exitWindow.exitButtonText = Text("exitButtonText", Button("exitButton", exit.transform, -2.5f, -1.2f, 2, 0.8f).transform);
            exitWindow.rateButtonText = Text("rateButtonText", Button("rateButton", exit.transform, 0, -1.2f, 2, 0.8f).transform);
            exitWindow.continueButtonText = Text("continueButtonText", Button("continueButton", exit.transform, 2.5f, -1.2f, 2, 0.8f).transform);

            GameObject languages = Make("languageWindow", null, 0, 0, -1.5f);
            Sprite(languages, 8, 5);
            TextMeshPro languageTitle = Text("languageTitle", languages.transform, 0, 1.5f);
            Text("name", Button("gb", languages.transform, -2.5f, 0, 2, 0.8f).transform).text = "English";
            Text("name", Button("pl", languages.transform, 0, 0, 2, 0.8f).transform).text = "Polski";
            Text("name", Button("ru", languages.transform, 2.5f, 0, 2, 0.8f).transform).text = "Русский";

            WorldTextButton world1 = Button("world1", null, -3.5f, 0.5f, 3, 1.5f).AddComponent<WorldTextButton>();
            WorldTextButton world2 = Button("world2", null, 0, 0.5f, 3, 1.5f).AddComponent<WorldTextButton>();
            WorldTextButton bonusButton = Button("bonus", null, 3.5f, 0.5f, 3, 1.5f).AddComponent<WorldTextButton>();
            GameObject music = Button("music", null, -4.4f, 3.0f, 0.9f, 0.9f);
            GameObject sound = Button("sound", null, -3.2f, 3.0f, 0.9f, 0.9f);
            Button("language", null, -5.6f, 3.0f, 0.9f, 0.9f);
            Button("settings", null, 5.6f, 3.0f, 0.9f, 0.9f);

            MenuScene menuScene = Make("menuScene").AddComponent<MenuScene>();
            menuScene.defaultFont = (TextMeshProFont)Prefabs.Load("fonts/default");
            menuScene.levelSelectionWindow = selection;
            menuScene.exitWindow = exitWindow;
            menuScene.languageWindow = languages;
            menuScene.languageTitle = languageTitle;
            menuScene.world1Button = world1;
            menuScene.world2Button = world2;
            menuScene.bonusButton = bonusButton;
            menuScene.world1Text = Text("world1Text", world1.transform);
            menuScene.world2Text = Text("world2Text", world2.transform);
            menuScene.bonusText = Text("bonusText", bonusButton.transform);
            menuScene.musicRenderer = music.GetComponent<SpriteRenderer>();
            menuScene.soundRenderer = sound.GetComponent<SpriteRenderer>();
            exitWindow.menuScene = menuScene;
        }

        // The controls lie under a layer that is a child of the camera, so they stay on screen
        // and in front of the level (world z -1).
        private static void level() {
            Camera camera = common(true);
            Transform cameraTransform = camera.transform;
            GameObject gui = Make("guiLayer", cameraTransform, 0, 0, 9);
            GameObject[] controls = controlLayout(gui.transform, "padbase", "padStick", "leftRightController", "leftButton", "rightButton",
                "upDownController", "upButton", "downButton", "catchButton", "pauseButton", "helpButton", "switchButton", "destroyButton");

            GameObject menu = Make("menuWindow", null, 0, 0, -2);
            Sprite(menu, 8, 5);
            MenuWindow menuWindow = menu.AddComponent<MenuWindow>();
            TextMeshPro pauseText = Text("pauseText", menu.transform, 0, 1.5f);
            menuWindow.backButton = Button("back", menu.transform, -3, -1, 1.2f, 0.8f);
            menuWindow.restartButton = Button("restart", menu.transform, -1.5f, -1, 1.2f, 0.8f);
            menuWindow.exitButton = Button("exit", menu.transform, 0, -1, 1.2f, 0.8f);
            menuWindow.shareButton = Button("share", menu.transform, 1.5f, -1, 1.2f, 0.8f);
            menuWindow.skipButton = Button("skip", menu.transform, 3, -1, 1.2f, 0.8f);
            menuWindow.skipText = Text("skipText", menuWindow.skipButton.transform);

            GameObject objectives = Make("objectivesWindow", cameraTransform, 0, 2.2f, 9);
            ObjectivesWindow objectivesWindow = objectives.AddComponent<ObjectivesWindow>();
            objectivesWindow.panel = Make("objectivesPanel", objectives.transform);
            Sprite(objectivesWindow.panel, 8, 1.2f);
            TextMeshPro objectivesText = Text("objectivesText", objectivesWindow.panel.transform);

            GameObject tip = Make("tipWindow", cameraTransform, 0, 0, 8.5f);
            TipWindow tipWindow = tip.AddComponent<TipWindow>();
            tipWindow.panel = Make("tipPanel", tip.transform);
            tipWindow.tipRenderer = Sprite(tipWindow.panel, 6, 4);
            Button("tipClose", tipWindow.panel.transform, 2.8f, 1.8f, 0.6f, 0.6f);
            tipWindow.tips = new List<Sprite>();
            for (int i = 0; i < 4; i++) {
                tipWindow.tips.Add(new Sprite("tip" + i, 6, 4));
            }
            tipWindow.panel.SetActive(false);

            GameObject clock = Make("progressClock", cameraTransform, 0, 1, 9);
            ProgressClock progressClock = clock.AddComponent<ProgressClock>();
            TextMeshPro countdownText = Text("countdownText", clock.transform);
            clock.SetActive(false);

            GameObject sensor = Make("targetSensor");
            Sprite(sensor, 0.5f, 2);
            GameObject pointer = Make("targetPointer", cameraTransform, 5.5f, 1.5f, 9);
            Sprite(pointer, 0.8f, 0.8f);
            VehicleTargetPointer targetPointer = pointer.AddComponent<VehicleTargetPointer>();
            targetPointer.cameraTransform = cameraTransform;

            GlobalGameAudioManager audio = Make("globalGameAudioManager").AddComponent<GlobalGameAudioManager>();
            Fill(audio, audio.gameObject);

            GameObject background = Make("background", null, 0, 0, 5);
            ParallaxBackground parallax = background.AddComponent<ParallaxBackground>();
            parallax.parallaxBackground = Make("staticBackground", background.transform);
            Sprite(parallax.parallaxBackground, 12.8f, 7.2f);
            parallax.bg1 = Sprite(Make("bg1", background.transform), 12.8f, 7.2f);
            parallax.bg2 = Sprite(Make("bg2", background.transform), 12.8f, 7.2f);
            parallax.bg3 = Sprite(Make("bg3", background.transform), 12.8f, 7.2f);
            parallax.parallaxElements = new List<ParallaxBackground.ParallaxElement> {
                new ParallaxBackground.ParallaxElement { parallaxObject = parallax.bg2.gameObject, parallaxFactor = 0.5f },
                new ParallaxBackground.ParallaxElement { parallaxObject = parallax.bg3.gameObject, parallaxFactor = 0.2f }
            };

            GameScene scene = Make("gameScene").AddComponent<GameScene>();
            scene.pauseText = pauseText;
            scene.objectivesText = objectivesText;
            scene.countdownText = countdownText;
            scene.parallaxBackground = parallax;
            scene.background = parallax;
            scene.padBase = controls[0];
            scene.padStick = controls[1];
            scene.leftRightContainer = controls[2];
            scene.leftButton = controls[3];
            scene.rightButton = controls[4];
            scene.upDownContainer = controls[5];
            scene.upButton = controls[6];
            scene.downButton = controls[7];
            scene.catchButton = controls[8];
            scene.pauseButton = controls[9];
            scene.helpButton = controls[10];
            scene.switchButton = controls[11];
            scene.destroyButton = controls[12];
            scene.menuWindow = menu;
            scene.guiLayer = gui;
            scene.globalGameAudioManager = audio;
            scene.progressClock = progressClock;
            scene.catchNotPressed = new Sprite("catchNotPressed", 1.2f, 1.2f);
            scene.catchPressed = new Sprite("catchPressed", 1.2f, 1.2f);
            scene.statusSprite = new Sprite("status", 1, 1);
            scene.catchSpriteRenderer = controls[8].GetComponent<SpriteRenderer>();
            scene.tipWindow = tipWindow;
            scene.objectivesWindow = objectivesWindow;
            scene.targetSensor = sensor.AddComponent<VehicleTargetSensor>();
            scene.targetPointer = targetPointer;
        }

        private static void settings() {
            common(false);
            GameObject[] controls = controlLayout(null, "digital", "stick", "leftright", "left", "right",
                "updown", "up", "down", "catch", "pause", "help", "switch", "destroy");
            GameObject sliderBar = Make("sliderBar", null, 0, 1.5f);
            Sprite(sliderBar, 3.6f, 0.3f);

            SettingsScene scene = Make("settingsScene").AddComponent<SettingsScene>();
            scene.text = Text("settingsText", null, 0, 2.4f);
            scene.padBase = controls[0];
            scene.padRenderer = controls[0].GetComponent<SpriteRenderer>();
            scene.stickRenderer = controls[1].GetComponent<SpriteRenderer>();
            scene.stickCollider = controls[1].AddComponent<CircleCollider2D>();
            scene.leftRightContainer = controls[2];
            scene.leftRenderer = controls[3].GetComponent<SpriteRenderer>();
            scene.rightRenderer = controls[4].GetComponent<SpriteRenderer>();
            scene.upDownContainer = controls[5];
            scene.upRenderer = controls[6].GetComponent<SpriteRenderer>();
            scene.downRenderer = controls[7].GetComponent<SpriteRenderer>();
            scene.catchButton = controls[8];
            scene.catchRenderer = controls[8].GetComponent<SpriteRenderer>();
            scene.pauseButton = controls[9];
            scene.pauseRenderer = controls[9].GetComponent<SpriteRenderer>();
            scene.helpButton = controls[10];
            scene.helpRenderer = controls[10].GetComponent<SpriteRenderer>();
            scene.switchButton = controls[11];
            scene.switchRenderer = controls[11].GetComponent<SpriteRenderer>();
            scene.destroyButton = controls[12];
            scene.destroyRenderer = controls[12].GetComponent<SpriteRenderer>();
            scene.sliderBar = sliderBar;
            scene.slider = Button("slider", sliderBar.transform, 0, 0, 0.4f, 0.6f);
            scene.defaultButtonAnimator = Button("revert", null, -1.6f, 0.2f, 1.4f, 0.8f).AddComponent<Animator>();
            scene.saveButtonAnimator = Button("save", null, 0, 0.2f, 1.4f, 0.8f).AddComponent<Animator>();
            Button("back", null, 1.6f, 0.2f, 1.4f, 0.8f);

            GameObject popup = Make("popup", null, 0, -1.2f, -0.5f);
            scene.popup = popup.AddComponent<Popup>();
            scene.popup.fadeAnimator = popup.AddComponent<Animator>();
            scene.popup.text = Text("popupText", popup.transform);
        }

        // The controls as the level and the settings screen both lay them out, under the names given
        // in this order: pad, stick, left-right, left, right, up-down, up, down, catch, pause, help,
        // switch, destroy.
        private static GameObject[] controlLayout(Transform parent, params string[] names) {
            GameObject pad = Make(names[0], parent, 0, -2.2f);
            Sprite(pad, 2, 2);
            pad.AddComponent<CircleCollider2D>().radius = 1;
            GameObject stick = Make(names[1], pad.transform);
            Sprite(stick, 0.8f, 0.8f);
            GameObject leftRight = Make(names[2], parent, 0, -2.8f);
            Box(leftRight, 2.4f, 1);
            GameObject upDown = Make(names[5], parent, 0, -0.8f);
            Box(upDown, 1, 2);
            return new[] {
                pad, stick, leftRight, Sprite(Make(names[3], leftRight.transform, -0.6f, 0)).gameObject,
                Sprite(Make(names[4], leftRight.transform, 0.6f, 0)).gameObject,
                upDown, Sprite(Make(names[6], upDown.transform, 0, 0.5f)).gameObject, Sprite(Make(names[7], upDown.transform, 0, -0.5f)).gameObject,
                Button(names[8], parent, 0, -0.2f, 1.2f, 1.2f), Button(names[9], parent, 0, 3.1f, 0.8f, 0.8f),
                Button(names[10], parent, 0, 3.1f, 0.8f, 0.8f), Button(names[11], parent, 0, 3.1f, 0.8f, 0.8f),
                Button(names[12], parent, 0, 3.1f, 0.8f, 0.8f)
            };
        }

        private static void editor() {
            common(false);
            Make("editorScene").AddComponent<EditorScene>();
        }
    }
}
