/*
 * Builds every dialog prefab as its prefab file holds it and registers it under
 * "UI/Dialogs/<DialogName>", where the dialog states load it: each dialog's controller with the
 * DialogActionButtons, panels, texts and energy views its serialized fields need (blank art). A
 * button object is named after its field, so a test presses it with Dialogs.Click("QuitButton").
 * MainScene.Build calls Register.
 */
using System;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using Renrebex.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Renrebex.Tests
{
    /// <summary>
    /// Every member is static and there is no shared state, so each call to Register builds a new
    /// set of prefab objects and registers them again.
    /// </summary>
    public static class Dialogs
    {
        /// <summary>
        /// Each entry pairs a controller type with the resource name it is stored under, and a
        /// callback that adds the child objects that controller's serialized fields reference.
        /// </summary>
        public static void Register()
        {
            Register<ExitConfirmationDialogController>("ExitConfirmationDialog", dialog =>
            {
                // Field returns the object it binds, so the panel is stored in the dialog's field
                // and also kept here for its buttons.
                GameObject continuePanel = Field(dialog, "ContinuePanel", MainScene.Child(dialog.gameObject, "ContinuePanel"));
                GameObject exitPanel = Field(dialog, "ExitPanel", MainScene.Child(dialog.gameObject, "ExitPanel"));
                // The exit panel starts inactive while the continue panel stays active. Because
                // Button searches with GetComponentsInChildren and skips inactive children,
                // Click("YesConfirmButton") fails until this panel is shown.
                exitPanel.SetActive(false);
                Buttons(dialog, continuePanel, "ContinueButton", "QuitButton", "CloseButton");
                // The confirm buttons sit under the exit panel, not the dialog root, so their
                // objects are hidden and shown with it.
                Buttons(dialog, exitPanel, "NoConfirmButton", "YesConfirmButton", "CloseConfirmButton");
            });
            Register<OutOfEnergyDialogController>("OutOfEnergyDialog", dialog =>
            {
                Buttons(dialog, dialog.gameObject, "CloseButton", "BuyButton");
                Field(dialog, "EnergyUiController", MenuScene.EnergyView(dialog.gameObject));
                Field(dialog, "EnergyTimeText", Add<Text>(dialog, "EnergyTimeText"));
                Field(dialog, "EnergyText", Add<Text>(dialog, "EnergyText"));
                // The object names here end in "Rect", not the field name. This does no harm,
                // because the naming rule matters only for the DialogActionButtons that Button
                // looks up.
                Field(dialog, "EnergyTimeTextRectTransform", Add<RectTransform>(dialog, "EnergyTimeTextRect"));
                Field(dialog, "EnergyTextRectTransform", Add<RectTransform>(dialog, "EnergyTextRect"));
            });
            Register<PurchaseUnavailableDialogController>("PurchaseUnavailableDialog", dialog =>
                Buttons(dialog, dialog.gameObject, "OkButton"));
            Register<GameOverDialogController>("GameOverDialog", dialog =>
            {
                Buttons(dialog, dialog.gameObject, "RestartButton", "ExitButton");
                Field(dialog, "EnergyUiController", MenuScene.EnergyView(dialog.gameObject));
                // The animator sits on the dialog root itself, not on a child. The field name is
                // used as it stands.
                Field(dialog, "RestarButtonAnimator", dialog.gameObject.AddComponent<Animator>());
                Field(dialog, "LevelNumber", Add<AtlasInt>(dialog, "LevelNumber"));
                Field(dialog, "HeartController", MenuScene.EnergyCell(dialog.gameObject, "Heart"));
                Field(dialog, "FirstLevelNumber", Add<AtlasImage>(dialog, "FirstLevelNumber"));
                Field(dialog, "LevelNumberShine", Add<AtlasImage>(dialog, "LevelNumberShine"));
                Field(dialog, "LevelReachedText", Add<Text>(dialog, "LevelReachedText"));
                Field(dialog, "ParticleSystem", Add<ParticleSystem>(dialog, "ParticleSystem"));
                // Content is assigned directly instead of through TestGame.Set.
                dialog.Content = Add<RectTransform>(dialog, "Content");
            });
            Register<NoInternetConnectionDialogController>("NoInternetConnectionDialog", dialog =>
                Buttons(dialog, dialog.gameObject, "CloseButton"));
            Register<LevelComplateDialogController>("LevelComplateDialog", dialog =>
                Buttons(dialog, dialog.gameObject, "NextButton", "CloseButton"));
            Register<IAPDialogController>("IAPDialog", dialog =>
            {
                Buttons(dialog, dialog.gameObject, "CloseButton", "BuyButton");
                Field(dialog, "BuyButtonText", Add<Text>(dialog, "BuyButtonText"));
            });
            Register<NewGameDialogController>("NewGameDialog", dialog =>
            {
                GameObject newGamePanel = Field(dialog, "NewGamePanel", MainScene.Child(dialog.gameObject, "NewGamePanel"));
                GameObject confirmPanel = Field(dialog, "ConfirmPanel", MainScene.Child(dialog.gameObject, "ConfirmPanel"));
                // As with the exit confirmation dialog, the confirm panel's buttons stay out of
                // Button's reach until the panel is activated.
                confirmPanel.SetActive(false);
                Buttons(dialog, newGamePanel, "StartNewGameButton", "ContinueButton");
                Buttons(dialog, confirmPanel, "NoConfirmButton", "YesConfirmButton");
                Field(dialog, "CurrentLevel", Add<Text>(dialog, "CurrentLevel"));
            });
            Register<LoseDialogController>("LoseDialog", dialog =>
            {
                Buttons(dialog, dialog.gameObject, "CloseButton", "FreeButton");
                // The progress bar gets its own ProgressImage before it is bound, so the dialog's
                // field holds a bar that is already wired.
                MgtProgressBarController progressBar = Add<MgtProgressBarController>(dialog, "ProgressBar");
                TestGame.Set(progressBar, "ProgressImage", Add<Image>(progressBar, "ProgressImage"));
                Field(dialog, "ProgressBar", progressBar);
            });
            // The banner registers a plain DialogController and adds a
            // NotificationBannerUIController beside it on the same root, with its Text field set
            // to a child text.
            Register<DialogController>("NotificationBanner", dialog =>
                TestGame.Set(dialog.gameObject.AddComponent<NotificationBannerUIController>(), "Text", Add<Text>(dialog, "Text")));
            // The touch blocker needs no parts, so its callback is empty and the prefab holds only
            // the controller.
            Register<BlockingDialogController>("TransparentTouchBlocker", dialog => { });
        }

        /// <summary>
        /// The open dialog's button of that name.
        /// </summary>
        public static DialogActionButton Button(string name)
        {
            // Only dialogs under the container are searched, and the first name match in hierarchy
            // order wins. If two open dialogs both have a CloseButton, the earlier one is
            // returned.
            foreach (DialogActionButton button in MainSceneGuiController.Instance.DialogContainer.GetComponentsInChildren<DialogActionButton>())
            {
                if (button.name == name)
                {
                    return button;
                }
            }
            // It throws instead of returning null, so a test that names a button the open dialogs
            // lack fails here, at the lookup.
            throw new InvalidOperationException("No open dialog has the button " + name);
        }

        /// <summary>
        /// Presses the open dialog's button of that name, as a touch does.
        /// </summary>
        public static void Click(string name)
        {
            // Button runs first, so pressing a missing button throws before any click is sent.
            EngineHost.Click(Button(name).gameObject);
        }

        private static void Register<TController>(string dialogName, Action<TController> build) where TController : DialogController
        {
            // The prefab is built inactive, so the controller and its parts get no Awake or
            // OnEnable while build is still wiring their fields.
            GameObject prefab = new GameObject(dialogName);
            prefab.SetActive(false);
            build(prefab.AddComponent<TController>());
            EngineHost.RegisterResource("UI/Dialogs/" + dialogName, prefab);
            // It is activated only after registration, so copies made from the resource start
            // active.
            prefab.SetActive(true);
        }

        /// <summary>
        /// Returning the value lets a caller bind a field and keep the new part in a single
        /// expression.
        /// </summary>
        private static T Field<T>(Component target, string field, T value)
        {
            TestGame.Set(target, field, value);
            return value;
        }

        private static T Add<T>(Component parent, string name) where T : Component
        {
            // The child takes the given name, which for buttons is the field name that Button
            // matches.
            return MainScene.Child(parent.gameObject, name).AddComponent<T>();
        }

        /// <summary>
        /// Each field name is used both as the child object's name and as the dialog field the new
        /// DialogActionButton is assigned to.
        /// </summary>
        private static void Buttons(Component dialog, GameObject parent, params string[] fields)
        {
            foreach (string field in fields)
            {
                Field(dialog, field, MainScene.Child(parent, field).AddComponent<DialogActionButton>());
            }
        }
    }
}
