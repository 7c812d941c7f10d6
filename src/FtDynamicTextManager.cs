/*
 * A singleton that keeps one FtDynamicText per eDynamicText key and ticks each registered one,
 * except those typed Max, once per frame. This manager ticks a text only after RegisterText.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;


namespace Zensator.DreamTower
{
	public class FtDynamicTextManager : MonoBehaviour
	{
		public static FtDynamicTextManager Instance;
		
		protected Dictionary<eDynamicText, FtDynamicText> dic_Text = new Dictionary<eDynamicText, FtDynamicText>();

		private void Awake()
		{
			Instance = this;
		}

		// Update is called once per frame
		void Update()
		{
			foreach (FtDynamicText text in dic_Text.Values)
			{
				if (text.MyType != eDynamicText.Max)
					text.UpdateText();
			}
		}


		public void RegisterText(FtDynamicText target)
		{
			// The first text registered for a type wins. A later text with the same type, or the
			// same text registered again, is ignored.
			if (dic_Text.ContainsKey(target.MyType))
				return;
			if (dic_Text.ContainsValue(target))
				return;

			dic_Text.Add(target.MyType, target);
		}
		public FtDynamicText GetDynamicText(eDynamicText key)
		{
			if (false == dic_Text.ContainsKey(key))
				return null;

			return dic_Text[key];
		}
	}
}
