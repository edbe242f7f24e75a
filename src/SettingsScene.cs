/*
 * Runs a settings screen where the player drags on-screen game controls to new places, resizes the
 * selected one with a horizontal slider, and saves or restores the layout through the GameManager.
 * On Awake it builds one ControllerDataHolder per control plus a Slider, snaps each control
 * against a screen edge, records those spots as defaults, and applies any saved custom layout. It
 * then places the slider bar and refreshes the slider limits each holder had cached. Each frame,
 * touchInput raycasts the touches: a Began touch on a named object either starts a drag through
 * the IDragable interface or fires a button, and later touches go to the held currentController
 * until it clears itself on release.
 */
using UnityEngine;
using TMPro;

public class SettingsScene : BaseScene {

    public TextMeshPro text;

    public GameObject leftRightContainer;
    public GameObject upDownContainer;
    public GameObject padBase;
    public GameObject switchButton;
    public GameObject catchButton;
    public GameObject destroyButton; 
    public GameObject helpButton;
    public GameObject pauseButton;
    /// <summary>
    /// Placed against the right screen edge in adjustControllers before the Slider measures its
    /// limits.
    /// </summary>
    public GameObject sliderBar; 

    /// <summary>
    /// The object that the Slider wrapper drags along x.
    /// </summary>
    public GameObject slider;

    /// <summary>
    /// Destroyed in Awake, so raycasts can no longer hit this collider.
    /// </summary>
    public Collider2D stickCollider;

    public SpriteRenderer leftRenderer;
    public SpriteRenderer rightRenderer;
    public SpriteRenderer upRenderer;
    public SpriteRenderer downRenderer;
    public SpriteRenderer padRenderer;
    public SpriteRenderer stickRenderer;
    public SpriteRenderer switchRenderer;
    public SpriteRenderer catchRenderer;
    public SpriteRenderer destroyRenderer;
    public SpriteRenderer helpRenderer;
    public SpriteRenderer pauseRenderer;

    /// <summary>
    /// Both animators receive the "start" trigger when revert or save is touched.
    /// </summary>
    public Animator defaultButtonAnimator;
    public Animator saveButtonAnimator;

    public Popup popup;

    #region Variables
    private GameManager gameManager;

    #region Controller Holders
    [HideInInspector]
    public IDragable currentController;
    [HideInInspector]
    public ControllerDataHolder controllerToBeModified;

    private ControllerDataHolder helpDataHolder;
    private ControllerDataHolder switchDataHolder;
    private ControllerDataHolder destroyDataHolder;
    private ControllerDataHolder catchDataHolder;
    private ControllerDataHolder updownDataHolder;
    private ControllerDataHolder leftrightDataHolder;
    private ControllerDataHolder digitalDataHolder;
    private ControllerDataHolder pauseDataHolder;

    private Slider sliderHolder;
    #endregion
    #endregion

    #region Callbacks
    /// <summary>
    /// createControllerDataHolders must run before adjustControllers, because adjustControllers
    /// calls into every holder and the slider.
    /// </summary>
    void Awake()
    {
        gameManager = GameManager.getInstance;
        Destroy(stickCollider);
        createControllerDataHolders();
        adjustControllers();
        createText();
    }

    public override void onBackButtonPressed()
    {
        // go back to the main menu scene
        if(!SceneAnimator.isFading)
            SceneAnimator.loadLevel(0, 0.5f, 0.5f, Color.black);
    }

    public override void onUpdate()
    {
        
        touchInput();
    }

    public override void onStart()
    {
        

    }
    #endregion

    #region Methods
    private void createText()
    {
        // These language codes switch the label to the secondary font.
        if (gameManager.SETTING_LANGUAGE == "tl" || gameManager.SETTING_LANGUAGE == "sp" || gameManager.SETTING_LANGUAGE == "de" || gameManager.SETTING_LANGUAGE == "ru" ||  gameManager.SETTING_LANGUAGE == "tr"|| gameManager.SETTING_LANGUAGE == "po")
            text.font = gameManager.secondaryFont;

        string temp = gameManager.getTextLoader().CONTROLLERS_SETTINGS;

        // The placeholders become TextMeshPro rich-text colour tags, so the words save and default
        // show in yellow.
        temp = temp.Replace("$1", "<color=yellow>save</color>");
        temp = temp.Replace("$2", "<color=yellow>default</color>");

        text.text = temp ;
    }

    private void createControllerDataHolders()
    {
        // one time, use only initialize and don't use again
        sliderHolder = new Slider(slider, this);

        // The Slider must already exist here, because each ControllerDataHolder constructor reads
        // its limits through getSlider(). Those limits are provisional until updateBounds runs
        // after the bar is placed.
        pauseDataHolder = new ControllerDataHolder(pauseButton, this, gameManager, pauseRenderer);
        helpDataHolder = new ControllerDataHolder(helpButton, this, gameManager, helpRenderer);
        switchDataHolder = new ControllerDataHolder(switchButton, this, gameManager, switchRenderer);
        destroyDataHolder = new ControllerDataHolder(destroyButton, this, gameManager, destroyRenderer);
        catchDataHolder = new ControllerDataHolder(catchButton, this, gameManager, catchRenderer);
        // Paired controls pass two renderers so both halves are dimmed and highlighted together.
        updownDataHolder = new ControllerDataHolder(upDownContainer, this, gameManager, upRenderer, downRenderer);
        leftrightDataHolder = new ControllerDataHolder(leftRightContainer, this, gameManager, leftRenderer, rightRenderer);
        digitalDataHolder = new ControllerDataHolder(padBase, this, gameManager, padRenderer, stickRenderer);

    }

    /// <summary>
    /// Sets only x to the screen half width times cameraDirectionX, minus extents times
    /// boundsDirectionX, plus the offset. With half width 5 and extents 1, (1, 1, -0.3) gives 3.7,
    /// flush inside the right edge, and (-1, -1, 0.3) gives -3.7, inside the left edge.
    /// </summary>
    private void adjustToScreenWidth(GameObject o, Bounds b, int boundsDirectionX, int cameraDirectionX, float alignOffsetX)
    {
        Vector3 position = o.transform.position;
        position.x = gameManager.screenHalfWidth * cameraDirectionX - b.extents.x * boundsDirectionX + alignOffsetX;
        o.transform.position = position;
    }

    private void adjustControllers()
    {

        // helper method to position the controllers accord to the screen size
        adjustToScreenWidth(padBase, padBase.GetComponent<Collider2D>().bounds, 1, 1, -0.3f); // digital pad

        adjustToScreenWidth(leftRightContainer, leftRightContainer.GetComponent<Collider2D>().bounds, -1, -1, 0.3f); // left right crossbase
        adjustToScreenWidth(upDownContainer, upDownContainer.GetComponent<Collider2D>().bounds, -1, -1, 0.3f); // up down crossbase
        adjustToScreenWidth(catchButton, catchButton.GetComponent<Collider2D>().bounds, 1, 1, -0.3f); // catch button

        // These use sprite bounds instead of collider bounds. Offsets rise in steps of 0.9, so the
        // four buttons form a row going right from the left edge.
        adjustToScreenWidth(pauseButton, pauseButton.GetComponent<SpriteRenderer>().bounds, -1, -1, 0.2f); // pause button
        adjustToScreenWidth(helpButton, helpButton.GetComponent<SpriteRenderer>().bounds, -1, -1, 1.1f); // help button
        adjustToScreenWidth(switchButton, switchButton.GetComponent<SpriteRenderer>().bounds, -1, -1, 2f); // switch button
        adjustToScreenWidth(destroyButton, destroyButton.GetComponent<SpriteRenderer>().bounds, -1, -1, 2.9f); // destroy button

        // Defaults are recorded after edge placement and before custom data, so revert returns to
        // this screen-fitted layout rather than to the saved one.
        digitalDataHolder.saveInitialSizeAndScale();
        leftrightDataHolder.saveInitialSizeAndScale();
        updownDataHolder.saveInitialSizeAndScale();
        catchDataHolder.saveInitialSizeAndScale();
        pauseDataHolder.saveInitialSizeAndScale();
        helpDataHolder.saveInitialSizeAndScale();
        switchDataHolder.saveInitialSizeAndScale();
        destroyDataHolder.saveInitialSizeAndScale();
        
        // adjust controllers accord to the player data
        if(gameManager.SETTINGS_CUTOM_CONTROLLERS)
        {
            // Saved data holds x and y in x and y and the uniform scale in z, the same shape
            // getControllerData produces.
            adjustControllerPosAndScale(padBase, gameManager.digitalControllerData);
            adjustControllerPosAndScale(leftRightContainer, gameManager.leftRightData);
            adjustControllerPosAndScale(upDownContainer, gameManager.upDownData);
            adjustControllerPosAndScale(catchButton, gameManager.catchButtonData);
            adjustControllerPosAndScale(pauseButton, gameManager.pauseButtonData);
            adjustControllerPosAndScale(helpButton, gameManager.helpButtonData);
            adjustControllerPosAndScale(switchButton, gameManager.switchButtonData);
            adjustControllerPosAndScale(destroyButton, gameManager.deleteButtonData);
        }

        // The bar is placed last. recalculateBounds then takes the slider's current x as the
        // centre of its ±1.5 range and as its revert position.
        adjustToScreenWidth(sliderBar, sliderBar.GetComponent<SpriteRenderer>().bounds, 1, 1, -0.3f);
        sliderHolder.recalculateBounds();


        // update controller's bounds coordinates
        digitalDataHolder.updateBounds();
        // Holders cached the slider limits in their constructors, before the bar moved. This
        // refresh makes the scale-to-position mapping in updateSlider use the final range.
        leftrightDataHolder.updateBounds();
        updownDataHolder.updateBounds();
        catchDataHolder.updateBounds();
        pauseDataHolder.updateBounds();
        helpDataHolder.updateBounds();
        switchDataHolder.updateBounds();
        destroyDataHolder.updateBounds();
    }

    /// <summary>
    /// Only a Began touch can choose a target, and only while none is held. Any later phase is
    /// forwarded to the held target, which filters by its stored finger id.
    /// </summary>
    private void touchInput()
    {
        if (Input.touchCount > 0)
        {
            Touch[] touches = Input.touches;
            for (int touchId = 0; touchId < touches.Length; ++touchId)
            {
                // Screen pixels become world units; z is dropped when building the 2D point.
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(touchId).position);
                Vector2 mousePos2D = new Vector2(mousePosition.x, mousePosition.y);
                // A zero-direction 2D raycast returns the collider that overlaps the touch point,
                // if any.
                RaycastHit2D hit = Physics2D.Raycast(mousePos2D, Vector2.zero);
                Touch touch = Input.GetTouch(touchId);
                // When something was hit, a second raycast runs from that object's position along
                // its forward axis; otherwise objectHit is the empty hit.
                RaycastHit2D objectHit = hit.transform != null ? Physics2D.Raycast(hit.transform.position, hit.transform.forward) : hit;
                // A held controller keeps receiving touches even when the touch point is over no
                // collider.
                if (objectHit || currentController != null)
                {
                    if(currentController == null)
                    {
                        if (touches[touchId].phase == TouchPhase.Began) // only when no object is being moved when determining what will be moved
                        {
                            // Reaching here with no held controller means objectHit is true, which
                            // only happens when hit.transform was non-null.
                            switch (hit.transform.gameObject.name)
                            {
                                case "pause":
                                    {
                                        currentController = pauseDataHolder;
                                        break;
                                    }
                                case "help":
                                    {
                                        currentController = helpDataHolder;
                                        break;
                                    }
                                case "switch":
                                    {
                                        currentController = switchDataHolder;
                                        break;
                                    }
                                case "destroy":
                                    {
                                        currentController = destroyDataHolder;
                                        break;
                                    }
                                case "catch":
                                    {
                                        currentController = catchDataHolder;
                                        break;
                                    }
                                case "digital":
                                    {
                                        currentController = digitalDataHolder;
                                        break;
                                    }
                                case "leftright":
                                    {
                                        currentController = leftrightDataHolder;
                                        break;
                                    }
                                case "updown":
                                    {
                                        currentController = updownDataHolder;
                                        break;
                                    }
                                case "slider":
                                    {
                                        gameManager.playButtonClickSound();
                                        currentController = sliderHolder;
                                        break;
                                    }
                                case "revert":
                                    {
                                        defaultButtonAnimator.SetTrigger("start");
                                        gameManager.playButtonClickSound();
                                        handleRevertButton();
                                        // Returning leaves touchInput entirely, so the remaining
                                        // touches of this frame are skipped.
                                        return;
                                    }
                                 case "save":
                                    {
                                        saveButtonAnimator.SetTrigger("start");
                                        gameManager.playButtonClickSound();
                                        handleSaveButton();
                                        return;
                                    }
                                case "back":
                                    {
                                        gameManager.playButtonClickSound();
                                        SceneAnimator.loadLevel(0, 0.5f, 0.5f, Color.black); // go back to the main menu scene
                                        return;
                                    }
                                // Objects with any other name start no drag and end this frame's
                                // touch handling.
                                default:
                                    {                            
                                        return;
                                    }
                            }

                            // Runs only for the draggable cases above, since every button case
                            // returns.
                            currentController.onTouchBegan(touch.fingerId, mousePos2D);
                        }
                    }
                    else // logic when a certain object has been clicked, it must be the one that will be moved
                    {
                        // Ending the matching finger clears currentController from inside the
                        // holder.
                        if (touches[touchId].phase == TouchPhase.Ended || touches[touchId].phase == TouchPhase.Canceled)
                        {
                            currentController.onTouchEnd(touch.fingerId);                       
                        }

                        if (touches[touchId].phase == TouchPhase.Moved || touches[touchId].phase == TouchPhase.Stationary)
                        {
                            currentController.onTouchStationary(touch.fingerId, mousePos2D);           
                        }                       
                    }                 
                }
            }
        }
    }

    /// <summary>
    /// Unpacks the saved vector: x and y become the position (z reset to 0 by the Vector2
    /// conversion), and z becomes the scale on all three axes.
    /// </summary>
    private void adjustControllerPosAndScale(GameObject controller, Vector3 data)
    {
        controller.transform.position = new Vector2(data.x, data.y);
        controller.transform.localScale = new Vector3(data.z, data.z, data.z);
    }

    /// <summary>
    /// Restores every control and the slider to the positions recorded in adjustControllers, then
    /// saves, so the default layout is also persisted.
    /// </summary>
    private void handleRevertButton()
    {
        pauseDataHolder.revert();
        helpDataHolder.revert();
        switchDataHolder.revert();
        destroyDataHolder.revert();
        catchDataHolder.revert();
        updownDataHolder.revert();
        leftrightDataHolder.revert();
        digitalDataHolder.revert();
        sliderHolder.revert();

        handleSaveButton();

        popup.displayMessage( gameManager.getTextLoader().CONTROLLERS_DEFAULT);
    }

    /// <summary>
    /// Copies each control's packed position and scale into the GameManager fields, then asks the
    /// GameManager to persist them.
    /// </summary>
    private void handleSaveButton()
    {
        gameManager.pauseButtonData = pauseDataHolder.getControllerData();
        gameManager.helpButtonData = helpDataHolder.getControllerData();
        gameManager.switchButtonData = switchDataHolder.getControllerData();
        gameManager.deleteButtonData = destroyDataHolder.getControllerData();
        gameManager.catchButtonData = catchDataHolder.getControllerData();
        gameManager.leftRightData = leftrightDataHolder.getControllerData();
        gameManager.upDownData = updownDataHolder.getControllerData();
        gameManager.digitalControllerData = digitalDataHolder.getControllerData();

        gameManager.saveControllersData();
        popup.displayMessage(gameManager.getTextLoader().CONTROLLERS_SAVED);
    }

    /// <summary>
    /// Called from ControllerDataHolder.updateSlider to show the selected control's scale on the
    /// slider.
    /// </summary>
    public void setSliderPos(float posX) {
        sliderHolder.setPos(posX);
    }

    public Slider getSlider() { return sliderHolder; }
    #endregion

    #region Controller Holder Interface
    /// <summary>
    /// Touch lifecycle shared by draggable controls and the slider: one began, repeated stationary
    /// or moved updates, then one end, each tagged with a finger id.
    /// </summary>
    public interface IDragable
    {
        void onTouchBegan(int fingerID, Vector2 mousePos2D);
        void onTouchStationary(int fingerID, Vector2 mousePos2D);
        void onTouchEnd(int fingerID);

        void setScale(float scale);
    }
    #endregion

    #region Controller Class
    /// <summary>
    /// Wraps one control: it drags the control with a finger offset, keeps it inside the screen
    /// margins, shows selection through sprite alpha, and reports or restores position and scale.
    /// </summary>
    public class ControllerDataHolder : IDragable
    {
        private GameObject controller;
        private SettingsScene settingsScene;
        private Transform controllerTransform;

        /// <summary>
        /// Control position minus touch point at touch start, so the control keeps its offset from
        /// the finger instead of jumping to it.
        /// </summary>
        private Vector2 onObstacleDownPosition;
        private Vector2 initialPos;
        private Vector3 initialScale;
        /// <summary>
        /// Collider half-size taken once in the constructor; recalculateBounds multiplies it by the
        /// current scale.
        /// </summary>
        private Vector3 extents;

        /// <summary>
        /// Finger that started the drag; -1 until the first touch.
        /// </summary>
        private int fingerID = -1;

        private float screenHalfWidth;
        private float screenHalfHeight;

        /// <summary>
        /// World-unit margin kept between the control and the screen edges.
        /// </summary>
        private float offset = 0.3f;
        /// <summary>
        /// Largest absolute x and y the control's centre may take, symmetric around the origin.
        /// </summary>
        private float boundValueX;
        private float boundValueY;

        private SpriteRenderer renderer1;
        private SpriteRenderer renderer2;

        private float sliderBoundLeft;
        private float sliderBoundRight;

        /// <summary>
        /// Captures the transform and screen half-size, computes the first bounds, and dims the
        /// control to half alpha as unselected.
        /// </summary>
        public ControllerDataHolder(GameObject controller, SettingsScene settingsScene, GameManager gameManager, SpriteRenderer renderer1, SpriteRenderer renderer2 = null)
        {
            this.controller = controller;
            this.settingsScene = settingsScene;
            controllerTransform = controller.transform;

            initialPos = controller.transform.position;
            initialScale = controller.transform.localScale;

            screenHalfWidth = gameManager.screenHalfWidth;
            screenHalfHeight = gameManager.screenHalfHeight;

            this.renderer1 = renderer1;
            this.renderer2 = renderer2;

            sliderBoundLeft = settingsScene.getSlider().getBoundLeft();
            sliderBoundRight = settingsScene.getSlider().getBoundRight();

            extents = controller.GetComponent<Collider2D>().bounds.extents;

            recalculateBounds();
            changeRenderersAlpha(0.5f);
        }

        /// <summary>
        /// Re-reads the slider limits after the slider has been placed.
        /// </summary>
        public void updateBounds() {
            sliderBoundLeft = settingsScene.getSlider().getBoundLeft();
            sliderBoundRight = settingsScene.getSlider().getBoundRight();
        }

        /// <summary>
        /// Overwrites the position and scale read in the constructor, so revert targets the layout
        /// in place at this call.
        /// </summary>
        public void saveInitialSizeAndScale() {
            
            initialPos = controller.transform.position;
            initialScale = controller.transform.localScale;
        }

        /// <summary>
        /// Dims the previously selected control, fully shows this one, and makes it the slider's
        /// target.
        /// </summary>
        private void updateSlider()
        {
            if (settingsScene.controllerToBeModified != null)
                settingsScene.controllerToBeModified.changeRenderersAlpha(0.5f);

            changeRenderersAlpha(1);

            settingsScene.controllerToBeModified = this;

            // Inverse of the slider's scale formula. With limits -1.5 and 1.5 and scale 1.0: (1.0
            // - 0.5) * 3 + (-1.5) = 0, the centre.
            settingsScene.setSliderPos((controllerTransform.localScale.x - 0.5f) * (sliderBoundRight - sliderBoundLeft) + sliderBoundLeft);
        }

        #region Methods
        public void onTouchBegan(int fingerID, Vector2 mousePos2D)
        {
            this.fingerID = fingerID;
            onObstacleDownPosition = new Vector2(controller.transform.position.x - mousePos2D.x, controller.transform.position.y - mousePos2D.y);
            updateSlider();
            // Scale may have changed through the slider since the last touch, so the limits are
            // refreshed before dragging.
            recalculateBounds();

        }

        public void onTouchStationary(int fingerID, Vector2 mousePos2D)
        {
            if (this.fingerID == fingerID)
                moveObject(mousePos2D);
        }

        /// <summary>
        /// Releasing the matching finger lets touchInput pick a new target on the next Began touch.
        /// </summary>
        public void onTouchEnd(int fingerID)
        {
            if (this.fingerID == fingerID)
            {
                this.fingerID = 1;

                settingsScene.currentController = null;

            }

        }

        public void revert()
        {
            controllerTransform.position = initialPos;
            controllerTransform.localScale = initialScale;        
        }

        /// <summary>
        /// With half width 5, extents.x 1, scale 1.2 and margin 0.3, boundValueX = 5 - 1.2 - 0.3 =
        /// 3.5.
        /// </summary>
        private void recalculateBounds()
        {
            boundValueX = screenHalfWidth - extents.x * controllerTransform.localScale.x - offset;
            boundValueY = screenHalfHeight - extents.y * controllerTransform.localScale.y - offset;
        }
        #endregion

        /// <summary>
        /// Lerp covers the fraction deltaTime * 8 of the remaining gap each frame, about 0.13 at 60
        /// fps, so the control eases toward the finger. Vector3.Lerp clamps the fraction at 1.
        /// </summary>
        private void moveObject(Vector2 mousePos2D)
        {
            Vector3 from = controller.transform.position;
            Vector3 to = new Vector3(mousePos2D.x + onObstacleDownPosition.x, mousePos2D.y + onObstacleDownPosition.y, controllerTransform.position.z);

            controller.transform.position = Vector3.Lerp(from, to, Time.deltaTime * 8);
            checkInBounds();
        }

        /// <summary>
        /// Called when the slider is released: the new scale changes the allowed range, so the
        /// control is re-clamped.
        /// </summary>
        public void onScrollbarReleased()
        {
            recalculateBounds();
            checkInBounds();
        }

        /// <summary>
        /// Each axis is clamped on its own; Vector2 assignment resets position z to 0.
        /// </summary>
        private void checkInBounds()
        {
         
            if (controllerTransform.position.x <= -boundValueX)
            {
                controllerTransform.position = new Vector2(-boundValueX, controllerTransform.position.y);
            }
            else if (controllerTransform.position.x >= boundValueX)
            {

                controllerTransform.position = new Vector2(boundValueX, controllerTransform.position.y);
            }

          
            if (controllerTransform.position.y <= -boundValueY)
            {

                controllerTransform.position = new Vector2(controllerTransform.position.x, -boundValueY);
            }
            else if (controllerTransform.position.y >= boundValueY)
            {
                controllerTransform.position = new Vector2(controllerTransform.position.x, boundValueY);
            }
        }
        
        private void setAlpha(SpriteRenderer renderer, float alpha)
        {
            Color temp = renderer.color;
            temp.a = alpha;
            renderer.color = temp;
        }

        /// <summary>
        /// renderer2 is null for single-sprite controls.
        /// </summary>
        private void changeRenderersAlpha(float alpha)
        {
            setAlpha(renderer1, alpha);
            if (renderer2 != null)
                setAlpha(renderer2, alpha);
        }

        /// <summary>
        /// Scales x and y uniformly and fixes z at 1.
        /// </summary>
        public void setScale(float scale)
        {
            controller.transform.localScale = new Vector3(scale, scale, 1);
        }

        /// <summary>
        /// Packs position and scale into one vector: x, y and the x scale in z.
        /// </summary>
        public Vector3 getControllerData()
        {
            return new Vector3(controllerTransform.position.x, controllerTransform.position.y, controllerTransform.localScale.x);
        }
    }
    #endregion

    #region Slider Class
    /// <summary>
    /// Horizontal drag handle whose x, within ±1.5 of its recorded centre, sets the selected
    /// control's scale.
    /// </summary>
    public class Slider : IDragable
    {
        private GameObject slider;
        private Vector2 onObstacleDownPosition;
        private SettingsScene settingScene;

        private Transform sliderTransform;
        private float boundXValue = 1.5f;

        private float initialX;
        private Vector2 initialPos;

        private int fingerID = -1;

        private float boundLeft;
        private float boundRight;

        /// <summary>
        /// Limits are computed from the starting position and computed again once the bar is
        /// placed.
        /// </summary>
        public Slider(GameObject slider, SettingsScene settingScene)
        {
            this.slider = slider;
            this.settingScene = settingScene;
            sliderTransform = slider.transform;
            recalculateBounds();
        }

        /// <summary>
        /// Also records the revert position, so calling it after the bar is placed moves the revert
        /// target too.
        /// </summary>
        public void recalculateBounds() {
            initialPos = sliderTransform.position;
            initialX = sliderTransform.position.x;
            boundLeft = initialX - boundXValue;
            boundRight = initialX + boundXValue;
        }

        public float getBoundLeft() { return boundLeft; }
        public float getBoundRight() { return boundRight; }

        /// <summary>
        /// Moves only x, leaving y and z as they are.
        /// </summary>
        public void setPos(float posX)
        {
            Vector2 temp = sliderTransform.position;
            temp.x = posX;
            sliderTransform.position = temp;
        }

        #region Methods
        public void onTouchBegan(int fingerID, Vector2 mousePos2D)
        {
            this.fingerID = fingerID;
            onObstacleDownPosition = new Vector2(slider.transform.position.x - mousePos2D.x, slider.transform.position.y - mousePos2D.y);
        }

        public void onTouchStationary(int fingerID, Vector2 mousePos2D)
        {
            if (this.fingerID == fingerID)
                moveObject(mousePos2D);
        }

        public void onTouchEnd(int fingerID)
        {
            if (this.fingerID == fingerID)
            {
                this.fingerID = 1;

                // Applies the new scale's limits to the control being resized.
                if (settingScene.controllerToBeModified != null)
                    settingScene.controllerToBeModified.onScrollbarReleased();
         

                settingScene.currentController = null;
            }
        }

        public void revert()
        {
             sliderTransform.position = initialPos;
        }
        #endregion

        /// <summary>
        /// Tracks the finger on x only, eases toward it, clamps to the range, then rescales the
        /// selected control.
        /// </summary>
        private void moveObject(Vector2 mousePos2D)
        {
            Vector3 from = slider.transform.position;
                                                                             // projected onto the x axis
            Vector3 to = new Vector3(mousePos2D.x + onObstacleDownPosition.x, sliderTransform.position.y, slider.transform.position.z);

            slider.transform.position = Vector3.Lerp(from, to, Time.deltaTime * 8);

            if (sliderTransform.position.x <= initialX - boundXValue)
            {
                sliderTransform.position = new Vector2(initialX - boundXValue, sliderTransform.position.y) ;
            }
            else if (sliderTransform.position.x >= initialX + boundXValue)
            {

                sliderTransform.position = new Vector2(initialX + boundXValue, sliderTransform.position.y);
            }

            if (settingScene.controllerToBeModified != null)
            {
                // Maps the range to scale 0.5 to 1.5. With limits -1.5 and 1.5: at x = -1.5 the
                // scale is 0.5, at 0 it is 1.0, and at 1.5 it is 1.5.
                float scale = (sliderTransform.position.x - boundLeft) / (boundRight - boundLeft) + 0.5f;
                settingScene.controllerToBeModified.setScale(scale);
            }
               
        }

        /// <summary>
        /// Empty body: the slider itself is never rescaled.
        /// </summary>
        public void setScale(float scale) {

        }
        #endregion
    }
}
