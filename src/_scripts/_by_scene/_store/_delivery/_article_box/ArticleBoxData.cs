using System;
using UnityEngine;

namespace _scripts._by_scene._store._delivery._article_box
{
	/// <summary>
	/// Saved state of an article box, including where it lies, how many articles it holds and
	/// whether it is open.
	/// </summary>
	[Serializable]
	public class ArticleBoxData
	{
		public string articleId;
		public Vector3 position;
		public Quaternion rotation;
		public int articleCount;
		public bool isOpen;

		public ArticleBoxData(string articleId, Vector3 position, Quaternion rotation, int articleCount, bool isOpen)
		{
			this.articleId = articleId;
			this.position = position;
			this.rotation = rotation;
			this.articleCount = articleCount;
			this.isOpen = isOpen;
		}
	}
}
