/*
 * One node of the level tree. SetData is the main entry point. It stores the level, the user level
 * and both digit sprite lists, works out the button state, picks the background sprite, and shows
 * either a numeric label or a special icon taken from the level config. It also drives the
 * selection animators, the lock image, the connecting line and the click action. SetCurrentLevel,
 * SetLockedButton and SetCurrentLevelSprite later re-skin the button from that stored data, so
 * SetData must run first. ConnectLines stretches the line toward the next button.
 */
using UnityEngine.EventSystems;

namespace Renrebex.MiniGameTemplate.UI.LevelTree
{
    using System.Collections.Generic;
    using UnityEngine;
    using Renrebex.UI;
    
    public class LevelButton : UIBehaviour
    {
        /// <summary>
        /// Parameter names shared by the panel and glow animators. They must match the animator
        /// controllers' parameters exactly.
        /// </summary>
        private const string EnabledBool = "Enabled";
        private const string SelectedBool = "Selected";
        private const string SpecialBool = "Special";
        private const string ResetTrigger = "Reset";

        /// <summary>
        /// The button's visual state. It decides the background sprite, the digit sprites, the lock
        /// and whether clicks are enabled.
        /// </summary>
        public enum LevelButtonState
        {
            LockedLevel,
            CurrentLevel,
			UnlockedLevel
        }
        
        [SerializeField] private ResizableLine ResizableLine;
        [SerializeField] private AtlasImage ButtonImage;
        [SerializeField] private AtlasInt LevelText;
        [SerializeField] private AtlasImage LockImage;
        [SerializeField] private GameActionButton Button;
        [SerializeField] private SpecialIconController SpecialIcon;
        [SerializeField] private UnityEngine.Animator LockAnimator;
        [SerializeField] private UnityEngine.Animator LevelGlowAnimator;
        [SerializeField] private UnityEngine.Animator LevelPanelAnimator;

		[HeaderAttribute("Special cases scales")]
        [SerializeField] private Vector2 SpecialScale;
        [SerializeField] private Vector2 CurrentButtonScale;

        public virtual string Tag => GetType().Name;

        private const string UnlockedSpriteName = "btn-blue-small_UI_TEX";
        private const string CurrentSpriteName = "btn-orange-small_UI_TEX";
        private const string LockedSpriteName = "btn-grey-small_UI_TEX";

        public int Level { get; private set; }
        public LevelButtonState CurrentLevelButtonState { get; private set; }
        public RectTransform ButtonImageRectTransform => ButtonImage.rectTransform;
        
        /// <summary>
        /// Captured in Awake as the baseline, so the 0.9 shrink in SetData always scales the
        /// original size and never compounds over repeated calls.
        /// </summary>
        private Vector3 LevelTextLocalScale;
        private Vector2 NormalScale;
        public AtlasImage LockIcon { get; private set; }
        
        /// <summary>
        /// Kept so SetCurrentLevel can recompute the state without the caller passing the user
        /// level again.
        /// </summary>
        private int UserLevel { get; set; }
        
        /// <summary>
        /// Stored by SetData and reused by SetLockedButton. They are null until SetData has run.
        /// </summary>
        private List<Sprite> LockedNumberSprites;
        private List<Sprite> UnlockedNumberSprites;

        protected override void Awake()
        {
            base.Awake();

            LevelTextLocalScale = LevelText.transform.localScale;
            NormalScale = transform.localScale;
        }

        public void SetData(
            int level, 
            int currentLevel,
            int userLevel,
            List<Sprite> lockedNumberSprites,
            List<Sprite> unlockedNumberSprites)
        {
            Level = level;
            UserLevel = userLevel;
            LockedNumberSprites = lockedNumberSprites;
            UnlockedNumberSprites = unlockedNumberSprites;
            
            SetLevelButtonState(level, currentLevel, userLevel);
            ButtonImage.SpriteName = GetButtonSpriteName(CurrentLevelButtonState);
            
            // Levels are 1-based here, so level 1 reads config index 0.
            var levelData = Main.Instance.LevelsManager.LevelsConfig.GetLevelDataRepeatLast(level - 1);
            if (levelData.LevelIcon == Renrebex.MiniGame.DiscSlide.LevelIcon.NONE)
            {
                SetSpecial(false);
	            LevelText.gameObject.SetActive(true);
                SpecialIcon.gameObject.SetActive(false);
                // Locked levels use the locked digit sprites. The current level and unlocked
                // levels use the unlocked ones.
                LevelText.SetCharacterSprites(CurrentLevelButtonState == LevelButtonState.LockedLevel ? 
                                               lockedNumberSprites : unlockedNumberSprites);
                LevelText.Number = level;

	            // Example: level 100 is drawn at 0.9 of the base scale to fit three digits, and
	            // level 99 at full scale.
	            LevelText.transform.localScale = (level > 99 ? 0.9f : 1f) * LevelTextLocalScale;
            }
            else
            {
				SetSpecial(true);
                LevelText.gameObject.SetActive(false);
                SpecialIcon.gameObject.SetActive(true);
                // Only locked levels get the gray icon. The current level and unlocked levels use
                // the normal icon.
                var state = CurrentLevelButtonState == LevelButtonState.LockedLevel ?
                                IconStateController.IconState.Gray :
                                IconStateController.IconState.Normal;
                SpecialIcon.SetIcon(levelData.LevelIcon, state);
            }
            
            //Highlight current level glow, else keep inactive
            if (CurrentLevelButtonState != LevelButtonState.CurrentLevel)
            {
                SetSelected(false);
            }
            else
            {
				SetSelected(true);
            }

            // Both animators are reset after their bools are set for this level.
            LevelPanelAnimator.SetTrigger(ResetTrigger);
            LevelGlowAnimator.SetTrigger(ResetTrigger);
            
            
            LockIcon = LockImage;
            // The lock shows only in the locked state, including on a reused button whose state
            // changed.
            LockImage.enabled = CurrentLevelButtonState == LevelButtonState.LockedLevel;

            // Level 1 has no earlier button to connect to, so its line image is hidden.
            ResizableLine.GetAtlasImage().enabled = level > 1;
            
            // Locked buttons are disabled, but the click is still registered with the level number
            // as its payload.
            Button.enabled = CurrentLevelButtonState != LevelButtonState.LockedLevel;
            Button.RegisterClick(GameAction.LevelButton, level);
        }
        
        public void SetCurrentLevel(int currentLevel)
        {
            // Recomputes the state from the stored Level and UserLevel. It updates only the
            // background sprite, not the glow, lock or digits.
            SetLevelButtonState(Level, currentLevel, UserLevel);
            ButtonImage.SpriteName = GetButtonSpriteName(CurrentLevelButtonState);
        }

        public void SetCurrentLevelSprite()
        {
            // Changes only the sprite. CurrentLevelButtonState keeps its previous value.
            ButtonImage.SpriteName = GetButtonSpriteName(LevelButtonState.CurrentLevel);
        }

        public void ConnectLines(RectTransform nextButtonRectTransform)
        {
            ResizableLine.SetLine(transform as RectTransform, nextButtonRectTransform);
        }

        /// <summary>
        /// The current level takes precedence over locking. Example: level 5 with user level 3 and
        /// current level 5 is CurrentLevel. Level 2 with user level 3 and current level 5 is
        /// UnlockedLevel.
        /// </summary>
        private void SetLevelButtonState(int level, int currentLevel, int userLevel)
        {
            if (userLevel < level)
            {
                CurrentLevelButtonState = LevelButtonState.LockedLevel;
            }
            else
            {
                CurrentLevelButtonState = LevelButtonState.UnlockedLevel;
            }

            if (currentLevel == level)
            {
                CurrentLevelButtonState = LevelButtonState.CurrentLevel;
            }
        }

        private string GetButtonSpriteName(LevelButtonState state)
        {
            switch (state)
            {
                case LevelButtonState.LockedLevel:
                    return LockedSpriteName;

                case LevelButtonState.CurrentLevel:
                    return CurrentSpriteName;

                // Covers UnlockedLevel.
                default:
                    return UnlockedSpriteName;
            }
        }

        public void AnimateLockBrake()
        {
            // Sets the bool on the lock animator and never clears it here.
            LockAnimator.SetBool("LockBraking", true);
        }

        public void SetEnabledLockIcon()
        {
            LockImage.enabled = true;
        }

        /// <summary>
        /// Re-skins the background, digits and special icon without changing
        /// CurrentLevelButtonState.
        /// </summary>
        public void SetLockedButton(bool locked)
        {
            if (locked)
            {
                ButtonImage.SpriteName = GetButtonSpriteName(LevelButtonState.LockedLevel);
                LevelText.SetCharacterSprites(LockedNumberSprites);
                SpecialIcon.SetState(IconStateController.IconState.Gray);
            }
            else
            {
                ButtonImage.SpriteName = GetButtonSpriteName(LevelButtonState.UnlockedLevel);
                LevelText.SetCharacterSprites(UnlockedNumberSprites);
                SpecialIcon.SetState(IconStateController.IconState.Normal);
            }
            
            // Reassigned so the label redraws with the digit sprites just set.
            LevelText.Number = Level;
        }
        
        public void SetSelected(bool selected)
        {
            // Selection drives two animators together: the panel's Selected bool and the glow's
            // Enabled bool.
            LevelPanelAnimator.SetBool(SelectedBool, selected);
            LevelGlowAnimator.SetBool(EnabledBool, selected);
        }

        public void SetSpecial(bool special)
        {
            LevelPanelAnimator.SetBool(SpecialBool, special);
        }
    }
}
