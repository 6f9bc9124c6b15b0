/*
 * Outlines a change piece in green only on frames where ActivateOutlineForThisFrame was called,
 * and forwards value and coin queries to its Change.
 */
using _scripts._by_scene._store._common;
using JaldaLor.ShopSimulatorModding.Cash_Register.Change;
using TMPro;
using UnityEngine;

namespace _scripts._by_scene._store._cash_register
{
	public class ChangeInStore : MonoBehaviour
	{
		private bool _highlighted;
		private TMP_Text _text;
		private Outline _outline;
		public void Initialize(TMP_Text text)
		{
			_text = text;
			_outline = GetComponentInChildren<Outline>();
		}

		private void LateUpdate()
		{
			if (!_text)
			{
				return;
			}

			// LateUpdate applies the flag and then clears it, so callers must request the
			// highlight again every frame.
			_outline.enabled = _highlighted;
			_outline.OutlineWidth = 4f;
			_outline.OutlineColor = Color.green;

			_highlighted = false;
		}
		
		public void ActivateOutlineForThisFrame()
		{
			_highlighted = true;
		}
		
		public int GetCents()
		{
			return GetComponent<Change>().GetCents();
		}
		
		public bool GetIsCoin()
		{
			return GetComponent<Change>().GetIsCoin();
		}
	}
}
