/*
 * Issue "Objectives and the ends of a level": every objective type through its condition, level,
 * world and bonus complete, level failed, skip and the skip purchase, share, bonus levels in the
 * menu; then the rules they rest on.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each test reaches a level through Play, which taps through the menu, then drives the level with
/// Run commands that must each answer with an empty string. A level's end is judged by menuWindow
/// and the pause text compared with the TextLoader's strings.
/// </summary>
public class ObjectiveTests : PlayerTest {

    // Through the menu, as a person would: English, the world, then the level's icon.
    private void Play(int level, int world1Unlocked = 24) {
        Start(0);
        // Once a language has been saved in this data folder, the window does not open again, so a
        // second Play in one test must skip this tap.
        if (Active("gb")) {
            host.Tap("gb");
            host.Wait(0.1f);
        }
        GameManager gameManager = GameManager.getInstance;
        gameManager.world1MaxUnlockedLevel = world1Unlocked;
        gameManager.world2MaxUnlockedLevel = 24;
        if (level > 1000) {
            gameManager.bonusLevel1Unlocked = gameManager.bonusLevel2Unlocked = gameManager.bonusLevel3Unlocked = true;
            host.Tap("bonus");
            host.Tap("bonus" + (level - 1000));
        } else {
            host.Tap(level <= 24 ? "world1" : "world2");
            host.Tap("level" + ((level - 1) % 24 + 1));
        }
        host.Wait(1.5f);
    }

    private GameScene Scene { get { return Get<GameScene>("gameScene"); } }
    private TextLoader Texts { get { return GameManager.getInstance.getTextLoader(); } }

    private bool Playing(string sound) {
        return Get<AudioSource>(sound).isPlaying;
    }

    // A vehicle objective's text as the objective colours its vehicle's name.
    private static string Coloured(string text) {
        return text.Replace("$1 ", "<color=yellow>").Replace(" $2", "</color>");
    }

    [Theory]
    [InlineData(0, 2, "trigger sensor trailerRight", "tap catchButton", "place Truck 13 -2.4")]
    [InlineData(1, 9, "collide brick ball 4", "collide brick ball 4", "collide brick#2 ball 4", "collide brick#2 ball 4")]
    [InlineData(3, 3, "place pallet 4 -2.4", "wait 4", "place Pickup 13 -2.4")]
    [InlineData(4, 5, "place pallet 7 -2.8", "wait 4")]
    [InlineData(5, 7, "place CementTruck 6.5 -2.4", "particles cementSensor 60")]
    [InlineData(6, 8, "press leftRightController 0.6 0", "frames 2", "stay tarmac Roller", "stay tarmac#2 Roller", "stay tarmac#3 Roller", "wait 2")]
    [InlineData(7, 11, "particles fireSensor 200", "particles fireSensor#2 200")]
    [InlineData(8, 12, "trigger binSensor bag", "place TrashTruck 1 -2.4", "untrigger binSensor bag", "wait 4")]
    [InlineData(9, 6, "place stone 8 -2.9", "place stone#2 8 -2.9", "wait 4")]
    public void EachObjectiveTypeFinishesThroughItsCondition(int type, int level, params string[] commands) {
        Play(level);
        // Ten frames first make sure the level is not complete before any command runs.
        Run("frames 10");
        Assert.NotEqual(Texts.LEVEL_COMPLETED, Scene.pauseText.text);
        Run(commands);
        Run("wait 0.5");
        Assert.True(Active("menuWindow"), "objective type " + type);
        Assert.Equal(Texts.LEVEL_COMPLETED, Scene.pauseText.text);
    }

    [Fact]
    public void ChainAndClockOfObjectives() {
        Play(3);
        // A placed pallet starts the progress clock. Moving it away stops the clock and plays the
        // failure sound. Placing it again and waiting four seconds completes that objective and
        // shows the next one, in yellow.
        Run("place pallet 4 -2.4", "wait 1");
        Assert.True(Active("progressClock"));
        Run("place pallet 0 -2.8", "frames 5");
        Assert.False(Active("progressClock"));
        Assert.True(Playing("failureSound"));

        Run("place pallet 4 -2.4", "wait 4");
        Assert.True(Playing("objectiveCompleteSound"));
        Assert.Contains("<color=yellow>", Scene.objectivesText.text);
        Assert.Equal(Coloured(Texts.VEHICLE_PICKUP), Scene.objectivesText.text);

        // A hooked object does not count as loaded.
        Scene.hookedObjects.Add(Get<BaseObject>("pallet").instanceID);
        Assert.False(Get<Pickup>("Pickup").getLoadSensor().objectsLoaded(new System.Collections.Generic.List<BaseObject> { Get<BaseObject>("pallet") }, 1));
    }

    [Fact]
    public void LevelCompleteUnlocksTheNextAndBackGoesToIt() {
        // Only level 1 is unlocked, so completing it must raise the saved world-1 level to 2.
        // Going back then loads level 2, and no video is shown on the way.
        Play(1, 1);
        Run("place Truck 11 -2.4", "wait 0.5");
        Assert.Equal(Texts.LEVEL_COMPLETED, Scene.pauseText.text);
        Assert.True(Playing("levelCompleteSound"));
        Assert.Contains("prefsWorld1 = 2", host.Prefs());

        Run("tap back", "wait 1.5");
        Assert.Equal("2", GameManager.getInstance.levelToLoad);
        Assert.Equal(Texts.OBJECTIVE_CONNECT_TRAILER, Text("objectivesText"));
        Assert.Equal(0, Advertisement.videosShown);
    }

    [Theory]
    [InlineData(24, "place pallet 10 -2.8", "wait 4")]
    [InlineData(1001, "place tnt 14 -2.7", "wait 4")]
    public void WorldAndBonusComplete(int level, params string[] commands) {
        Play(level);
        Run(commands);
        Run("wait 0.5");
        // The last level of a world shows the world-completed text, while a bonus level shows the
        // plain one. Neither offers back, and world 1 stays at 24 unlocked.
        Assert.Equal(level > 1000 ? Texts.LEVEL_COMPLETED : Texts.LEVEL_WORLD_COMPLETED, Scene.pauseText.text);
        Assert.False(Active("back"));
        Assert.True(Active("restart") && Active("exit") && Active("share"));
        if (level == 24) {
            Assert.Equal(24, GameManager.getInstance.world1MaxUnlockedLevel);
        }
    }

    [Fact]
    public void ExplosionFailsTheLevelAndRestartReloadsIt() {
        Play(20);
        // Thirty frames let the level settle. The camera's x + y sum is compared to show it moved
        // when the tnt exploded.
        Run("frames 30");
        Vector3 camera = Camera.main.transform.position;
        Run("collide tnt TelescopicCrane 1", "frames 3");
        Assert.NotEqual(camera.x + camera.y, Camera.main.transform.position.x + Camera.main.transform.position.y);
        Assert.True(Active("explosion"));
        Assert.True(Playing("levelFailedSound"));
        Assert.Equal(Texts.LEVEL_FAILED, Scene.pauseText.text);
        Assert.True(Active("restart") && Active("skip") && !Active("back"));

        // Restart reloads the same level, "20", with its first objective and no explosion left.
        Run("tap restart", "wait 1.5");
        Assert.Equal("20", GameManager.getInstance.levelToLoad);
        Assert.Equal(Texts.OBJECTIVE_PLACE_OBJECT, Text("objectivesText"));
        Assert.False(Active("explosion"));
    }

    [Fact]
    public void WhatExplodesAndWhatDoesNot() {
        Play(20);
        // A force of 0.8 between the same two objects does not end the level.
        Run("collide tnt TelescopicCrane 0.8");
        Assert.False(Active("menuWindow"));

        Play(17);
        Run("collide car1 TowTruck 0.9");
        // The bar's full x scale is 0.5: 0.25 below is half of it. After this hit it is 0.5 -
        // 0.005 * 80 = 0.1, and a hit of force 2 then fails the level.
        Assert.Equal(0.5f - 0.005f * 80, Get<HealthBar>("healthBar").transform.localScale.x, 3);
        Assert.False(Active("menuWindow"));
        Run("collide car1 TowTruck 2");
        Assert.True(Active("menuWindow"));
        Assert.Equal(Texts.LEVEL_FAILED, Scene.pauseText.text);

        // Oil burns while it stays in a fire: one point a frame, health 100.
        Play(34);
        // After 90 frames the health of 100 is not yet used up, and 20 more frames fail the level.
        Run("stay oil fireSensor", "frames 90");
        Assert.False(Active("menuWindow"));
        Run("frames 20");
        Assert.Equal(Texts.LEVEL_FAILED, Scene.pauseText.text);

        // With health 150, 75 points (the frame of the stay and 74 more) leave half the bar.
        Directory.CreateDirectory(data);
        // Scene 4 is started after temp.xml is written to the data folder, and its health bar
        // follows the h of 150 set there.
        File.WriteAllText(Path.Combine(data, "temp.xml"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "levels", "34.xml")).Replace("h=\"100\"", "h=\"150\""));
        Start(4);
        Run("frames 10", "stay oil fireSensor", "frames 74");
        Assert.Equal(0.25f, Get<HealthBar>("healthBar").transform.localScale.x, 3);
    }

    [Fact]
    public void SkipUsesASkipOrAsksTheStore() {
        Play(5, 5);
        // The pause menu shows the starting count of 2 skips. Skipping loads level 6 with time
        // scale 1, saves 1 skip left and unlocks world 1 up to 6.
        Run("tap pauseButton");
        Assert.Equal(Texts.SKIP_LEVEL + " (2)", Text("skipText"));
        Run("tap skip", "wait 1.5");
        Assert.Equal("6", GameManager.getInstance.levelToLoad);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("skips = 1", host.Prefs());
        Assert.Equal(6, GameManager.getInstance.world1MaxUnlockedLevel);

        // With no skips left, skip asks the store for skip10. Here the store declines, so neither
        // the count nor the level changes.
        GameManager.getInstance.skipLevelCount = 0;
        Run("tap pauseButton", "tap skip");
        Assert.Contains("skip10", UnityPurchasing.declined);
        Assert.Equal(0, GameManager.getInstance.skipLevelCount);
        Assert.Equal("6", GameManager.getInstance.levelToLoad);

        // Acting as a store that was paid, the test delivers the purchase itself.
        Product skip10 = new Product(new ProductDefinition(IAPManager.PRODUCT_SKIP_10), true);
        // Delivering PRODUCT_SKIP_10 through ProcessPurchase returns Complete, sets the count to
        // 10, updates the skip text and saves it.
        Assert.Equal(PurchaseProcessingResult.Complete, IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(skip10)));
        Assert.Equal(10, GameManager.getInstance.skipLevelCount);
        Assert.Equal(Texts.SKIP_LEVEL + " (10)", Text("skipText"));
        Assert.Contains("skips = 10", host.Prefs());
    }

    [Fact]
    public void ShareHandsTheStoreLinkToFacebook() {
        Play(1);
        Run("place Truck 11 -2.4", "wait 0.5", "tap share");
        // The shared link is a fixed store address, not built from Application.identifier as the
        // rate link is.
        Assert.Equal("https://play.google.com/store/apps/details?id=com.zenmevio.constructioncity2", Facebook.Unity.FB.sharedLink.ToString());
    }

    [Fact]
    public void BonusLevelsInTheMenu() {
        Start(0);
        Run("tap gb", "wait 0.1", "tap bonus", "tap bonus1", "tap close");
        // Bonus 1 and 3 open a URL on "ok" and are saved as bon1 and bon3. Bonus 2 shows one video
        // and is unlocked at once.
        Assert.True(Active("popup"));
        Assert.Equal(Texts.BONUS_LIKE, Text("continueText"));
        Assert.Equal(Texts.BONUS_FOLLOW_INSTAGRAM_INFO, Text("descriptionText"));
        Run("tap ok");
        Assert.False(Active("popup"));
        Assert.Contains("instagram://user?username=example.studio", Engine.openedUrls);

        Run("tap bonus2", "tap ok");
        Assert.Equal(1, Advertisement.videosShown);
        Assert.True(GameManager.getInstance.bonusLevel2Unlocked);
        Run("tap bonus3");
        Assert.Equal(Texts.BONUS_LIKE_FB_INFO, Text("descriptionText"));
        Run("tap ok");
        Assert.Contains("fb://page/FACEBOOK_PAGE_ID", Engine.openedUrls);
        Assert.Contains("bon1 = 1", host.Prefs());
        Assert.Contains("bon3 = 1", host.Prefs());

        // After a restart, bonus 3 stays unlocked and loads level "1003" in scene 2.
        Start(0);
        Run("tap bonus", "tap bonus3", "wait 1.5");
        Assert.Equal("1003", GameManager.getInstance.levelToLoad);
        Assert.Equal(2, Engine.sceneIndex);
    }

    [Fact]
    public void UnlockNextLevelPerWorld() {
        Start(0);
        GameManager gameManager = GameManager.getInstance;
        gameManager.worldID = 1;
        // unlockNextLevel raises the current world's maximum only for the level at that maximum.
        // In world 1, 2 leaves it at 1 and 1 raises it to 2. In world 2, levels are numbered from
        // 25, so 1 leaves it at 1 and 25 raises it to 2, which is then saved.
        gameManager.unlockNextLevel(2);
        Assert.Equal(1, gameManager.world1MaxUnlockedLevel);
        gameManager.unlockNextLevel(1);
        Assert.Equal(2, gameManager.world1MaxUnlockedLevel);

        gameManager.worldID = 2;
        gameManager.unlockNextLevel(1);
        Assert.Equal(1, gameManager.world2MaxUnlockedLevel);
        gameManager.unlockNextLevel(25);
        Assert.Equal(2, gameManager.world2MaxUnlockedLevel);
        Assert.Contains("prefsWorld2 = 2", host.Prefs());
    }

    [Fact]
    public void VideoAdRule() {
        Start(0);
        GameManager gameManager = GameManager.getInstance;
        gameManager.levelToLoad = "3";
        // With level "3" to load, the first call shows nothing, the second shows one video, and
        // the next two add none. Level "2" shows none, and neither does any level once premium is
        // saved.
        gameManager.pokazReklameVideo();
        Assert.Equal(0, Advertisement.videosShown);
        gameManager.pokazReklameVideo();
        Assert.Equal(1, Advertisement.videosShown);
        gameManager.pokazReklameVideo();
        gameManager.pokazReklameVideo();
        Assert.Equal(1, Advertisement.videosShown);

        Start(0);
        GameManager.getInstance.levelToLoad = "2";
        GameManager.getInstance.pokazReklameVideo();
        GameManager.getInstance.pokazReklameVideo();
        Assert.Equal(0, Advertisement.videosShown);

        Start(0);
        GameManager.getInstance.savePremiumUnlocked();
        GameManager.getInstance.levelToLoad = "5";
        GameManager.getInstance.pokazReklameVideo();
        GameManager.getInstance.pokazReklameVideo();
        Assert.Equal(0, Advertisement.videosShown);
    }

    [Fact]
    public void PositionRuleOfPlacedObjects() {
        Play(28);
        // On level 28, pallets at x 4.5 and 3.04 complete the first objective, and the truck
        // objective appears.
        Run("place pallet 4.5 -2.8", "place pallet#2 3.04 -2.8", "wait 4");
        Assert.Equal(Coloured(Texts.VEHICLE_TRUCK), Scene.objectivesText.text);

        Play(5);
        // On level 5, the pallet at x 7 completes the objective in the theory above. At 7.06 the
        // clock never starts.
        Run("place pallet 7.06 -2.8", "wait 4");
        Assert.False(Active("menuWindow"));
        Assert.False(Active("progressClock"));
    }
}
