/*
 * Moves a virtual camera onto the first active marker component T under the given object,
 * including the object itself, copying world position and rotation but not scale. With no marker,
 * the marker access throws.
 */
using Cinemachine;
using UnityEngine;

namespace _scripts._by_scene._store._common._placer;

public abstract class CinemachineVirtualCameraPlacer
{
    public static void Place<T>(MonoBehaviour monoBehaviourThatContainsMarker, CinemachineVirtualCamera cinemachineVirtualCamera)
        where T : MonoBehaviour
    {
        var marker = monoBehaviourThatContainsMarker.GetComponentInChildren<T>();

        var cinemachineVirtualCameraTransform = cinemachineVirtualCamera.transform;
        var markerTransform = marker.transform;

        cinemachineVirtualCameraTransform.position = markerTransform.position;
        cinemachineVirtualCameraTransform.rotation = markerTransform.rotation;
    }
}
