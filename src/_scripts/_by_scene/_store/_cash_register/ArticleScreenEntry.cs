/*
 * One row of the article screen: Apply fills in the localized article name, the count, the unit
 * price and the line total, and keeps the line total for GetTotal.
 */
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._money;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._cash_register
{
    public class ArticleScreenEntry : MonoBehaviour
    {
        [SerializeField] private TMP_Text articleName;
        [SerializeField] private TMP_Text amount;
        [SerializeField] private TMP_Text price;
        [SerializeField] private TMP_Text total;
        
        [Inject] private ContentProvider _contentProvider;
        [Inject] private ContentLocalization _contentLocalization;

        private int _total;

        public void Apply(string articleId, int priceInCents, int count)
        {
            articleName.text = _contentLocalization.ResolveShopItemName(_contentProvider.GetArticle(articleId));
            amount.text = count + "";
            price.text = Money.Instance.Format(priceInCents);
            // The line total is unit price times count, so 199 and 3 give 597, which is formatted
            // the same way as the unit price.
            _total = priceInCents * count;
            total.text = Money.Instance.Format(_total);
        }

        public int GetTotal()
        {
            return _total;
        }
    }
}
