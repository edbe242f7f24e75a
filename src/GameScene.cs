/*
 * Loads one level from an XML layout and runs it. Awake builds the camera and the on-screen
 * controllers, registers this scene with GameReferencesManager and creates the ObjectivesManager.
 * It then parses the level, creating terrain, vehicles, objects and objectives, starts the
 * objectives and activates the first vehicle. Each frame, onUpdate routes touches to the
 * controllers by the name of the touched object and by finger id, then moves the camera and checks
 * objectives. Controllers call back into the public handle methods, which forward input to the
 * current vehicle. ObjectivesManager reports the outcome through handleLevelComplete or
 * handleLevelFailed, and menu touches then restart, advance, exit, share or skip.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using Random = UnityEngine.Random;
using System.IO;
using System.Xml;

public class GameScene : BaseScene {

    /// <summary>
    /// Set to LEVEL_COMPLETE or LEVEL_FAILED by the outcome handlers, or directly through
    /// setGameState; handleBackButton reads it to choose between advancing to the next level and
    /// closing the menu.
    /// </summary>
    public enum GameState {
        LEVEL_PLAYING,
        LEVEL_FAILED,
        LEVEL_COMPLETE
    }

    public TextMeshPro pauseText;
    public TextMeshPro objectivesText;
    public TextMeshPro countdownText;

    public ParallaxBackground parallaxBackground;

    public GameObject leftRightContainer;
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject upDownContainer;
    public GameObject upButton;
    public GameObject downButton;
    public GameObject padBase;
    public GameObject padStick;
    public GameObject switchButton;
    public GameObject catchButton;
    public GameObject destroyButton;
    public GameObject helpButton;
    public GameObject pauseButton;
    public GameObject menuWindow;
    public GameObject guiLayer;

    public GlobalGameAudioManager globalGameAudioManager;
    
    public ProgressClock progressClock;

    public Sprite catchNotPressed;
    public Sprite catchPressed;
    public Sprite statusSprite;
    public SpriteRenderer catchSpriteRenderer;

    public TipWindow tipWindow;
    public ObjectivesWindow objectivesWindow;

    public VehicleTargetSensor targetSensor;
    public VehicleTargetPointer targetPointer;

    public ParallaxBackground background;

    /// <summary>
    /// Index into vehicles of the vehicle that receives input; handleSwitchVehicle and
    /// handleDeleteVehicle keep it in step with setCurrentVehicle.
    /// </summary>
    [HideInInspector]
    public int currentVehicleID;
    [HideInInspector]
    public List<int> hookedObjects = new List<int>();

    /// <summary>
    /// These lists are filled in the order their elements appear in the level file, and objective
    /// elements refer to their entries by that position. An objective can therefore only reference
    /// entries whose elements come before it in the file.
    /// </summary>
    private List<BaseVehicle> vehicles = new List<BaseVehicle>();
    private List<Brick> bricks = new List<Brick>();
    private List<FireSensor> fires = new List<FireSensor>();
    private List<TarmacRock> tarmac = new List<TarmacRock>();
    /// <summary>
    /// Holds both "obj" and "pobj" entries in one shared order, so an objective index counts both
    /// kinds together.
    /// </summary>
    private List<BaseObject> objects = new List<BaseObject>();
	
	private DigitalController digitalController;
    private UpDownController upDownController;
    private LeftRightController leftRightController;
    private SwitchController switchController;
    private CatchController catchController;
    private DestroyController destroyController;
    private HelpController helpController;
    private PauseController pauseController;
    private MenuController menuController;

    private BaseVehicle currentVehicle;

    /// <summary>
    /// Only one trailer is kept; a later "t" element replaces the reference, and a connect-trailer
    /// objective binds whichever trailer exists when it is parsed.
    /// </summary>
    private BaseTrailer trailer;

    /// <summary>
    /// Counts vehicles as they are created and is decremented on deletion, so it tracks
    /// vehicles.Count; setVehicleID receives it before the increment, so a vehicle's ID starts
    /// equal to its list index.
    /// </summary>
    private int vehiclesCount;

    private SmoothCamera2D smoothCamera2D;

    private int currentLevelID;

    private CementSensor cementSensor;

    private HoleFillSensor holeFillSensor;

    private bool needLeftRightController;
    private bool needDigitalController;
    private bool needLineController;
    private bool needCatchController;

    private ObjectivesManager objectivesManager;

    /// <summary>
    /// Once true, objectives stop updating and the back button is ignored; set by either outcome
    /// handler and by handleExitButton.
    /// </summary>
    private bool levelFinished;
    private bool levelPaused;

    /// <summary>
    /// Set only when the level contains a "tip" misc element; it decides whether the tip window
    /// stays active and whether pausing toggles it.
    /// </summary>
    private bool tipWindowNeeded;

    /// <summary>
    /// True for level numbers above 1000, which makes completion show the bonus screen instead of
    /// unlocking the next level.
    /// </summary>
    private bool      bonusLevel;

    private GameState gameState;

    private GameManager gameManager;

    /// <summary>
    /// The order matters: the camera must exist before the level's "info" element sets its bounds.
    /// The controllers must exist before setCurrentVehicle runs, and the ObjectivesManager must
    /// exist before positioned objects and objectives register with it during loadLevel.
    /// </summary>
    void Awake() {
        gameManager = GameManager.getInstance;
        
        gameManager.pokazBaner(admob.AdSize.Banner, admob.AdPosition.TOP_RIGHT);
        
        initText();

        createCamera();
        createControllers();
        createReferencesManager();
        createObjectivesManager();

        loadLevel();
        
        // Objectives are started only after every object they reference has been created.
        objectivesManager.start();

        // Requires the level to define at least one vehicle, since setFirstVehicle reads
        // vehicles[0]; the camera jumps straight to it instead of easing over.
        setFirstVehicle(true);

        // handleExitButton sets gameMode back to false when leaving the level.
        gameManager.gameMode = true;

        
    }

    public override void onStart() {
        // Closes the menu window at start so that the level begins without it.
        smoothCamera2D.onStart();
        menuController.hide();
    }

    /// <summary>
    /// Input is read before the camera moves, so vehicle control changes from this frame's touches
    /// apply before the camera follows.
    /// </summary>
    public override void onUpdate() {

        handleInput();

        smoothCamera2D.onUpdate();

        // Once the level is finished, objectives stop being checked, so no second outcome is
        // reported.
        if (!levelFinished) {
            objectivesManager.onUpdate();
        }
    }

    /// <summary>
    /// Ignored during a scene fade and after the level ends, leaving the end screens to handle
    /// their own buttons.
    /// </summary>
    public override void onBackButtonPressed() {

        if (!SceneAnimator.isFading && !levelFinished) {
            menuController.onBackButtonPressed();

        }

    }

    /// <summary>
    /// Shares a fixed store link with empty title and description through the Facebook SDK; the
    /// result goes to ShareCallback.
    /// </summary>
    void shareFacebook() {
        FacebookDelegate<IShareResult> callback = ShareCallback;
        FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=com.zenmevio.constructioncity2"),
            string.Empty,
            string.Empty,
            null,
            callback);
    }

    /// <summary>
    /// Uses one stored skip when any remain: it unlocks the level after this one, passes -1 to
    /// saveSkipLevelCount and loads the next level. With none left, it starts the skip purchase
    /// instead. The time scale is reset to normal before leaving.
    /// </summary>
    void handleSkipLevel() {
        if (gameManager.skipLevelCount > 0) {
            Time.timeScale = 1f;
            gameManager.unlockNextLevel(currentLevelID);
            gameManager.saveSkipLevelCount(-1);
            loadNextLevel();
        } else {
            handleSkipLevelPurchase();
        }

    }

    void handleSkipLevelPurchase() {
        IAPManager.Instance.buySkip10();
    }

    private void ShareCallback(IShareResult result){
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
        }
        else if (!String.IsNullOrEmpty(result.PostId))
        {
        }
        else
        {
        }
    }

    /// <summary>
    /// Each language block is checked independently and can swap the three texts to the secondary
    /// font and change their sizes. For "fr", "pl" and "it" the font stays as it is and only the
    /// size changes.
    /// </summary>
    private void initText() {

        if (gameManager.SETTING_LANGUAGE == "tl") {

            pauseText.font = gameManager.secondaryFont;
            objectivesText.font = gameManager.secondaryFont;
            countdownText.font = gameManager.secondaryFont;
            pauseText.fontSize = 8;

        }

        if (gameManager.SETTING_LANGUAGE == "sp" || gameManager.SETTING_LANGUAGE == "de") {

            pauseText.font = gameManager.secondaryFont;
            objectivesText.font = gameManager.secondaryFont;
            countdownText.font = gameManager.secondaryFont;
            objectivesText.fontSize = 5;

        }

        if (gameManager.SETTING_LANGUAGE == "tr") {

            pauseText.font = gameManager.secondaryFont;
            objectivesText.font = gameManager.secondaryFont;
            countdownText.font = gameManager.secondaryFont;
            pauseText.fontSize = 8;
            
        }

        if (gameManager.SETTING_LANGUAGE == "ru") {

            pauseText.font = gameManager.secondaryFont;
            objectivesText.font = gameManager.secondaryFont;
            countdownText.font = gameManager.secondaryFont;
            objectivesText.fontSize = 4;
            pauseText.fontSize = 6;

        }

        if (gameManager.SETTING_LANGUAGE == "po") {

            objectivesText.fontSize = 5;
            pauseText.font = gameManager.secondaryFont;
            objectivesText.font = gameManager.secondaryFont;
            countdownText.font = gameManager.secondaryFont;

        }

        if (gameManager.SETTING_LANGUAGE == "fr")
            objectivesText.fontSize = 5;

        if (gameManager.SETTING_LANGUAGE == "pl" || gameManager.SETTING_LANGUAGE == "it")
            pauseText.fontSize = 9;

    }

    private void setNightModeIfNeeded() {

        Material nightMaterial = Resources.Load("materials/nightMaterial") as Material;

        parallaxBackground.setNightMode(nightMaterial);

    }

    /// <summary>
    /// Places an object horizontally against a screen edge. For example, with screenHalfWidth 5,
    /// bounds extents.x 1, both directions 1 and offset -0.3, x = 5 - 1 - 0.3 = 3.7. With both
    /// directions -1 and offset 0.3, x = -5 + 1 + 0.3 = -3.7, mirrored at the left side.
    /// </summary>
    private void adjustToScreenWidth(GameObject o, Bounds b, int boundsDirectionX, int cameraDirectionX, float alignOffsetX) {
        Vector3 p = o.transform.position;
        p.x = (gameManager.screenHalfWidth * cameraDirectionX) - b.extents.x * boundsDirectionX + alignOffsetX;
        o.transform.position = p;
    }

    /// <summary>
    /// Each controller wraps its scene object and calls back into this scene; handleInput later
    /// finds them by the names of the touched objects.
    /// </summary>
    private void createControllers() {

        digitalController = new DigitalController(padBase, padStick, this);
        leftRightController = new LeftRightController(leftRightContainer, leftButton, rightButton, this);
        upDownController = new UpDownController(upDownContainer, upButton, downButton, this);
        switchController = new SwitchController(switchButton, this);
        catchController = new CatchController(this, catchSpriteRenderer);
        destroyController = new DestroyController(destroyButton, this);
        helpController = new HelpController(helpButton, this);
        pauseController = new PauseController(pauseButton, this);
        menuController = new MenuController(menuWindow, guiLayer, this);

        // With custom controllers enabled, each control takes a saved position and scale from
        // GameManager. Otherwise each is pushed to the right or left screen edge, and the offsets
        // 0.2, 1.1, 2.0 and 2.9 line up the pause, help, switch and destroy buttons side by side.
        if (gameManager.SETTINGS_CUTOM_CONTROLLERS) {
            adjustControllerPosAndScale(padBase, gameManager.digitalControllerData);
            adjustControllerPosAndScale(leftRightContainer, gameManager.leftRightData);
            adjustControllerPosAndScale(upDownContainer, gameManager.upDownData);
            adjustControllerPosAndScale(catchButton, gameManager.catchButtonData);
            adjustControllerPosAndScale(pauseButton, gameManager.pauseButtonData);
            adjustControllerPosAndScale(helpButton, gameManager.helpButtonData);
            adjustControllerPosAndScale(switchButton, gameManager.switchButtonData);
            adjustControllerPosAndScale(destroyButton, gameManager.deleteButtonData);
        }
        else {
            adjustToScreenWidth(padBase, padBase.GetComponent<Collider2D>().bounds, 1, 1, -0.3f);
            adjustToScreenWidth(leftRightContainer, leftRightContainer.GetComponent<Collider2D>().bounds, -1, -1, 0.3f);
            adjustToScreenWidth(upDownContainer, upDownContainer.GetComponent<Collider2D>().bounds, -1, -1, 0.3f);
            adjustToScreenWidth(catchButton, catchButton.GetComponent<Collider2D>().bounds, 1, 1, -0.3f);
            adjustToScreenWidth(pauseButton, pauseButton.GetComponent<SpriteRenderer>().bounds, -1, -1, 0.2f);
            adjustToScreenWidth(helpButton, helpButton.GetComponent<SpriteRenderer>().bounds, -1, -1, 1.1f);
            adjustToScreenWidth(switchButton, switchButton.GetComponent<SpriteRenderer>().bounds, -1, -1, 2.0f);
            adjustToScreenWidth(destroyButton, destroyButton.GetComponent<SpriteRenderer>().bounds, -1, -1, 2.9f);
        }
    }

    private void createReferencesManager() {
        GameReferencesManager.getInstance.setGameScene(this);
    }

    private void createObjectivesManager() {
        objectivesManager = new ObjectivesManager(this, objectivesWindow, targetSensor, targetPointer, progressClock);
    }

    /// <summary>
    /// Handles multitouch: each touch is turned into a world point and hit-tested. Touch-down binds
    /// a controller to the finger id, drag and hold feed that controller the finger's position, and
    /// lift releases it, so several controls can be held by different fingers at once.
    /// </summary>
    private void handleInput() {

        if (Input.touchCount > 0) {

            for (int i = 0; i < Input.touchCount; i++) {

                Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                Vector2 touchPos = new Vector2(wp.x, wp.y);

                // A raycast with zero direction finds the collider lying under the touch point
                // itself.
                RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero);
                Touch input = Input.GetTouch(i);

                if (input.phase == TouchPhase.Began) {

                    if ((hit.transform != null) && (Physics2D.Raycast(hit.transform.position, hit.transform.forward))) {

                         // Matching is done on the GameObject name, so renaming a button or
                         // control in the scene, or leaving the "(Clone)" suffix on an
                         // instantiated one, stops it from responding.
                         switch (hit.transform.gameObject.name) {

                            case "switchButton": switchController.onGetMouseButtonDown(); switchController.setFingerID(input.fingerId);break;
                            case "catchButton":catchController.onGetMouseButtonDown(); catchController.setFingerID(input.fingerId);break;
                            // Help and pause use continue instead of break, so this touch skips
                            // the objectives-window handling below and the release and drag checks
                            // for the rest of this frame.
                            case "helpButton": helpController.onGetMouseButtonDown(); helpController.setFingerID(input.fingerId); continue;
                            case "pauseButton": pauseController.onGetMouseButtonDown(); pauseController.setFingerID(input.fingerId);continue;
                            case "destroyButton": destroyController.onGetMouseButtonDown(); destroyController.setFingerID(input.fingerId);break;
                            case "padbase":  digitalController.onGetMouseButtonDown(); digitalController.setFingerID(input.fingerId); break;
                            case "leftRightController":leftRightController.onGetMouseButtonDown(); leftRightController.setFingerID(input.fingerId); break;
                            case "upDownController":upDownController.onGetMouseButtonDown(); upDownController.setFingerID(input.fingerId);break;
                            case "back": handleBackButton(); break;
                            case "restart": restartLevel(); break;
                            case "exit": handleExitButton();break;
                            case "tip": tipWindow.handleShow();break;
                            case "tipClose": tipWindow.close();break;
                            case "share": shareFacebook(); break;
                            case "skip": handleSkipLevel();break;

                        }

                    }

                    // Any touch-down while the level is not paused also goes to the objectives
                    // window, even if it hit a control.
                    if (!levelPaused )
                        objectivesWindow.handleOnSceneTouch();

                }

                // Finger id -1 marks a free controller. Only the first controller found holding
                // this finger is released, in the order of this chain.
                if (input.phase == TouchPhase.Ended || input.phase == TouchPhase.Canceled) {

                    if (switchController.getFingerID() == input.fingerId) {
                        switchController.setFingerID(-1);
                        switchController.onGetMouseButtonUp();
                    } else if (destroyController.getFingerID() == input.fingerId) {
                        destroyController.setFingerID(-1);
                        destroyController.onGetMouseButtonUp();
                    } else if (helpController.getFingerID() == input.fingerId) {
                        helpController.setFingerID(-1);
                        helpController.onGetMouseButtonUp();
                    } else if (pauseController.getFingerID() == input.fingerId) {
                        pauseController.setFingerID(-1);
                        pauseController.onGetMouseButtonUp();
                    } else if (catchController.getFingerID() == input.fingerId) {
                        catchController.setFingerID(-1);
                        catchController.onGetMouseButtonUp();
                    } else if (digitalController.getFingerID() == input.fingerId) {
                        digitalController.setFingerID(-1);
                        digitalController.onGetMouseButtonUp();
                    } else if (leftRightController.getFingerID() == input.fingerId) {
                        leftRightController.setFingerID(-1);
                        leftRightController.onGetMouseButtonUp();
                    } else if (upDownController.getFingerID() == input.fingerId) {
                        upDownController.setFingerID(-1);
                        upDownController.onGetMouseButtonUp();
                    }
                }

                // Only the pad, the left/right, the up/down and the catch controls take the
                // finger's position while it is held; the other buttons act only on press and
                // release.
                if (input.phase == TouchPhase.Moved || input.phase == TouchPhase.Stationary) {

                    if (digitalController.getFingerID() == input.fingerId) {
                        digitalController.onGetMouseButton(touchPos);
                    } else if (leftRightController.getFingerID() == input.fingerId) {
                        leftRightController.onGetMouseButton(touchPos);
                    } else if (upDownController.getFingerID() == input.fingerId) {
                        upDownController.onGetMouseButton(touchPos);
                    } else if (catchController.getFingerID() == input.fingerId) {
                        catchController.onGetMouseButton(touchPos);
                    }
                }
            }
        }
    }

    private void createCamera() {

        smoothCamera2D = new SmoothCamera2D(Camera.main);

    }

    /// <summary>
    /// Surrounds the level with four thin colliders from (-6.4, -3.6) to (boundX, boundY). For
    /// example, with boundX 20 and boundY 5, the bottom and top walls are 26.4 wide centred at x
    /// 6.8, spanning -6.4 to 20. The side walls are 8.6 tall centred at y 0.7, spanning -3.6 to 5.
    /// </summary>
    private void createPhysicalBounds(float boundX, float boundY) {

        GameObject wall1 = new GameObject("wallBottom");
        BoxCollider2D bc1 = wall1.AddComponent<BoxCollider2D>();
        bc1.size = new Vector2(6.4f + boundX, 0.01f);
        wall1.transform.position = new Vector2((-6.4f + boundX) / 2f, -3.6f);

        GameObject wall2 = new GameObject("wallTop");
        BoxCollider2D bc2 = wall2.AddComponent<BoxCollider2D>();
        bc2.size = new Vector2(6.4f + boundX, 0.01f);
        wall2.transform.position = new Vector2((-6.4f + boundX) / 2f, boundY);

        GameObject wall3 = new GameObject("wallLeft");
        BoxCollider2D bc3 = wall3.AddComponent<BoxCollider2D>();
        bc3.size = new Vector2(0.01f, 3.6f + boundY);
        wall3.transform.position = new Vector2(-6.4f, (-3.6f + boundY) / 2f);

        GameObject wall4 = new GameObject("wallRight");
        BoxCollider2D bc4 = wall4.AddComponent<BoxCollider2D>();
        bc4.size = new Vector2(0.01f, 3.6f + boundY);
        wall4.transform.position = new Vector2(boundX, (-3.6f + boundY) / 2f);

    }

    //vehicles
    private void createVehicle(string name, int direction, float x, float y) {

        // Direction 1 loads the prefab with "Right" appended, so "truck" becomes "truckRight"; any
        // other value loads the plain name.
        string path = name;

        if (direction == 1) {
            path += "Right";
        }

        GameObject vehicle = Instantiate(Utils.getPrefabFromResources(path), new Vector3(x, y, 0), Quaternion.identity) as GameObject;
        GameObject mainChild = vehicle.transform.GetChild(0).gameObject;
        // The vehicle component sits on the prefab's first child and is looked up by the type name
        // given in the level file, so that name must match both the prefab and a BaseVehicle
        // subclass.
        BaseVehicle b = mainChild.GetComponent(name) as BaseVehicle;
        b.passGameScene(this);
        b.setDirection(direction);
        b.setVehicleID(vehiclesCount);
        vehicles.Add(b);
        vehiclesCount++;



        VehicleType vehicleType = b.getVehicleType();

        // A roller is registered globally so that a tarmac-rolling objective can find it later;
        // that objective needs the roller's "v" element to come first in the file.
        switch (vehicleType) {

            case VehicleType.ROLLER:
                    GameReferencesManager.getInstance.setRoller(b as Roller);
                    break;

        }
    }

    //objects
    private void createObject(XmlNode value) {

        // Attributes are read by position, not by name: 0 is the prefab name, 1 and 2 are x and y,
        // and 3 is the maximum health for "oil" and "car1" only.
        string name = getString(value, 0);

        GameObject o = Instantiate(Utils.getPrefabFromResources("objects", name), new Vector3(getFloat(value, 1), getFloat(value, 2), 0), Quaternion.identity) as GameObject;
        BaseObject b = o.GetComponent<BaseObject>();
        objects.Add(b);

        if (name.Equals("oil") || name.Equals("car1")) {
            o.GetComponent<DamageableObject>().setMaxHealth(getInt(value, 3));
        }

    }

    /// <summary>
    /// Like createObject, but it also attaches a BasePositionedObject whose destination comes from
    /// attributes 3 and 4 and registers it with the objectives manager; for "oil" and "car1" the
    /// health moves to attribute 5.
    /// </summary>
    private void createPositionedObject(XmlNode value) {

        string name = getString(value, 0);

        GameObject o = Instantiate(Utils.getPrefabFromResources("objects", name), new Vector3(getFloat(value, 1), getFloat(value, 2), 0), Quaternion.identity) as GameObject;
        BaseObject b = o.GetComponent<BaseObject>();

        b.gameObject.AddComponent<BasePositionedObject>();
        BasePositionedObject c = b.gameObject.GetComponent<BasePositionedObject>();
        b.setPositionedObjectRef(c);

        c.setDestination(getFloat(value, 3), getFloat(value, 4));
        objects.Add(b);
        // Registered here, during loading, so the objectives manager already knows this target
        // when start runs after loadLevel.
        objectivesManager.addPositionedObject(c);

        if (name.Equals("oil") || name.Equals("car1")) {
            o.GetComponent<DamageableObject>().setMaxHealth(getInt(value, 5));
        }


    }

    //decor
    private void createDecor(string name, float x, float y) {

        // Decor is instantiated but not tracked in any list, so objectives cannot reference it.
        Instantiate(Utils.getPrefabFromResources("decor", name), new Vector3(x, y, 0), Quaternion.identity);

    }

    /// <summary>
    /// Each brick's position in bricks is the index a destroy-brick objective uses.
    /// </summary>
    private void createBrick(float x, float y) {

        GameObject o = Instantiate(Utils.getPrefabFromResources("objects","brick"), new Vector3(x,y,0),Quaternion.identity) as GameObject;
        Brick b = o.GetComponent<Brick>();
        bricks.Add(b);
    }

    private void createTarmac(float x, float y) {

        GameObject o = Instantiate(Utils.getPrefabFromResources("objects", "tarmac"), new Vector3(x, y, 0), Quaternion.identity) as GameObject;
        TarmacRock b = o.GetComponent<TarmacRock>();
        tarmac.Add(b);
    }

    //trailers
    private void createTrailer(string name, int direction, float x, float y) {

        // Follows the same rule as vehicles: direction 1 appends "Right" to the prefab path.
        string path = name;

        if (direction == 1) {
            path += "Right";
        }

        GameObject trailer = Instantiate(Utils.getPrefabFromResources(path), new Vector3(x, y, 0), Quaternion.identity) as GameObject;
        this.trailer = trailer.GetComponent<BaseTrailer>();
    }

    //objectives
    private void createObjective(XmlNode value) {

        // Attribute 0 selects the objective type, from 0 to 9; an unknown number adds nothing.
        // Vehicle indices refer to creation order and must already exist when the element is
        // parsed.
        switch (getInt(value,0)) {

            case 0:  objectivesManager.registerObjective(new ObjectiveConnectTrailer(objectivesManager,vehicles[getInt(value, 1)],trailer));break;
            case 1:  createDestroyBrickObjective(value); break;
            case 2:  objectivesManager.registerObjective(new ObjectiveDriveVehicle(objectivesManager,vehicles[getInt(value, 1)],getFloat(value,2), getFloat(value, 3)));break;
            case 3:  createLoadOnVehicleObjective(value);break;
            case 4:  createPlaceObjectObjective(value);break;
            // Needs a "cement" misc element earlier in the file, since cementSensor is only set
            // there; this objective then replaces the sensor's max Y with its own attribute 2.
            case 5:  cementSensor.setMaxY(getFloat(value,2));objectivesManager.registerObjective(new ObjectivePourCement(objectivesManager, vehicles[getInt(value, 1)], cementSensor));break;
            case 6:  createTarmacRollingObjective(value);break;
            case 7:  createExtinguishFireObjective(value); break;
            case 8:  createEmptyBinsObjective(value);break;
            case 9:  createFillTheHoleObjective(value); break;

        }
    }

    private void createFillTheHoleObjective(XmlNode value) {

        // Uses the sensor from an earlier "hole" misc element.
        ObjectiveFillTheHole objective = new ObjectiveFillTheHole(objectivesManager,holeFillSensor);

        // Attribute 1 is a semicolon-separated list of indices into objects, for example "0;2;3"
        // adds objects[0], objects[2] and objects[3]. Any index that does not yet exist, or text
        // that is not a number, throws while the level loads.
        string[] temp = getString(value, 1).Split(';');

        foreach (string s in temp) {
            objective.addObject(objects[int.Parse(s)]);
        }

        objectivesManager.registerObjective(objective);

    }

    private void createEmptyBinsObjective(XmlNode value) {

        ObjectiveEmptyBins objective = new ObjectiveEmptyBins(objectivesManager);

        string[] temp = getString(value, 1).Split(';');

        foreach (string s in temp) {
            // The referenced objects must be Bin instances, since the cast yields null for
            // anything else.
            objective.addBin(objects[int.Parse(s)] as Bin);
        }

        objectivesManager.registerObjective(objective);

    }

    private void createExtinguishFireObjective(XmlNode value) {

        ObjectiveExtinguishFires objective = new ObjectiveExtinguishFires(objectivesManager);

        string[] temp = getString(value, 1).Split(';');

        foreach (string s in temp) {
            // Indices refer to fires in the order their "fire" misc elements were created.
            objective.addFire(fires[int.Parse(s)]);
        }

        objectivesManager.registerObjective(objective);

    }

    private void createDestroyBrickObjective(XmlNode value) {

        ObjectiveDestroyBrick objective = new ObjectiveDestroyBrick(objectivesManager);

        string[] temp = getString(value, 1).Split(';');

        foreach (string s in temp) {
            objective.addObject(bricks[int.Parse(s)]);
        }

        objectivesManager.registerObjective(objective);

    }

    /// <summary>
    /// Attribute 1 chooses the vehicle to load onto, and attribute 2 holds the semicolon-separated
    /// object indices.
    /// </summary>
    private void createLoadOnVehicleObjective(XmlNode value) {

        ObjectiveLoadOnVehicle objective = new ObjectiveLoadOnVehicle(objectivesManager,vehicles[getInt(value,1)]);

        string[] temp = getString(value, 2).Split(';');

        foreach (string s in temp) {
            objective.addObject(objects[int.Parse(s)]);
        }

        objectivesManager.registerObjective(objective);
    }

    private void createPlaceObjectObjective(XmlNode value) {

        ObjectivePlaceObject objective = new ObjectivePlaceObject(objectivesManager);

        string[] temp = getString(value, 1).Split(';');

        foreach (string s in temp) {
            objective.addObject(objects[int.Parse(s)]);
        }

        objectivesManager.registerObjective(objective);
    }

    private void createTarmacRollingObjective(XmlNode value) {

        // Takes whichever roller createVehicle registered most recently.
        ObjectiveTarmacRolling objective = new ObjectiveTarmacRolling(objectivesManager, GameReferencesManager.getInstance.getRoller());

        string[] temp = getString(value, 1).Split(';');

        foreach (string s in temp) {
            objective.addObject(tarmac[int.Parse(s)]);
        }

        objectivesManager.registerObjective(objective);
    }

    /// <summary>
    /// Always returns control to the vehicle at index 0. With a single vehicle there is nothing to
    /// switch to or delete, so both buttons are hidden.
    /// </summary>
    private void setFirstVehicle(bool directCameraCenter) {

        setCurrentVehicle(0);
        currentVehicleID = 0;

        if (directCameraCenter) {
            smoothCamera2D.setDirectPosition(currentVehicle.getChaseTarget().transform.position);
        }

        if (vehiclesCount == 1) {
            destroyButton.SetActive(false);
            switchButton.SetActive(false);
        }
    }

    /// <summary>
    /// The previous vehicle is deactivated before the new one takes over the camera, the objectives
    /// and input. The destroy button is then rechecked, because it depends on the new vehicle's
    /// active objectives.
    /// </summary>
    private void setCurrentVehicle(int id) {

        if (currentVehicle != null) {
            currentVehicle.onDeactivateVehicle();
            currentVehicle.setActive(false);
        }

        currentVehicle = vehicles[id];
        smoothCamera2D.setChaseTarget(vehicles[id].getChaseTarget());

        objectivesManager.onActiveVehicleChanged(currentVehicle);
        currentVehicle.onVehicleActivated();
        currentVehicle.setActive(true);

        deactivateDestroyButtonIfNeeded();

    }

    /// <summary>
    /// Cycles through the vehicles in list order, wrapping to the first. With 3 vehicles, ID 2 goes
    /// to 0 and ID 0 goes to 1. The outgoing vehicle is stopped first so it does not keep moving
    /// without input.
    /// </summary>
    public void handleSwitchVehicle() {

        int vehiclesCount = vehicles.Count;

        if (vehiclesCount > 1) {

            currentVehicle.stop();
            currentVehicle.stopLine();

            if (currentVehicleID == (vehiclesCount - 1)) {
                currentVehicleID = 0;
                setCurrentVehicle(0);
            } else{
                currentVehicleID++;
                setCurrentVehicle(currentVehicleID);
            }

            globalGameAudioManager.playWooshSound();
        }
    }

    public void deactivateDestroyButtonIfNeeded() {
        // The destroy button shows only when the current vehicle has no active objectives and at
        // least one other vehicle would remain.
        destroyButton.SetActive(currentVehicle.getActiveObjectivesCount() == 0 && vehiclesCount > 1);
    }

    /// <summary>
    /// Removes the current vehicle from the list, so later vehicles shift down one index, and then
    /// hands control to the vehicle now at index 0.
    /// </summary>
    public void handleDeleteVehicle() {
        
        if (vehiclesCount > 1) {

            BaseVehicle selectedVehicle = currentVehicle;
            vehicles.RemoveAt(currentVehicleID);

            selectedVehicle.deleteSelf();
            vehiclesCount--;

            if (!levelFinished) {
                setFirstVehicle(false);
            }
        }
    }

    public void handleCatchButton() {
        currentVehicle.onCatchButtonPressed();
    }

    public void handleCatchButtonUp() {
        currentVehicle.onCatchButtonUp();
    }

    /// <summary>
    /// Moves the camera to the menu window and shows one of three screens. Only a normal level
    /// unlocks the next one here.
    /// </summary>
    public void handleLevelComplete() {

        levelFinished = true;
        gameState = GameState.LEVEL_COMPLETE;
        smoothCamera2D.setChaseTarget(menuWindow.transform);
        globalGameAudioManager.playLevelCompleteSound();

        // For example, with worldID 2 the world-complete screen shows when currentLevelID is 48.
        if (currentLevelID == gameManager.worldID*24) {
            menuController.displayWorldCompleted();
        } else if (bonusLevel) {
            menuController.displayBonusComplete();
        } else {
            menuController.displayLevelComplete();
            gameManager.unlockNextLevel(currentLevelID);
        }

    }

    /// <summary>
    /// Guarded by levelFinished, so only the first failure counts and a failure after completion is
    /// ignored.
    /// </summary>
    public void handleLevelFailed() {

        if (!levelFinished) {
            levelFinished = true;
            gameState = GameState.LEVEL_FAILED;
            smoothCamera2D.setChaseTarget(menuWindow.transform);
            menuController.displayLevelFailed();
            globalGameAudioManager.playLevelFailedSound();
        }
    }

    public void setCatchControllerTexturePressed(bool pressed) {
        if (pressed) {
            catchController.setSprite(catchPressed);
        }
        else {
            catchController.setSprite(catchNotPressed);
        }
    }

	public void handleDigitalController(float dirX, float dirY) {
		currentVehicle.onDigitalControllerChanged(dirX, dirY);
	}

    public void handleLeftRightController(float direction) {
        // The direction is negated before it reaches the vehicle, so +1 from the controller
        // accelerates by -1.
        currentVehicle.accelerate(-direction);
    }

    public void handleUpDownController(float direction) {
        currentVehicle.onUpDownControllerChanged(direction);
    }

    public void stopCurrentVehicle() {
        currentVehicle.stop();
    }

    public void stopCurrentVehicleLine() {
        currentVehicle.stopLine();
    }

    /// <summary>
    /// Each level's needs decide which of the four movement and catch controls are visible.
    /// </summary>
    public void displayController(bool needDigitalController,bool needUpDownController,bool needLeftRightController,bool needCatchController) {

        padBase.SetActive(needDigitalController);
        upDownContainer.SetActive(needUpDownController);
        leftRightContainer.SetActive(needLeftRightController);
        catchButton.SetActive(needCatchController);

    }

	/// <summary>
	/// Time is reset to normal speed before the scene reload starts.
	/// </summary>
	private void restartLevel() {

        Time.timeScale = 1f;
        SceneAnimator.loadLevel(2, 0.5f, 0.5f, Color.black);
	}

    /// <summary>
    /// levelToLoad must hold a number; "12" becomes "13". The edit-mode value "temp" would make
    /// int.Parse throw.
    /// </summary>
    private void loadNextLevel() {

        int currentLevel = int.Parse(gameManager.levelToLoad);
        gameManager.levelToLoad = (currentLevel + 1).ToString();
        SceneAnimator.loadLevel(2, 0.5f, 0.5f, Color.black);

    }

    /// <summary>
    /// After a win the back button plays a video through pokazReklameVideo and moves to the next
    /// level; in any other state it only closes the menu.
    /// </summary>
    private void handleBackButton() {

        if (gameState == GameState.LEVEL_COMPLETE) {
            gameManager.pokazReklameVideo();
            loadNextLevel();
        }
        else {
            menuController.hide();
        }
    }

    /// <summary>
    /// Marks the level finished so that objectives and the back button stop reacting while the
    /// scene fades out. It also resets the time scale and restarts the menu music when music is
    /// enabled.
    /// </summary>
    private void handleExitButton() {

        gameManager.schowajBaner();

        levelFinished = true;
        Time.timeScale = 1f;

        if (gameManager.SETTING_MUSIC_ENABLED) {
            gameManager.menuMusic.Play();
        }

        SceneAnimator.loadLevel(1, 0.5f, 0.5f, Color.black);

        gameManager.gameMode = false;
        gameManager.pokazReklameVideoPoWyjsciu();

    }

    /// <summary>
    /// Every remaining vehicle is told the ID of the exploded object so that it can react.
    /// </summary>
    public void checkVehiclesAfterExplosive(int explodedObjectID) {

        for (int i = 0; i < vehiclesCount; i++) {

            vehicles[i].onObjectExploded(explodedObjectID);

        }

    }

    public bool objectsAreNotHooked(List<IGameObject> listOfObjects,int objectsCount) {

        return true;
    }

    public BaseTrailer getTrailer() {
        return trailer;
    }

    public SmoothCamera2D getSmoothCamera2D() {
        return smoothCamera2D;
    }

    public MenuController getMenuController() {
        return menuController;
    }

    public void catchControllerSetPressingMode(bool pressingMode) {
        catchController.setPressingMode(pressingMode);
    }

    public GlobalGameAudioManager getGlobalGameAudioManager() {
        return globalGameAudioManager;
    }

    public void setGameState(GameState gameState) {
        this.gameState = gameState;
    }

    /// <summary>
    /// The tip window is toggled only when this level has a tip; the objectives window is always
    /// hidden while paused and shown again on resume.
    /// </summary>
    public void setLevelPaused(bool levelPaused) {

        if (tipWindowNeeded) {
            tipWindow.setActive(!levelPaused);
        }

        objectivesWindow.setActive(!levelPaused);
        this.levelPaused = levelPaused;
    }

    /// <summary>
    /// Reads the level named by levelToLoad, either the "temp" file in persistent storage or a
    /// numbered resource, and processes its child elements in document order. That order matters,
    /// because objectives refer to objects by their creation index.
    /// </summary>
    public void loadLevel() {

        var doc = new XmlDocument();
        // Without a resolver the parser does not fetch any external resources that the XML refers
        // to.
        doc.XmlResolver = null;

        string fileName = gameManager.levelToLoad;

        string fileContents = string.Empty;
        // The "temp" level gets ID 0, so it never counts as a bonus level and unlocks nothing.
        if (fileName == "temp") {
            fileContents = File.ReadAllText(Application.persistentDataPath + "/temp.xml");
            currentLevelID = 0;
        }
        else {

            TextAsset textFile = Resources.Load("levels/" + gameManager.levelToLoad) as TextAsset;
            fileContents = textFile.text;
            currentLevelID = int.Parse(gameManager.levelToLoad);

            if (currentLevelID > 1000) {
                bonusLevel = true;
            }

        }

        doc.LoadXml(fileContents);

        var xnList = doc.GetElementsByTagName("level");

        foreach (XmlNode level in xnList) {

            var xnl = level.ChildNodes;
            foreach (XmlNode value in xnl) {

                switch (value.Name){
                    

                // Attributes 0 and 1 give the level's right and top limits, used both for the
                // camera and for the boundary walls.
                case "info":

                        float boundX = getFloat(value, 0);
                        float boundY = getFloat(value, 1);

                        smoothCamera2D.setBoundX(boundX, boundY);
                        createPhysicalBounds(boundX, boundY);

                        break;

                    case "terr": createTerrain(value); break;
                    case "v": createVehicle(getString(value, 0), getInt(value, 1), getFloat(value, 2), getFloat(value, 3)); break;
                    case "t": createTrailer(getString(value, 0), getInt(value, 1), getFloat(value, 2), getFloat(value, 3)); break;
                    case "obj": createObject(value); break;
                    case "pobj": createPositionedObject(value); break;
                    case "o": createObjective(value); break;
                    case "b": createBrick(getFloat(value, 0), getFloat(value, 1)); break;
                    case "d": createDecor(getString(value, 0), getFloat(value, 1), getFloat(value, 2)); break;
                    case "tar": createTarmac(getFloat(value, 0), getFloat(value, 1)); break;
                    case "m": createMisc(value); break;

                }
            }
        }

        // Hides the tip window unless a "tip" misc element was found while loading.
        if (!tipWindowNeeded)
            tipWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Attribute 0 names a prefab in the "features" folder and attributes 1 and 2 give its
    /// position. The meaning of the remaining attributes depends on the name.
    /// </summary>
    private void createMisc(XmlNode value) {

        string name = getString(value, 0);

        GameObject misc = Instantiate(Utils.getPrefabFromResources("features",getString(value,0)), new Vector3(getFloat(value,1),getFloat(value,2),0), Quaternion.identity) as GameObject;

        switch (name) {

            case "tip":

                    // The clone is renamed to "tip" so that the "tip" case in handleInput matches
                    // it; otherwise Unity's "(Clone)" suffix would prevent the match.
                    misc.name = "tip";
                    tipWindow.setTip(getInt(value,3));
                    tipWindowNeeded = true;
                    break;

            case "cement":

                    // The sensor lives on the prefab's first child; a later cement objective reads
                    // this field.
                    cementSensor = misc.transform.GetChild(0).GetComponent<CementSensor>();
                    cementSensor.setMaxY(getFloat(value,3));
                    break;

            case "hole":

                    holeFillSensor = misc.GetComponent<HoleFillSensor>();
                    // The hole's size comes from attributes 3 and 4 as a local scale.
                    holeFillSensor.transform.localScale = new Vector2(getFloat(value,3),getFloat(value,4));
                    break;

            case "platformHorizontal":

                    PlatformHorizontal horizontalPlatform = misc.GetComponent<PlatformHorizontal>();
                    // Attributes 3, 4 and 5 set the destination, delay and speed; the vertical
                    // platform below reads the same attributes.
                    horizontalPlatform.destination = getFloat(value, 3);
                    horizontalPlatform.delay = getFloat(value, 4);
                    horizontalPlatform.speed = getFloat(value, 5);
                    break;

            case "platformVertical":
                    PlatformVertical verticalPlatform = misc.GetComponent<PlatformVertical>();
                    verticalPlatform.destination = getFloat(value, 3);
                verticalPlatform.delay = getFloat(value, 4);
                verticalPlatform.speed = getFloat(value, 5);
                    break;

            case "gate":

                    // The two doors are placed in world space, the first at attributes 1 and 2
                    // (the same point as the gate itself) and the second at attributes 3 and 4.
                    Transform gateDoor1 = misc.transform.GetChild(0);
                    Transform gateDoor2 = misc.transform.GetChild(1);

                    gateDoor1.position = new Vector2(getFloat(value, 1), getFloat(value, 2));
                    gateDoor2.position = new Vector2(getFloat(value, 3), getFloat(value, 4));

                    break;

            case "gate2":

                Transform gate2Door1 = misc.transform.GetChild(0);
                Transform gate2Door2 = misc.transform.GetChild(1);

                    gate2Door1.position = new Vector2(getFloat(value, 1), getFloat(value, 2));
                    gate2Door2.position = new Vector2(getFloat(value, 3), getFloat(value, 4));

                    break;

            case "wall":

                    // Attribute 3 is the wall's z rotation in degrees.
                    Vector3 temp = misc.transform.eulerAngles;
                temp.z = getFloat(value, 3);
                    misc.transform.eulerAngles = temp;

                    break;

            case "bridgePart1":

                    // Each bridge part takes a ghost position from attributes 3 and 4.
                    Bridge bridge = misc.GetComponent<Bridge>();
                    bridge.setGhostPosition(getFloat(value, 3), getFloat(value, 4));
                    break;

            case "bridgePart2":

                    Bridge bridge2 = misc.GetComponent<Bridge>();
                    bridge2.setGhostPosition(getFloat(value, 3), getFloat(value, 4));
                    break;

            case "bridgePart3":

                    Bridge bridge3 = misc.GetComponent<Bridge>();
                    bridge3.setGhostPosition(getFloat(value, 3), getFloat(value, 4));

                    break;

            case "fire":

                    // Each fire is added to fires in file order, which is the index an extinguish
                    // objective uses; attribute 3 is passed to increaseFireEverySeconds as an
                    // integer.
                    FireSensor fire = misc.transform.GetChild(0).gameObject.GetComponent<FireSensor>();
                    fire.increaseFireEverySeconds = getInt(value, 3);
                    fires.Add(fire);
                    break;

            case "rotor1":   createRotor(value, misc, false);break;
            case "rotor2": createRotor(value, misc,true);break;

        }
    }

    /// <summary>
    /// Attribute 3 sets the rotor speed. A button-controlled rotor also places its main hub at
    /// attributes 1 and 2 and its button hub at attributes 4 and 5.
    /// </summary>
    private void createRotor(XmlNode value,GameObject o,bool buttonControlled) {
        o.GetComponent<Rotor>().setRotorSpeed(getFloat(value,3));

        if (buttonControlled) {
            Transform rotorMainHub = o.transform.GetChild(0);
            Transform rotorButtonHub = o.transform.GetChild(1);

            rotorMainHub.position = new Vector2(getFloat(value, 1), getFloat(value, 2));
            rotorButtonHub.position = new Vector2(getFloat(value, 4), getFloat(value, 5));
        }

    }

	// terrain
	private void createTerrain(XmlNode value) {

	   // Attribute 0 names the terrain prefab and attributes 1 and 2 its position; the shape comes
	   // from the element's "p" children.
	   GameObject terrain = Instantiate(Utils.getPrefabFromResources("terrain", getString(value, 0)), new Vector3(getFloat(value, 1), getFloat(value, 2), 0), Quaternion.identity) as GameObject;

	   var terrainPath = terrain.GetComponent<Ferr2D_Path>();
	   var pathTerrain = terrain.GetComponent<Ferr2DT_PathTerrain>();

	   // The prefab's own path and direction overrides are cleared, so that only the points from
	   // the level file shape the terrain.
	   terrainPath.pathVerts.Clear();
	   pathTerrain.directionOverrides.Clear();

	   var edges = value.SelectNodes("p");

	   foreach (XmlNode edge in edges){

	      terrainPath.pathVerts.Add(new Vector2(getFloat(edge, 0),getFloat(edge, 1)));
	      // Each point carries x, y and an integer cast to a terrain direction; the two lists stay
	      // the same length, one entry per point.
	      pathTerrain.directionOverrides.Add((Ferr2DT_TerrainDirection)getInt(edge, 2));

	   }

	   // Called once after all points are added, so that the terrain is rebuilt from the new path.
	   terrainPath.UpdateDependants(true);
	}

    /// <summary>
    /// The saved Vector3 holds the local position in x and y and one uniform scale in z.
    /// </summary>
    private void adjustControllerPosAndScale(GameObject controller,Vector3 data) {

        controller.transform.localPosition = new Vector3(data.x, data.y, 0);
        controller.transform.localScale = new Vector3(data.z, data.z, data.z);

    }

    /// <summary>
    /// Attributes are read by their index, so the order of attributes in the level file must match
    /// what each reader expects.
    /// </summary>
    private string getString(XmlNode value, int pos) {

        return value.Attributes[pos].InnerText;

    }

    private int getInt(XmlNode value, int pos) {

        return int.Parse(value.Attributes[pos].InnerText);
    }

    /// <summary>
    /// The attribute text must parse as a number with a decimal point, whatever the device's
    /// culture; a missing attribute or text that will not parse throws while the level loads.
    /// </summary>
    private float getFloat(XmlNode value, int pos) {

        return float.Parse(value.Attributes[pos].InnerText, CultureInfo.InvariantCulture);
    }
}
