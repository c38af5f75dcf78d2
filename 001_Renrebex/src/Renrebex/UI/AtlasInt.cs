/*
 * Shows a whole number with one image per digit, as child images of this object. The character
 * sprites hold the digits 0 to 9 in order; until they are given, the digits stay blank.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.UI {
	public class AtlasInt : MonoBehaviour {

		[SerializeField]
		private List<Sprite> CharacterSprites;

		private int CurrentNumber;
		private List<Image> DigitImages = new List<Image>();

		public int Number {
			get { return CurrentNumber; }
			set {
				CurrentNumber = value;
				UpdateDigits();
			}
		}

		public void SetCharacterSprites(List<Sprite> sprites) {
			CharacterSprites = sprites;
			UpdateDigits();
		}

		private void UpdateDigits() {
			string digits = CurrentNumber.ToString();

			for (int i = 0; i < digits.Length; i++) {
				if (i == DigitImages.Count) {
					GameObject digit = new GameObject("Digit" + i);
					digit.transform.SetParent(transform, false);
					DigitImages.Add(digit.AddComponent<Image>());
				}
				DigitImages[i].sprite = CharacterSprites != null ? CharacterSprites[digits[i] - '0'] : null;
				DigitImages[i].gameObject.SetActive(true);
			}

			for (int i = digits.Length; i < DigitImages.Count; i++) {
				DigitImages[i].gameObject.SetActive(false);
			}
		}
	}
}
