using UnityEngine.EventSystems;

namespace Renrebex.MiniGameTemplate.UI.LevelTree
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Scripts takes care of animating the clouds opening and showing
    /// the next level.
    /// </summary>
    public class CloudsController : UIBehaviour
    {
        [SerializeField] private Animator Animator;
        [SerializeField] private Canvas Canvas;

        public Action OnAnimationDone;
        
        public void Hide()
        {
            gameObject.SetActive(false);
        }
        
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Settle()
        {
            OnAnimationDone?.Invoke();
            
            //Set parent after animation has ended
            // Why? All the levels are in order they appear,
            // you don't want to finish with a closed cloud above the rest
            transform.SetParent(Canvas.transform, false);
            Hide();
        }

        public Canvas GetCanvas()
        {
            return Canvas;
        }

        public void StartAnimation()
        {
            Animator.SetTrigger("Animate");
        }

        public void OnAnimationEndedEvent()
        {
            Settle();
        }
    }
}
