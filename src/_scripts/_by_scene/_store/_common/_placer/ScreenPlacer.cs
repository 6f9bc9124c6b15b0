/*
 * Aligns a canvas to a screen marker that implements IScreen under a given object, copying
 * position, rotation and the marker's scale. If no marker is found, it logs a warning and
 * deactivates the canvas instead.
 */
using Produktivkeller.SimpleLocalization.Unity.Extensions;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.Common;
using UnityEngine;

namespace _scripts._by_scene._store._common._placer;

public abstract class ScreenPlacer
{
    public static void Place<T>(MonoBehaviour monoBehaviourThatContainsMarker, Canvas canvas)
        where T : MonoBehaviour, IScreen
    {
        var screen = monoBehaviourThatContainsMarker.GetComponentInChildren<T>();

        if (!screen)
        {
            SLog.Warn($"Could not find component of type [{typeof(T)}] at " +
                      $"[{monoBehaviourThatContainsMarker.gameObject.BuildFullName()}]. Deactivating gameobject [{canvas.gameObject.BuildFullName()}].");
            canvas.gameObject.SetActive(false);
            return;
        }

        // The canvas z scale becomes the smaller of the marker's x and y, e.g. scale (0.002,
        // 0.001) gives z 0.001.
        var screenTransform = screen.transform;
        var canvasTransform = canvas.transform;

        canvasTransform.position = screenTransform.position;
        canvasTransform.rotation = screenTransform.rotation;
        
        // Let the canvas use the scale of the screen.
        canvas.GetComponent<RectTransform>().localScale = new Vector3(screen.GetScale().x, screen.GetScale().y,
            Mathf.Min(screen.GetScale().x, screen.GetScale().y));
    }
}
