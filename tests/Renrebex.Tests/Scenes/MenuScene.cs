/*
 * Builds the menu scene as the scene holds it, each time "Menu" loads: the MenuUIController on its
 * canvas (with the canvas scaler it reads) and its panels, energy view, timer, energy-full label,
 * UI camera, Go animator, menu music data and the news, remove-ads, settings and preferences
 * buttons, whose clicks call the controller as the scene's button events do. A test registers it
 * from TestGame.Boot's setup: TestGame.Boot(MenuScene.Register). TopPanel, AdButtons and Button
 * serve the other screens too.
 */
using Renrebex.Audio;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Renrebex.Tests
{
    public static class MenuScene
    {
        // One music asset for every load of the scene.
        private static readonly AudioEventData MenuMusic = new AudioEventData { Clips = new[] { new AudioClip() } };

        public static void Register()
        {
            TestGame.OnSceneLoad(Level.Menu.Name, () => Build());
        }

        public static MenuUIController Build()
        {
            GameObject canvas = new GameObject("MenuCanvas");
            canvas.SetActive(false);
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
            MenuUIController menu = canvas.AddComponent<MenuUIController>();
            TopPanel(canvas, menu);
            TestGame.Set(menu, "UiCamera", MainScene.Child(canvas, "UiCamera").AddComponent<Camera>());
            Button go = Button(canvas, "GoButton", menu.OnButtonGo);
            TestGame.Set(menu, "GoButtonAnimator", go.gameObject.AddComponent<Animator>());
            TestGame.Set(menu, "MenuBackgroundMusicData", MenuMusic);
            AdButtons(canvas, menu, menu.OnGridButton, menu.RemoveADS);
            Button(canvas, "SettingsButton", menu.ShowSettings);
            Button(canvas, "PreferencesButton", menu.OnButtonPreferences);
            canvas.SetActive(true);
            return menu;
        }

        /// <summary>
        /// A screen's top panel: the energy view, the refill timer and the energy-full label.
        /// </summary>
        public static GameObject TopPanel(GameObject canvas, Component screen)
        {
            GameObject topPanel = MainScene.Child(canvas, "TopPanel");
            TestGame.Set(screen, "TopPanel", topPanel.AddComponent<RectTransform>());
            TestGame.Set(screen, "EnergyUiController", EnergyView(topPanel));
            EnergyTimeController timer = MainScene.Child(topPanel, "EnergyTimer").AddComponent<EnergyTimeController>();
            TestGame.Set(timer, "TimeText", MainScene.Child(timer.gameObject, "TimeText").AddComponent<Text>());
            TestGame.Set(screen, "EnergyTimer", timer);
            TestGame.Set(screen, "EnergyFull", MainScene.Child(topPanel, "EnergyFull").AddComponent<Text>());
            return topPanel;
        }

        /// <summary>
        /// A screen's news button with its image, and its remove-ads button.
        /// </summary>
        public static void AdButtons(GameObject canvas, Component screen, UnityAction onNews, UnityAction onRemoveAds)
        {
            Button news = Button(canvas, "GridButton", onNews);
            TestGame.Set(screen, "GridButton", news);
            TestGame.Set(screen, "GridButtonImage", MainScene.Child(news.gameObject, "GridButtonImage").AddComponent<RawImage>());
            TestGame.Set(screen, "RemoveAdsButton", Button(canvas, "RemoveAdsButton", onRemoveAds));
        }

        /// <summary>
        /// A button whose click calls the given controller method.
        /// </summary>
        public static Button Button(GameObject parent, string name, UnityAction onClick)
        {
            Button button = MainScene.Child(parent, name).AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// A screen's energy view: an EnergyUiController with its three cells.
        /// </summary>
        public static EnergyUiController EnergyView(GameObject parent)
        {
            EnergyUiController energy = MainScene.Child(parent, "EnergyUi").AddComponent<EnergyUiController>();
            EnergyCellController[] cells = new EnergyCellController[3];
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = EnergyCell(energy.gameObject, "Cell" + i);
            }
            TestGame.Set(energy, "Cells", cells);
            TestGame.Set(energy, "CellScale", 1f);
            return energy;
        }

        /// <summary>
        /// An energy cell with its fill image and animator.
        /// </summary>
        public static EnergyCellController EnergyCell(GameObject parent, string name)
        {
            GameObject cell = MainScene.Child(parent, name);
            cell.AddComponent<RectTransform>();
            EnergyCellController controller = cell.AddComponent<EnergyCellController>();
            TestGame.Set(controller, "FillImage", MainScene.Child(cell, "FillImage").AddComponent<Image>());
            TestGame.Set(controller, "Animator", cell.AddComponent<Animator>());
            return controller;
        }
    }
}
