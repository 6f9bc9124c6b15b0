/*
 * Singleton that lets code outside the container's reach inject a game object's components with
 * this container's bindings.
 */
using Produktivkeller.SimpleCodePatterns.Singleton;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._dependency_injection
{
	public class FusionInjector : SingletonMonoBehaviour<FusionInjector>
	{
		[Inject] private DiContainer _diContainer;

		protected override bool ShouldDestroyOnLoad()
		{
			return true;
		}

		public void Inject(GameObject g)
		{
			_diContainer.InjectGameObject(g);
		}
	}
}
