/*
 * On every store update writes the in-game time as a formatted string into the text field, doing
 * nothing while no Time instance exists.
 */
using _scripts._by_scene._store._common;
using TMPro;
using UnityEngine;
using Time = _scripts._by_scene._store._time.Time;

namespace _scripts._by_scene._store._computer
{
    public class ComputerClock : MonoBehaviourInStore
    {
        [SerializeField] private TMP_Text text;

        protected override void OnUpdate()
        {
            if (!Time.Instance)
                return;

            text.text = Time.Instance.GetTimeAsFormattedString();
        }
    }
}
