/*
 * Shows one to-do count on a pill. The entry is hidden for zero or less; otherwise each update
 * pulses the pill and plays a sound, unless the update is silent.
 */
using System.Collections;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using TMPro;
using UnityEngine;

namespace _scripts._by_scene._store._todo_list
{
    public class TodoListEntry : MonoBehaviour
    {
        [SerializeField] private TMP_Text countText;
        [SerializeField] private RectTransform pill;
        [SerializeField] private float pulseMaximumScale;

        public void Apply(int count, bool silent = false)
        {
            if (count <= 0)
            {
                gameObject.SetActive(false);
                return;
            }
            
            countText.text = count.ToString();
            gameObject.SetActive(true);
            
            // Stops any pulse still running, so two animations never compete over the scale.
            StopAllCoroutines();
            
            if (silent)
            {
                SetScale(1);
                return;
            }
            
            StartCoroutine(Pulse());
            
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Todo List/Pulse");
        }

        /// <summary>
        /// Scales up to pulseMaximumScale over 0.15 s on a quadratic curve, then back to 1 over
        /// 0.15 s. Each half starts from the current scale, so an interrupted pulse continues
        /// smoothly.
        /// </summary>
        private IEnumerator Pulse()
        {
            yield return Coroutines.AsynchronousLerpValue(
                SetScale,
                pill.transform.localScale.x,
                pulseMaximumScale,
                0.15f,
                MappingFunctionType.Quadratic);
            yield return Coroutines.AsynchronousLerpValue(
                SetScale,
                pill.transform.localScale.x,
                1,
                0.15f);
        } 

        private void SetScale(float scale)
        {
            // Scales x and y only; z stays at 1.
            pill.transform.localScale = new Vector3(scale, scale, 1);
        }
    }
}
