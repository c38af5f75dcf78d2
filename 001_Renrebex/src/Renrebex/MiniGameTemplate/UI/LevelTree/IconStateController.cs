/*
 * Switches one Image between a normal sprite and a gray sprite depending on the requested
 * IconState. Tag reports the runtime type name, so subclasses identify themselves by their own
 * name.
 */
using UnityEngine.EventSystems;

namespace Renrebex.MiniGameTemplate.UI.LevelTree
{
    using UnityEngine;
    using UnityEngine.UI;

    public class IconStateController : UIBehaviour
    {
        public enum IconState
        {
			Normal,
			Gray
        }
        
        [SerializeField] private Image Image;
        [SerializeField] private Sprite NormalIcon;
        [SerializeField] private Sprite GrayIcon;

		public virtual string Tag => GetType().Name;
		
		protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Any value other than Normal or Gray leaves the current sprite unchanged.
        /// </summary>
        public void SetState(IconState state)
        {
            switch (state)
            {
                case IconState.Normal:
                    Image.sprite = NormalIcon;
                    break;
                
                case IconState.Gray:
                    Image.sprite = GrayIcon;
                    break;
            }
        }
    }
}
