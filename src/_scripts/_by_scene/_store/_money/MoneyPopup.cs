/*
 * A floating money label that pops in from zero scale, rises and fades out over its duration, then
 * destroys its own object. Its text and colour are set from a cent amount. A spawn sound plays
 * when the animation starts, unless MuteSound was called before that.
 */
using _scripts._sub_brand;
using Produktivkeller.SimpleAudioSolution.Access;
using TMPro;
using UnityEngine;

namespace _scripts._by_scene._store._money
{
    public class MoneyPopup : MonoBehaviour
    {
        [SerializeField] private float floatSpeed = 1f;
        [SerializeField] private float duration = 2f;
        [SerializeField] private TMP_Text textMesh;
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private string spawnSoundKey = "/SFX/Shop/Money/Popup";
    
        private Vector3 _initialScale;
        private bool isMuted = false;
    
        private void Awake()
        {
            Transform thisTransform = transform;
            // The prefab's scale is kept as the pop-in target before the object is shrunk to zero.
            _initialScale = thisTransform.localScale;
            thisTransform.localScale = Vector3.zero;
        }

        public void SetPopupText(int amount)
        {
            if (textMesh == null) return;

            // Only positive amounts get a plus sign. Zero and negative amounts take the else
            // branch and are tinted white for the pet shop sub-brand and red otherwise.
            if (amount > 0)
            {
                textMesh.text = "+" + Money.Instance.Format(amount);
            }
            else
            {
                textMesh.text = Money.Instance.Format(amount) ?? "";
                textMesh.color = SubBrandProvider.SubBrand == SubBrand.PetShop ? Color.white : Color.red;
            }
        }

        public void AnimateAndDestroy()
        {
            if (!isMuted) SoundAccess.GetInstance().PlayOneShot(spawnSoundKey, transform.position, force: true);
            StartCoroutine(AnimateCoroutine());
        }

        private System.Collections.IEnumerator AnimateCoroutine()
        {
            var startPosition = transform.position;
            StartCoroutine(ScaleUpCoroutine());

            float elapsedTime = 0f;
            while (elapsedTime < duration)
            {
                elapsedTime += Time.deltaTime;
                float t = elapsedTime / duration;
                // t runs from 0 to about 1, so the label rises floatSpeed units in total while its
                // alpha falls from 1 to roughly 0.
                transform.position = startPosition + Vector3.up * floatSpeed * t;
                canvasGroup.alpha = 1f - t;
                yield return null;
            }
        
            Destroy(gameObject);
        }

        private System.Collections.IEnumerator ScaleUpCoroutine()
        {
            float elapsedTime = 0f;
            // Runs alongside the float animation, finishes after 0.2 s and sets the exact scale at
            // the end.
            float scaleUpDuration = 0.2f;
            while (elapsedTime < scaleUpDuration)
            {
                elapsedTime += Time.deltaTime;
                float t = elapsedTime / scaleUpDuration;
                transform.localScale = Vector3.Lerp(Vector3.zero, _initialScale, t);
                yield return null;
            }
            transform.localScale = _initialScale;
        }

        public void MuteSound()
        {
            isMuted = true;
        }
    }
}
