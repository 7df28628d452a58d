/*
 * Serializable credits entry: a line of text plus its kind (title, sub-title, name or spacer).
 */
using System;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class CreditsLabel
	{
		public enum LabelType {
			eTitle,    // 制作・協力クレジット種別
			eSub_Title,
			eName,
			eSpace
		}
		
		[SerializeField]
		public	LabelType	type;	// 制作・協力クレジット種別
		[SerializeField]
		public	string		text;	// Text
	}
}
