/*
 * Builds a layered background for the current world. Awake loads the world's three sprites and
 * camera colour, caches the camera and the static background, and has every ParallaxElement clone
 * its layer beside itself. Each LateUpdate then slides the static background to the camera's x and
 * asks each element to shift its pair of tiles by the camera's motion and by its own speed. An
 * element moves whichever tile has left the view to the far side of its partner, so two copies of
 * one sprite cover the scroll endlessly in either direction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ParallaxBackground : MonoBehaviour {
    [Tooltip ("Game object used for static image in the background")]
	public GameObject parallaxBackground; 							//static gameobject	
	[Tooltip ("The elements in the parallax.")]
	public List<ParallaxElement> parallaxElements;  				//list of parallax elements managed
    /// <summary>
    /// Layer renderers whose sprites, and for worlds 1 and 2 their heights, are replaced in Awake.
    /// </summary>
    public SpriteRenderer bg1, bg2, bg3;

	private Transform cameraTransform;
	private Transform backgroundTransform;
	private Vector3 backgroundPosition;
	/// <summary>
	/// Element count is cached once in Awake, so elements added to the list later are neither set
	/// up nor updated.
	/// </summary>
	private int parallaxElementsCount;
	
    //instatntiate----------------------------
	void Awake() {
        // World sprites and layer positions are set before anything is cached or measured from the
        // scene.
        setBackgroundGfx(GameManager.getInstance.worldID);
		cameraTransform = Camera.main.transform;
		backgroundTransform = parallaxBackground.transform;
		// Only x of this copy is changed later, so the static background keeps the y and z it had
		// at Awake.
		backgroundPosition = parallaxBackground.transform.position;
		parallaxElementsCount = parallaxElements.Count;
		setupElements ();
	}

    //engine callbacks------------------------
    //the order of execution for a frame
    //1.by the time all Update functions are called on all scripts,
    //2.then all LateUpdate functions are called, after which rendering takes place
    //3.this is the Unity default
	void LateUpdate() {
		// Both steps read the camera's current x, after every Update of the frame has run.
		updateStaticElement ();
		updateDynamicElements ();
	}

    //public methods-----------------------------
    public void setNightMode(Material nightMaterial)
    {
        // Only direct children are touched, and each one must carry a SpriteRenderer or the lookup
        // fails.
        foreach (Transform child in this.gameObject.transform)
        {
            child.gameObject.GetComponent<SpriteRenderer>().material = nightMaterial;
        }
    }

    //private methods----------------------------
    private void setBackgroundGfx(int worldID) {
        UnityEngine.Camera.main.backgroundColor = getWorldBackgroundColor(worldID);

        // Sprites load from Resources under a folder named by the world id, so world 2 reads
        // gfx/game/world/2/bg1, bg2 and bg3.
        bg1.sprite = UnityEngine.Resources.Load<Sprite>("gfx/game/world/" + (worldID) + "/bg1");
        bg2.sprite = UnityEngine.Resources.Load<Sprite>("gfx/game/world/" + (worldID) + "/bg2");
        bg3.sprite = UnityEngine.Resources.Load<Sprite>("gfx/game/world/" + (worldID) + "/bg3");
    }

    private Color getWorldBackgroundColor(int worldID)
    {
        // Besides choosing the camera colour, worlds 1 and 2 also move the three layers to fixed
        // heights at z 0. Any other id returns white and leaves the layers where they are.
        switch (worldID)
        {
            case 1:
                bg1.transform.position = new Vector3(bg1.transform.position.x, 1.513f, 0f);
                bg2.transform.position = new Vector3(bg2.transform.position.x, 1.513f, 0f);
                bg3.transform.position = new Vector3(bg3.transform.position.x, -1.1f, 0f);

                return new Color(0f, 0.769f, 0.871f, 0.004f); //39C4DD;
            case 2:
                bg1.transform.position = new Vector3(bg1.transform.position.x, 2.08f, 0f);
                bg2.transform.position = new Vector3(bg2.transform.position.x, 1.33f, 0f);
                bg3.transform.position = new Vector3(bg3.transform.position.x, -1.5f, 0f);

                return new Color(0.102f, 0.141f, 0.38f, 0.004f);//1A2461;
            default:
                return Color.white;
        }
    }

    private void setupElements() {
		//assign each element's component references and mass
		for( int j = 0; j < parallaxElementsCount; j++ ) {
			parallaxElements[j].setup();
		}
	}

	private void updateStaticElement() {
		//day background is not infinite, so do not look this
		backgroundPosition.x = cameraTransform.position.x;
		backgroundTransform.position = backgroundPosition;
	}

	private void updateDynamicElements() {
		for( int j = 0; j < parallaxElementsCount; j++ ) {
			parallaxElements[j].updateSelf();
		}
	}

	//ParallaxElement Class definition
	//define the structure of a Parallax custom type
	[Serializable]
	public class ParallaxElement {
        [Tooltip("The game object used for parallax layer.")]
        public GameObject parallaxObject;

        [Tooltip("The speed at which this object moves in relation to the speed of the parallax.")]
        [Range (-20f, 20f)]
        public float parallaxSpeed;

        [Tooltip("The parallax factor, 0 means normal speed, 1 means no movement, any other idicates slower/faster movement (ie. depth)")]
        public float parallaxFactor;  // -1f, 1f

        private enum MoveDirection { LEFT, RIGHT };
        private GameObject clone;
        private SpriteRenderer parallaxObjectRenderer;
        private Camera mainCamera;
        /// <summary>
        /// Half the sprite's width in world units; twice this is one full tile width.
        /// </summary>
        private float extentsX;
        /// <summary>
        /// 1 means the original object is the next tile to move, -1 means the clone; the two
        /// transform fields below are always set to match this flag.
        /// </summary>
        private int idToBeChanged;
        private Transform transformToBeChanged;
        private Transform oppositeTransform;
        /// <summary>
        /// Camera x seen on the previous update, used to measure how far the camera moved since
        /// then.
        /// </summary>
        private float previousX;
        /// <summary>
        /// orthographicSize is half the view height, so this is half the visible width: size 5 at a
        /// 16:9 screen gives about 8.89.
        /// </summary>
        private float screenWidth;
        private MoveDirection moveDirection;

        public void updateSelf()
        {
            float speedBand = (Time.deltaTime * parallaxSpeed);
            float currentX = mainCamera.transform.position.x;

            // Camera motion scaled by the factor plus a constant drift: the camera moves 0.5 with
            // factor 0.4, speed 2 and a frame of 0.02 s, giving 0.2 + 0.04 = 0.24.
            float x = (currentX - previousX) * parallaxFactor + speedBand;
            int direction = 1;

            // Both tiles move by the same amount, so they stay exactly one tile width apart.
            parallaxObject.transform.Translate(x, 0, 0); //move linearly
            clone.transform.Translate(x, 0, 0); //move linearly

            // A camera moving right sets direction -1, so a moved tile goes to the right of its
            // partner; standing still or moving left counts as left. A change of direction flips
            // which tile moves next, because the trailing tile is now on the other side.
            if (currentX - previousX > 0)
            {
                direction = -1;
                if (moveDirection != MoveDirection.RIGHT)
                {
                    moveDirection = MoveDirection.RIGHT;
                    swapReferences(idToBeChanged);
                }
            }
            else
            {
                direction = 1;
                if (moveDirection == MoveDirection.RIGHT)
                {
                    moveDirection = MoveDirection.LEFT;
                    swapReferences(idToBeChanged);
                }
            }
            previousX = currentX;

            // Once the tile to move is wholly off screen, it jumps one full tile width past its
            // partner: with extentsX 5 and direction -1, a partner at x 3 puts it at 13. The roles
            // then swap so the other tile moves next.
            if (!isVisible(transformToBeChanged.position.x))
            {
                Vector3 pos = transformToBeChanged.position;
                float bounds = (direction * extentsX) * 2;  //container size
                pos.x = oppositeTransform.position.x - bounds;
                transformToBeChanged.position = pos;

                if (idToBeChanged > 0) {
                    transformToBeChanged = clone.transform;
                    oppositeTransform = parallaxObject.transform;
                    idToBeChanged = -1;
                }
                else {
                    transformToBeChanged = parallaxObject.transform;
                    oppositeTransform = clone.transform;
                    idToBeChanged = 1;
                }
            }
        }

        public void setup()
        {
            float aspectRatio = (float)Screen.width / (float)Screen.height;
            float camHeight = Camera.main.orthographicSize;
            // Measured once here; a later screen size change is not picked up.
            screenWidth = camHeight * aspectRatio;

            //setup
            mainCamera = Camera.main;
            previousX = mainCamera.transform.position.x;
            parallaxObjectRenderer = parallaxObject.GetComponent<SpriteRenderer>();
            extentsX = parallaxObjectRenderer.bounds.extents.x;

            //hand of god(infinite bg)
            Vector3 newPos = parallaxObject.transform.position;
            newPos.x += extentsX;
            parallaxObject.transform.position = newPos;

            clone = UnityEngine.Object.Instantiate(parallaxObject);
            newPos.x -= extentsX * 2;
            clone.transform.position = newPos;
            // The clone shares the original's parent, so both tiles move in the same space.
            clone.transform.parent = parallaxObject.transform.parent;

            // Positive speed makes the original, the right tile, the next one to move; zero or
            // negative speed starts with the clone.
            if (parallaxSpeed > 0)
            {
                idToBeChanged = 1;
                transformToBeChanged = parallaxObject.transform;
                oppositeTransform = clone.transform;
                moveDirection = MoveDirection.LEFT;
            }
            else
            {
                idToBeChanged = -1;
                transformToBeChanged = clone.transform;
                oppositeTransform = parallaxObject.transform;
                moveDirection = MoveDirection.RIGHT;
            }
        }

        /// <summary>
        /// Flips the flag relative to the given id and points both transforms to match the new
        /// value.
        /// </summary>
        private void swapReferences(int id)
        {
            if (id == 1)
            {
                idToBeChanged = -1;
                transformToBeChanged = clone.transform;
                oppositeTransform = parallaxObject.transform;
            }
            else
            {
                idToBeChanged = 1;
                transformToBeChanged = parallaxObject.transform;
                oppositeTransform = clone.transform;
            }
        }

        private bool isVisible(float posX)
        {
            // A tile counts as visible unless its left edge lies past the view's right edge, or
            // its right edge lies before the view's left edge.
            if ((mainCamera.transform.position.x + screenWidth < posX - extentsX) ||
                (mainCamera.transform.position.x - screenWidth > posX + extentsX))
            {
                return false;
            }

            return true;
        }
    }
}
