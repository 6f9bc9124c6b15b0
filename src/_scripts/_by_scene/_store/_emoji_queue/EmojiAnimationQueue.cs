/*
 * Animates a stack of emoji and missing-article icons that drop in, stay briefly, then fade out.
 * Callers enqueue objects that the factory creates at once with zero alpha under the drop parent.
 * Update starts one ProcessTasks coroutine whenever there is work. That loop releases at most one
 * queued object per 0.1-second tick into DropEmoji, which fades it in, slides it to a slot and
 * then parents it to this transform, where the vertical layout group stacks it. Removal fades the
 * oldest child and slides the later ones down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JaldaLor.ShopSimulatorModding.Article;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleTools.Transform_Handling;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace _scripts._by_scene._store._emoji_queue
{
    public class EmojiAnimationQueue : MonoBehaviour
    {
        [SerializeField] private GameObject emojiPrefab;
        [SerializeField] private GameObject missingArticlePrefab;
        [SerializeField] private RectTransform dropParentRectTransform;
        [SerializeField] private VerticalLayoutGroup verticalLayoutGroup;
        [SerializeField] private float animationDuration = 1f;

        private IEmojiFactory _emojiFactory;
        private IEmojiDropAnimation _dropAnimation;
        private EmojiQueueSoundPlayer _emojiQueueSoundPlayer;
        /// <summary>
        /// Objects created but not yet dropped. The Add methods cap them together with the landed
        /// children.
        /// </summary>
        private readonly Queue<GameObject> _emojiQueue = new();
        /// <summary>
        /// Landed emojis waiting to fade out, in landing order. Its count also tells DropEmoji how
        /// many slots are taken.
        /// </summary>
        private readonly Queue<GameObject> _removalQueue = new();
        private bool _newItemsAdded;
        /// <summary>
        /// Stops Update from starting a second ProcessTasks while one is running.
        /// </summary>
        private bool _isProcessing;
        private const float MAX_DISPLAY_TIME = 1.5f;
        /// <summary>
        /// Limit on children: at 11 the loop stops adding and starts removing.
        /// </summary>
        private const int MAX_EMOJI_COUNT = 11;

        private void Awake()
        {
            _emojiFactory = new EmojiFactory(emojiPrefab, missingArticlePrefab, dropParentRectTransform);
            _emojiQueueSoundPlayer = new EmojiQueueSoundPlayer();
            // Leftovers are cleared so that childCount counts only landed emojis.
            transform.DeleteAllChildren();
        }

        private void Update()
        {
            if (_emojiQueue.Count <= 0 && _removalQueue.Count <= 0)
                return;
            if (!_isProcessing)
                StartCoroutine(ProcessTasks());
        }

        private IEnumerator ProcessTasks()
        {
            _isProcessing = true;
            var lastAddTime = Time.time;
            // The loop also waits on remaining children, so landed emojis still fade out after
            // both queues are empty.
            while (_emojiQueue.Count > 0 || _removalQueue.Count > 0 || transform.childCount > 0)
            {
                // add emoji if there is still space
                if (_emojiQueue.Count > 0 && transform.childCount < MAX_EMOJI_COUNT)
                {
                    // childCount counts only landed emojis, because DropEmoji reparents an object
                    // here only after its slide. Drops still in flight do not count toward the
                    // limit.
                    var emoji = _emojiQueue.Dequeue();
                    StartCoroutine(DropEmoji(emoji));
                    lastAddTime = Time.time;
                }

                // remove emoji if the queue is full or the timer has expired
                if (transform.childCount >= MAX_EMOJI_COUNT || Time.time - lastAddTime >= MAX_DISPLAY_TIME)
                {
                    // The fade is awaited, so the whole loop pauses for the 1.5-second delay plus
                    // the 0.3-second fade, and nothing new drops meanwhile.
                    if (_removalQueue.Count > 0)
                    {
                        var emoji = _removalQueue.Dequeue();
                        yield return FadeOutAndRemoveEmoji(emoji, MAX_DISPLAY_TIME);
                    }
                    else if (transform.childCount > 0)
                    {
                        // With nothing waiting for removal, the oldest child (index 0) is queued
                        // so a later tick removes it.
                        _removalQueue.Enqueue(transform.GetChild(0).gameObject);
                    }
                }

                // check if the timer has expired and if no emojis are queued for removal -> add the next emoji to the removal-queue
                if (Time.time - lastAddTime >= MAX_DISPLAY_TIME && transform.childCount > 0 &&
                    _removalQueue.Count == 0)
                {
                    _removalQueue.Enqueue(transform.GetChild(0).gameObject);
                }

                // Stops once both queues are empty, the children are within the limit and 1.5
                // seconds have passed since the last add. Clearing _isProcessing afterwards lets
                // Update start a new run.
                if (_emojiQueue.Count == 0 && _removalQueue.Count == 0 &&
                    transform.childCount <= MAX_EMOJI_COUNT && Time.time - lastAddTime >= MAX_DISPLAY_TIME)
                    break;

                yield return new WaitForSeconds(0.1f);
            }

            _isProcessing = false;
        }

        private IEmojiDropAnimation GetDropAnimation()
        {
            // Created on the first drop and reused after that.
            return _dropAnimation ??= new EmojiDropAnimation();
        }

        public void AddEmojiToQueue(Emoji emoji)
        {
            // At most 4 objects may be queued or landed together, and extra requests are dropped
            // before anything is created. For example, 1 queued plus 3 landed rejects the next
            // one.
            if ((_emojiQueue.Count + transform.childCount) >= 4)
                return;

            var emojiObject = _emojiFactory.CreateEmoji(emoji);
            _emojiQueue.Enqueue(emojiObject);
        }

        public void AddMissingArticleToQueue(Article missingArticle)
        {
            if ((_emojiQueue.Count + transform.childCount) >= 4)
                return;

            var emojiObject = _emojiFactory.CreateMissingArticleEmoji(missingArticle);
            _emojiQueue.Enqueue(emojiObject);
        }

        private IEnumerator DropEmoji(GameObject emoji)
        {
            var emojiCanvasGroup = emoji.GetComponent<CanvasGroup>();
            var startAlpha = emojiCanvasGroup.alpha;
            var emojiRectTransform = emoji.GetComponent<RectTransform>();

            var startPos = GetDropAnimation().DropStart(dropParentRectTransform, emojiRectTransform);
            // The landing slot sits above as many emojis as the removal queue holds. Each slot is
            // the emoji height plus the layout spacing.
            var endPos = GetDropAnimation().DropEnd(dropParentRectTransform, emojiRectTransform, _removalQueue.Count,
                emojiRectTransform.rect.height + verticalLayoutGroup.spacing);

            emojiRectTransform.anchoredPosition = startPos;
            emoji.transform.localScale = Vector3.one;
            _emojiQueueSoundPlayer.PlayDropSound();
            // Fades in over 0.2 seconds before the slide, since the factory creates objects at
            // alpha 0.
            yield return Produktivkeller.SimpleCoroutines.Coroutines.AsynchronousLerpValue(
                value => emojiCanvasGroup.alpha = value, startAlpha, 1f, 0.2f);
            yield return AnimateEmoji(emoji, startPos, endPos);
            _emojiQueueSoundPlayer.PlayImpactSound(emoji);
            AddEmojiToVerticalLayoutGroup(emoji);
        }

        private void AddEmojiToVerticalLayoutGroup(GameObject emoji)
        {
            // Once the emoji is a child here, the vertical layout group takes over its position.
            emoji.transform.SetParent(transform, false);
            _removalQueue.Enqueue(emoji);
        }

        private IEnumerator AnimateEmoji(GameObject emoji, Vector2 startPos, Vector2 endPos)
        {
            var emojiRectTransform = emoji.GetComponent<RectTransform>();

            yield return Produktivkeller.SimpleCoroutines.Coroutines.AsynchronousLerpValue(
                value => emojiRectTransform.anchoredPosition = value, startPos, endPos,
                animationDuration, mappingFunctionType: MappingFunctionType.SinusSlowStartAndStop);
        }

        private IEnumerator FadeOutAndRemoveEmoji(GameObject emoji, float delay)
        {
            // Unity's overloaded null check also catches an object that has already been
            // destroyed.
            if (emoji == null)
                yield break;

            yield return new WaitForSeconds(delay);

            var currentEmojiCanvasGroup = emoji.GetComponent<CanvasGroup>();
            var currentEmojiStartAlpha = currentEmojiCanvasGroup.alpha;
            _emojiQueueSoundPlayer.PlayRemoveSound();
            yield return Produktivkeller.SimpleCoroutines.Coroutines.AsynchronousLerpValue(
                value => currentEmojiCanvasGroup.alpha = value,
                currentEmojiStartAlpha, 0f, 0.3f);
            // The sibling index is read before Destroy. The shift coroutine runs up to its first
            // yield at once, so it captures the later siblings while the removed one is still a
            // child.
            StartCoroutine(SmoothAdjustPositions(emoji.transform.GetSiblingIndex()));
            Destroy(emoji);
        }

        private IEnumerator SmoothAdjustPositions(int removedIndex)
        {
            // The layout group is paused so the manual lerp is not overwritten, and it is
            // re-enabled at the end to settle positions.
            verticalLayoutGroup.enabled = false;

            var duration = 0.3f;
            var startTime = Time.time;

            var emojis = new List<Transform>();
            for (var i = removedIndex + 1; i < transform.childCount; i++)
                emojis.Add(transform.GetChild(i));

            var startPositions = emojis
                .Select(e => e.GetComponent<RectTransform>().anchoredPosition).ToArray();
            var endPositions = new Vector2[emojis.Count];
            for (var i = 0; i < emojis.Count; i++)
            {
                // Every later sibling moves down one slot, using the first moved emoji's height
                // plus the spacing for all of them.
                endPositions[i] = new Vector2(
                    startPositions[i].x,
                    startPositions[i].y - emojis[0].GetComponent<RectTransform>().rect.height -
                    verticalLayoutGroup.spacing
                );
            }

            while (Time.time < startTime + duration)
            {
                var t = (Time.time - startTime) / duration;
                for (var i = 0; i < emojis.Count; i++)
                {
                    emojis[i].GetComponent<RectTransform>().anchoredPosition =
                        Vector2.Lerp(startPositions[i], endPositions[i], t);
                }

                yield return null;
            }

            // Snaps to the exact end positions, since t on the last frame stays below 1.
            for (var i = 0; i < emojis.Count; i++)
            {
                emojis[i].GetComponent<RectTransform>().anchoredPosition = endPositions[i];
            }

            verticalLayoutGroup.enabled = true;
        }
    }
}
