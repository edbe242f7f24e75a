/*
 * Draws a two-point line between the two bodies of a DistanceJoint2D. The constructor adds a
 * LineRenderer to the vehicle and parents an empty connector object to each end at the joint's
 * anchor offset, so the connectors travel with their bodies. updateRope then just copies their
 * world positions into the line and must be called each frame after construction.
 */
using UnityEngine;

public class RopeRenderer {
	private DistanceJoint2D distanceJoint;
	private GameObject vehicle;
	private GameObject armConnector;					//gameobject that are attached to the arms that have anchor point in it as an attributes will act as the end point of the rope
	private GameObject hookConnector;					//gameobject that is attached to the player that have anchor point in it as an attributes will act as the start point of the rope

	private Transform arm;
	private Transform hook;
	float armAnchorX;
	float armAnchorY;
	float hookAnchorX;
	float hookAnchorY;
	LineRenderer lineRenderer;  //unity rendering (gameObject.AddComponent<LineRenderer>();) (Resources.Load("materials/" + ropeColour, typeof(Material)) as Material;)
	float armRotation;
	/// <summary>
	/// Sign that mirrors the anchors' x offsets when the connectors are placed.
	/// </summary>
	int direction;

	/// <summary>
	/// The constructor always replaces this value with the colour it is given.
	/// </summary>
	private string ropeColour = "black";

	public RopeRenderer(DistanceJoint2D distanceJoint, GameObject vehicle, float armRotation, string ropeColour, int direction) {
		this.distanceJoint = distanceJoint;
		this.vehicle = vehicle;
		this.armRotation = armRotation;
        this.ropeColour = ropeColour;
		this.direction = direction;
		createRope ();
	}

    private void createRope() {
		lineRenderer = vehicle.AddComponent<LineRenderer>();
        // Material comes from Resources under materials/ and is named by the colour string, for
        // example materials/black.
        lineRenderer.material = (Material)Resources.Load("materials/" + ropeColour, typeof(Material));
		lineRenderer.SetWidth(.02f,.02f);
		lineRenderer.SetVertexCount(2);
		lineRenderer.useLightProbes = false;
		lineRenderer.receiveShadows = false;
		lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		lineRenderer.sortingLayerName = "bottom";

		//Anchors
		arm = distanceJoint.gameObject.transform;
		// The joint's own object is the arm end and its connected body's object is the hook end.
		hook = distanceJoint.connectedBody.gameObject.transform;
	
		Vector3 anchorVector = new Vector3(distanceJoint.anchor.x, distanceJoint.anchor.y, 0f);
		// Only the arm anchor is rotated by armRotation about z; the hook anchor is used as given.
		anchorVector = Quaternion.Euler (0f,0f, armRotation) * anchorVector; //rotate the shoot item to the arm offset
		armAnchorX = anchorVector.x;
		armAnchorY = anchorVector.y;
	
		hookAnchorX = distanceJoint.connectedAnchor.x;
		hookAnchorY = distanceJoint.connectedAnchor.y;

		//Create armConnector, just for anchor point
		//create connector object for the static anchor points	
		armConnector = new GameObject("armConnector");
        armConnector.transform.parent = arm;
		// Offsets are added in world space with x multiplied by -direction: direction 1 and anchor
		// x 0.3 put the connector 0.3 to the left of the arm.
		armConnector.transform.position = new Vector3 (arm.position.x + armAnchorX * -direction, arm.position.y + armAnchorY, 0);

		//Create hookConnector, just for anchor point
		//create connector object for the moving anchor points
		hookConnector = new GameObject("hookConnector");
		hookConnector.transform.parent = hook;
		hookConnector.transform.position = new Vector3(hook.position.x + hookAnchorX * -direction, hook.position.y + hookAnchorY, 0);
	}

	public void setMaterial(Material material) {
		lineRenderer.material = material;
	}

	//-------------------------------------------------

	public void updateRope() { 
			// Connector positions are read fresh on each call, so the line follows both bodies as
			// they move.
			lineRenderer.SetPosition (0, armConnector.transform.position);
			lineRenderer.SetPosition (1, hookConnector.transform.position);
	}
}
