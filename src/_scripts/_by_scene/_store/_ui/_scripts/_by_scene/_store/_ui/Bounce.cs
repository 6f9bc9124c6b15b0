/*
 * Moves the object's local Y up and down in a loop while started. The motion runs between the
 * height recorded in Awake and that height plus bounceHeight.
 */
namespace _scripts._by_scene._store._ui;

using System.Collections;
using UnityEngine;
using Produktivkeller.SimpleCoroutines;

public class Bounce : MonoBehaviour
{
    [SerializeField]
    private float bounceHeight = 50f;
    [SerializeField]
    private float bounceDuration = 1.5f;

    private float _initialYPosition;
    private Coroutine _bounceCoroutine;

    private void Awake()
    {
        // Recorded once, so the bounce keeps returning to the starting height even after being
        // stopped midway.
        _initialYPosition = transform.localPosition.y;
    }

    public void StartBounce()
    {
        // This guard keeps a second loop from running alongside and fighting over the position.
        if (_bounceCoroutine == null)
        {
            _bounceCoroutine = StartCoroutine(BounceEffect());
        }
    }

    public void StopBounce()
    {
        if (_bounceCoroutine != null)
        {
            // Stopping leaves the object wherever it is mid-bounce, and the next StartBounce
            // begins its rise from that height.
            StopCoroutine(_bounceCoroutine);
            _bounceCoroutine = null;
        }
    }

    private IEnumerator BounceEffect()
    {
        while (true)
        {
            // Each half takes half the duration. For example, 1.5 seconds gives a 0.75-second
            // ease-out rise of 50 units and a 0.75-second ease-in fall back.
            yield return Coroutines.AsynchronousLerpValue(
                SetPositionY,
                transform.localPosition.y,
                _initialYPosition + bounceHeight,
                bounceDuration / 2,
                MappingFunctionType.EaseOutQuad);

            yield return Coroutines.AsynchronousLerpValue(
                SetPositionY,
                transform.localPosition.y,
                _initialYPosition,
                bounceDuration / 2,
                MappingFunctionType.EaseInQuad);
        }
    }

    private void SetPositionY(float yPos)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, 
            yPos, transform.localPosition.z);
    }
}
