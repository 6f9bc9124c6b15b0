/*
 * Copies the shape of a reference box collider onto a target box collider and then disables the
 * reference, so only the target stays in use. The reference is either the BoxCollider on a marker
 * T under a given object or is passed in directly. A mesh variant copies the transform, mesh and
 * convex flag instead.
 */
using UnityEngine;

namespace _scripts._by_scene._store._common._placer;

public abstract class InteractionColliderPlacer
{
    public static void Place<T>(MonoBehaviour monoBehaviourThatContainsMarker, BoxCollider boxCollider,
        bool deactivateGameObjectInsteadOfComponent = true)
        where T : MonoBehaviour
    {
        var colliderGameObject = monoBehaviourThatContainsMarker.GetComponentInChildren<T>();
        var parentBoxCollider = colliderGameObject.GetComponent<BoxCollider>();

        var parentTransform = colliderGameObject.transform;

        // The reference's local position is added to its center; its rotation and scale are not
        // applied to the center, e.g. position (1,0,0) and center (0,0.5,0) give (1,0.5,0).
        boxCollider.center = parentTransform.localPosition + parentBoxCollider.center;

        var parentSize = parentBoxCollider.size;
        var parentLocalScale = parentTransform.localScale;
        // Scale is folded into the size, e.g. size (1,2,1) with scale (2,1,1) gives (2,2,1).
        boxCollider.size = new Vector3(parentSize.x * parentLocalScale.x, parentSize.y * parentLocalScale.y,
            parentSize.z * parentLocalScale.z);

        if (deactivateGameObjectInsteadOfComponent)
        {
            // Deactivating the GameObject also switches off its other components and children; the
            // other branch disables only the collider.
            parentBoxCollider.gameObject.SetActive(false);
        }
        else
        {
            parentBoxCollider.enabled = false;
        }
    }

    public static void Place(BoxCollider boxColliderReference, BoxCollider boxCollider,
        bool deactivateGameObjectInsteadOfComponent = true)
    {
        // If either collider is missing, nothing changes and the reference stays active.
        if (!boxColliderReference || !boxCollider)
        {
            return;
        }

        var parentTransform = boxColliderReference.transform;

        boxCollider.center = parentTransform.localPosition + boxColliderReference.center;

        var parentSize = boxColliderReference.size;
        var parentLocalScale = parentTransform.localScale;
        boxCollider.size = new Vector3(parentSize.x * parentLocalScale.x, parentSize.y * parentLocalScale.y,
            parentSize.z * parentLocalScale.z);

        if (deactivateGameObjectInsteadOfComponent)
        {
            boxColliderReference.gameObject.SetActive(false);
        }
        else
        {
            boxColliderReference.enabled = false;
        }
    }

    public static void PlaceMeshCollider(MeshCollider colliderReference, MeshCollider collider)
    {
        if (!colliderReference || !collider)
        {
            return;
        }

        collider.transform.localPosition = colliderReference.transform.localPosition;
        collider.transform.localScale = colliderReference.transform.localScale;
        collider.transform.localRotation = colliderReference.transform.localRotation;
        collider.sharedMesh = colliderReference.sharedMesh;
        collider.convex = colliderReference.convex;
        
        // This variant always deactivates the reference object and has no component-only option.
        colliderReference.gameObject.SetActive(false);
    }
}
