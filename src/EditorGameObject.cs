/*
 * Tracks one placed editor object's ID and category and, when the object is destroyed, asks its
 * manager to remove it from the list for that category. initialize sets the ID and manager; with
 * no manager, destruction removes nothing. A transparent ghost sprite can be added as a child and
 * later removed.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[System.Serializable]
public class EditorGameObject : MonoBehaviour {
    public int ID;
    public EditorObjectsManager objectsManager;
    public enum EditorObjectType { VEHICLE, OBJECT, BRICK, FIRE };
    public EditorObjectType objectType;

    public GameObject ghost;

    /// <summary>
    /// Removal runs only inside the editor; an unset objectType defaults to VEHICLE, the enum's
    /// zero value.
    /// </summary>
    void OnDestroy()
    {
        if (Application.isEditor && objectsManager != null)
        {
            switch (objectType)
            {
                case EditorObjectType.VEHICLE:
                    objectsManager.removeVehicle(this);
                    break;

                case EditorObjectType.OBJECT:
                    objectsManager.removeObject(this);
                    break;

                case EditorObjectType.BRICK:
                    objectsManager.removeBrick(this);
                    break;

                case EditorObjectType.FIRE:
                    objectsManager.removeFire(this);
                    break;
            }
        }
    }

    public void createGhost()
    {
        ghost = new GameObject("ghost");
        // Offsets one unit on x and y; Vector2 drops z, so (3,4,5) becomes (4,5,0).
        ghost.transform.position = new Vector2(gameObject.transform.position.x + 1, gameObject.transform.position.y + 1);
        ghost.transform.localScale = gameObject.transform.localScale;

        SpriteRenderer sr = ghost.AddComponent<SpriteRenderer>();
        sr.sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
        Color c = sr.color;
        c.a = 0.5f;
        sr.color = c;

        // Parenting after positioning keeps the world offset, so the ghost follows this object.
        ghost.transform.parent = gameObject.transform;
    }
    public void destroyGhost()
    {
        // DestroyImmediate is used because deferred Destroy is not allowed in edit mode.
        DestroyImmediate(ghost);
        this.ghost = null;
    }

    public void setType(EditorObjectType objectType)
    {
        this.objectType = objectType;
    }

    public void initialize(int ID, EditorObjectsManager objectsManager)
    {
        this.ID = ID;
        this.objectsManager = objectsManager;
    }

    public void reduceID()
    {
        this.ID--;
    }

    public int getID()
    {
        return ID;
    }
}
