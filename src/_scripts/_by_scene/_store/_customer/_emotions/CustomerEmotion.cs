/*
 * Shows a customer's emotion bubble and keeps it in sync across the network. The state authority
 * writes a networked state of an emotion plus an article byte id through ShowEmotionForSeconds,
 * and resets it to None when the duration ends. On each peer the change handler then picks either
 * an emoji glyph or a missing-article icon, animates the bubble in or out, and adds a matching
 * emoji to the shared EmojiAnimationQueue. Each update turns the bubble toward the shop camera
 * around the vertical axis only. The two coroutine fields make sure only one reset timer and one
 * bubble animation run at a time.
 */
using System.Collections;
using System.Text.RegularExpressions;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._emoji_queue;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleTools.Raycaster;
using TMPro;
using JaldaLor.ShopSimulatorModding.Article;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._store._customer._emotions
{
    public class CustomerEmotion : NetworkBehaviourInStore
    {
        [SerializeField]
        private TMP_Text textForEmoji;
        [SerializeField]
        private float animationDuration = 0.5f;
        [SerializeField]
        private EmotionSoundPlayer emotionSoundPlayer;
        [SerializeField]
        private Image articleMissingImage;
        [SerializeField]
        private Image articleImage;

        /// <summary>
        /// Every write to this networked state runs OnCustomerEmotionStateChanged on each peer that
        /// renders it.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnCustomerEmotionStateChanged)), UnityEngine.SerializeField]
        public ref CustomerEmotionState CustomerEmotionState => ref MakeRef<CustomerEmotionState>();

        [Inject]
        private RaycasterCamera _shopCamera;

        [Inject]
        private EmojiAnimationQueue _emojiAnimationQueue;

        private bool _initialized;
        private CanvasGroup _canvasGroup;
        private Vector3 _initialScale;
        private Coroutine _serverCoroutine;
        private Coroutine _animationCoroutine;
        /// <summary>
        /// Stays false until the first change that reaches the animation step, so an initial None
        /// state hides the bubble at once instead of fading it or queueing an emoji.
        /// </summary>
        private bool _updatedOnce;

        /// <summary>
        /// Scale and canvas group must be cached before the change handler is called by hand,
        /// because the handler returns early until the component is initialized; that call applies
        /// any state that arrived earlier.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            _initialScale = transform.localScale;

            OnCustomerEmotionStateChanged();
        }

        protected override void OnUpdate()
        {
            RotateTowardsCamera();
        }
        
        /// <summary>
        /// Setting the Y component to zero keeps the bubble upright, so it only turns around the
        /// vertical axis toward the camera.
        /// </summary>
        private void RotateTowardsCamera()
        {
            var direction = _shopCamera.transform.position - transform.position;
            direction.y = 0;

            var rotation = Quaternion.LookRotation(direction);
            transform.rotation = rotation;
        }

        private void OnCustomerEmotionStateChanged()
        {
            if (!IsInitialized())
            {
                return;
            }

            var emotion = CustomerEmotionState.Emotion;
            var articleByteId = CustomerEmotionState.ArticleByteId;

            // For None the last glyph or icon stays as it is, so it remains visible while the
            // bubble fades out.
            if (emotion != Emotion.None)
            {
                textForEmoji.text = $"<sprite name=\"{EmotionToGlyphName(emotion)}\">";
                textForEmoji.enabled = true;
                articleMissingImage.enabled = false;
                articleImage.enabled = false;
            }

            var article = contentProvider.GetArticle(articleByteId.ToArticleStringId());

            // A Sad emotion tied to an article that has an icon shows that icon with the
            // missing-article overlay in place of the emoji.
            if (emotion == Emotion.Sad && article && article.GetIcon())
            {
                articleImage.sprite = article.GetIcon();
                textForEmoji.enabled = false;
                articleMissingImage.enabled = true;
                articleImage.enabled = true;
            }
            
            if (!_updatedOnce && emotion == Emotion.None)
            {
                HideImmediate();
                return;
            }
            
            // The new animation starts from the current scale and alpha, so stopping a running one
            // partway gives a smooth change rather than a jump.
            if (_animationCoroutine != null)
            {
                StopCoroutine(_animationCoroutine);
            }
            
            _animationCoroutine = StartCoroutine(emotion == Emotion.None ? FadeOut() : ShowEmotionBubble());
            _updatedOnce = true;
            // A Sad emotion with an article queues the missing article; any other emotion queues
            // only when it maps to an emoji other than None.
            AddEmojiForEmotion(emotion, article);
        }

        private void AddEmojiForEmotion(Emotion emotion, Article missingArticle)
        {
            if (emotion == Emotion.Sad && missingArticle != null)
            {
                _emojiAnimationQueue.AddMissingArticleToQueue(missingArticle);
                return;
            }
            
            var emoji = EmojiMapper.GetEmojiFromEmotion(emotion);
            if (emoji != Emoji.None)
            {
                _emojiAnimationQueue.AddEmojiToQueue(emoji);
            }
        }
        
        /// <summary>
        /// Puts a hyphen before each capital letter that is not at the start of the name, then
        /// lowercases the result; for example a value named VeryHappy would become very-happy, and
        /// Sleepy becomes sleepy.
        /// </summary>
        private static string EmotionToGlyphName(Emotion emotion)
        {
            return Regex.Replace(emotion.ToString(), @"(\B[A-Z])", "-$1").ToLower();
        }

        /// <summary>
        /// Only the state authority sets the emotion. A new call cancels any pending reset, so the
        /// most recent call's duration decides when the bubble goes back to None.
        /// </summary>
        public void ShowEmotionForSeconds(Emotion emotion, float duration, Article article = null)
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (_serverCoroutine != null)
            {
                StopCoroutine(_serverCoroutine);
            }

            _serverCoroutine = StartCoroutine(ShowEmotionForSecondsAsync(emotion, duration, article));
        }

        private IEnumerator ShowEmotionForSecondsAsync(Emotion emotion, float duration, Article article)
        {
            if (!HasStateAuthority)
            {
                yield break;
            }

            CustomerEmotionState.Emotion = emotion;
            // Stores the article as its compact byte id so it fits in the networked state.
            CustomerEmotionState.ArticleByteId = article ? article.GetId().ToArticleByteId() : (byte)0;

            yield return new WaitForSeconds(duration);

            CustomerEmotionState.Emotion = Emotion.None;
            CustomerEmotionState.ArticleByteId = 0;
        }

        /// <summary>
        /// Grows the bubble from its current scale and alpha back to the initial scale and full
        /// opacity over animationDuration. The fade sound plays at the start and the pop sound once
        /// the lerp ends.
        /// </summary>
        private IEnumerator ShowEmotionBubble()
        {
            var bubbleTransform = transform;
            var position = bubbleTransform.position;
            var currentScale = bubbleTransform.localScale;
            var currentAlpha = _canvasGroup.alpha;
            
            SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Customer/Emotion Bubble Fade", position);
            emotionSoundPlayer.Play(CustomerEmotionState.Emotion);

            yield return Coroutines.AsynchronousLerpValue(value => SetBubbleScaleAndFade(value, currentScale, _initialScale, currentAlpha, 1),
                0,
                1,
                animationDuration,
                MappingFunctionType.Logarithmic);
            
            SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Customer/Emotion Bubble Pop", position);
        }

        /// <summary>
        /// Shrinks the bubble to zero scale and alpha 0, starting from wherever a previous
        /// animation left it.
        /// </summary>
        private IEnumerator FadeOut()
        {
            var currentScale = transform.localScale;
            var currentAlpha = _canvasGroup.alpha;

            yield return Coroutines.AsynchronousLerpValue(value => SetBubbleScaleAndFade(value, currentScale, Vector3.zero, currentAlpha, 0),
                0,
                1,
                animationDuration,
                MappingFunctionType.Logarithmic);
        }

        /// <summary>
        /// A lerp of 0 gives the start values and 1 gives the end values; for example 0.5 with a
        /// start alpha of 0.2 and an end alpha of 1 gives 0.6.
        /// </summary>
        private void SetBubbleScaleAndFade(float lerp, Vector3 startScale, Vector3 endScale, float startAlpha, float endAlpha)
        {
            transform.localScale = Vector3.Lerp(startScale, endScale, lerp);
            _canvasGroup.alpha = Mathf.Lerp(startAlpha, endAlpha, lerp);
        }

        /// <summary>
        /// A lerp of 1 jumps straight to zero scale and alpha 0 without animating.
        /// </summary>
        private void HideImmediate()
        {
            SetBubbleScaleAndFade(1, transform.localScale, Vector3.zero, _canvasGroup.alpha, 0);
        }
    }
}
