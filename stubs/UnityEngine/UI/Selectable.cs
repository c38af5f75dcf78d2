/*
 * Engine stand-in for uGUI's selectables: Selectable keeps its image; a Button raises onClick and a
 * Toggle flips isOn when clicked while active; a Toggle raises onValueChanged whenever isOn
 * changes; a Dropdown keeps its options and chosen index.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Selectable : UIBehaviour {
		public Image image;
	}

	public class Button : Selectable, IPointerClickHandler {
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {
		}

		private ButtonClickedEvent OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return OnClick; } set { OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData) {
			if (isActiveAndEnabled) {
				onClick.Invoke();
			}
		}
	}

	public class Toggle : Selectable, IPointerClickHandler {
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> {
		}

		private bool IsOn;

		private ToggleEvent OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged { get { return OnValueChanged; } set { OnValueChanged = value; } }

		public bool isOn {
			get { return IsOn; }
			set {
				if (IsOn != value) {
					IsOn = value;
					onValueChanged.Invoke(value);
				}
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData) {
			if (isActiveAndEnabled) {
				isOn = !isOn;
			}
		}
	}

	public class Dropdown : Selectable {
		public class OptionData {
			public string text;

			public OptionData(string text) { this.text = text; }
		}

		public List<OptionData> options = new List<OptionData>();
		public int value;
	}
}
