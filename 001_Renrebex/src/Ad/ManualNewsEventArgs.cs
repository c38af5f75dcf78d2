/*
 * Event data passed to manual-news handlers: the path of the news image and the image loaded
 * from it, which is null when loading failed.
 */
namespace Ad {
	using System;
	using UnityEngine;

	public class ManualNewsEventArgs : EventArgs {

		public string ImagePath {
			get;
			set;
		}

		public Texture2D Image {
			get;
			set;
		}
	}
}
