/*
 * Lists transforms used as article spawn positions; the getter returns the serialized list itself,
 * not a copy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register
{
    public class ArticleSpawnPositions : MonoBehaviour
    {
        [SerializeField] private List<Transform> articleSpawnPositions;

        public List<Transform> GetArticleSpawnPositions()
        {
            return articleSpawnPositions;
        }
    }
}
