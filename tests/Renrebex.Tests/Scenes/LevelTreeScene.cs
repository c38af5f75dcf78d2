/*
 * Builds the level map scene as the scene holds it, each time "LevelTree" loads: the
 * LevelTreeUiController with the scroll view, whose cell prefab is a chunk of ten LevelButtons,
 * Tom with its SequencerSequence ("JellyFrom", "JellyTo" and the landing event), clouds, panels,
 * jelly and buttons; and the info menu (MenuSelectionController, InfoMenuController, link buttons).
 * A test registers it from TestGame.Boot's setup: TestGame.Boot(LevelTreeScene.Register).
 */
using System.Collections.Generic;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.UI;
using Renrebex.MiniGameTemplate.UI.LevelTree;
using Renrebex.MiniGameTemplate.UI.Scrolling.Cells;
using Renrebex.Sequencer;
using Renrebex.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Renrebex.Tests
{
    /// <summary>
    /// Builds the level map scene for tests, and finds its live level buttons. Register makes a
    /// scene load of the level tree call Build, so each load gets a fresh hierarchy. Build creates
    /// the canvas inactive and hands each part to a named member of its controller through
    /// TestGame.Set. It activates the canvas only once every part is wired. The scroll view's cell
    /// prefab comes from ChunkPrefab, which builds ten buttons with BuildLevelButton and registers
    /// the prefab as a resource. LevelButton then searches the built cells for one level's active
    /// button.
    /// </summary>
    public static class LevelTreeScene
    {
        /// <summary>
        /// Height of one chunk cell, in canvas units; Build also sizes the scroll content from it.
        /// </summary>
        public const float ChunkHeight = 1000;

        /// <summary>
        /// Read by index alongside the link names in BuildInfoMenu: 0 Eula, 1 Privacy, 2 Renrebex,
        /// 3 Others. The order must match those names.
        /// </summary>
        public static readonly string[] Urls = { "https://studio.example/eula", "https://studio.example/privacy",
            "https://studio.example", "https://studio.example/games" };

        public static void Register()
        {
            // The lambda drops Build's return value. Each load of the scene builds a new canvas.
            TestGame.OnSceneLoad(Level.LevelTree.Name, () => Build());
        }

        public static LevelTreeUiController Build()
        {
            GameObject canvas = new GameObject("LevelTreeCanvas");
            // Stays inactive while components are added, so none of them wakes before its members
            // are set at the end of Build.
            canvas.SetActive(false);
            Canvas canvasComponent = canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
            LevelTreeUiController tree = canvas.AddComponent<LevelTreeUiController>();
            // The controller's CanvasScale member gets the canvas object itself.
            TestGame.Set(tree, "CanvasScale", canvas);

            InfiniteScrollRect scrollRect = MainScene.Child(canvas, "ScrollView").AddComponent<InfiniteScrollRect>();
            scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
            scrollRect.content = MainScene.Child(scrollRect.gameObject, "Content").AddComponent<RectTransform>();
            // Three chunks tall: 3 × 1000 = 3000 units high and 1080 wide.
            scrollRect.content.sizeDelta = new Vector2(1080, 3 * ChunkHeight);
            TestGame.Set(tree, "ContentVerticalLayoutGroup", scrollRect.content.gameObject.AddComponent<VerticalLayoutGroup>());
            TestGame.Set(tree, "ScrollCanvasGroup", scrollRect.gameObject.AddComponent<CanvasGroup>());
            InfiniteScrollViewController list = MainScene.Child(canvas, "ScrollViewController").AddComponent<InfiniteScrollViewController>();
            TestGame.Set(list, "ScrollRect", scrollRect);
            // ChunkPrefab runs on every Build, so each scene load registers a new prefab under the
            // same resource path.
            TestGame.Set(list, "CellPrefab", ChunkPrefab());
            TestGame.Set(tree, "ScrollViewController", list);

            // Tom sits on the current level's button; its image's grandparent holds it while it jumps.
            GameObject image = MainScene.Child(MainScene.Child(canvas, "TomImageHolder"), "TomImage");
            image.AddComponent<Image>();
            GameObject tom = MainScene.Child(canvas, "Tom");
            tom.AddComponent<RectTransform>();
            // The animation controller and its sequence share the Tom object.
            LevelTreeTomAnimationController tomController = tom.AddComponent<LevelTreeTomAnimationController>();
            SequencerSequence sequence = tom.AddComponent<SequencerSequence>();
            // Two named parameters, JellyFrom and JellyTo, and nothing else is filled in.
            TestGame.Set(sequence, "Parameters", new List<SequencerSequence.Parameter>
            {
                new SequencerSequence.Parameter { Name = "JellyFrom" }, new SequencerSequence.Parameter { Name = "JellyTo" }
            });
            // One event, at time 0.8, naming the landing method SequencerCharacterLandEvents.
            TestGame.Set(sequence, "Events", new List<SequencerSequence.SequenceEvent>
            {
                new SequencerSequence.SequenceEvent { Time = 0.8f, MethodName = "SequencerCharacterLandEvents" }
            });
            TestGame.Set(tomController, "Image", image);
            TestGame.Set(tomController, "Sequencer", sequence);
            TestGame.Set(tree, "TomAnimationController", tomController);

            CloudsController clouds = MainScene.Child(canvas, "Clouds").AddComponent<CloudsController>();
            TestGame.Set(clouds, "Animator", clouds.gameObject.AddComponent<Animator>());
            // The clouds get the same Canvas component that was added to the root.
            TestGame.Set(clouds, "Canvas", canvasComponent);
            TestGame.Set(tree, "CloudsController", clouds);

            GameObject blockTouch = MainScene.Child(canvas, "BlockTouchButton");
            // Starts hidden, before the controller gets it.
            blockTouch.SetActive(false);
            TestGame.Set(tree, "BlockTouchButton", blockTouch);
            RectTransform bottomPanel = MainScene.Child(canvas, "BottomPanel").AddComponent<RectTransform>();
            TestGame.Set(tree, "BottomPanel", bottomPanel);
            // TopPanel also gives the controller its energy view, energy timer and energy-full
            // label, and returns the panel that the settings button goes on.
            GameObject topPanel = MenuScene.TopPanel(canvas, tree);

            GameObject jelly = MainScene.Child(canvas, "Jelly");
            JellyVfxController jellyVfx = jelly.AddComponent<JellyVfxController>();
            TestGame.Set(jellyVfx, "JellyRenderer", jelly.AddComponent<MeshRenderer>());
            TestGame.Set(tree, "JellyVfxController", jellyVfx);
            // JellyMaterial gets the same MeshRenderer that the jelly controller holds as
            // JellyRenderer.
            TestGame.Set(tree, "JellyMaterial", jelly.GetComponent<MeshRenderer>());
            TestGame.Set(tree, "LockBrakeParticleSystem", MainScene.Child(canvas, "LockBrake").AddComponent<ParticleSystem>());

            // The news button calls OnGridButton and the remove-ads button calls RemoveADS, both
            // on this controller.
            MenuScene.AdButtons(canvas, tree, tree.OnGridButton, tree.RemoveADS);
            MenuScene.Button(topPanel, "SettingsButton", tree.ShowSettings);

            // Built while the canvas is still inactive, so the info menu also wakes only at the
            // activation below.
            BuildInfoMenu(canvas);
            canvas.SetActive(true);
            return tree;
        }

        /// <summary>
        /// The live button of the given level.
        /// </summary>
        public static LevelButton LevelButton(int level)
        {
            // Checks every LevelButton found in turn. Only a button whose object is active in the
            // hierarchy counts, so a chunk that is not shown yields nothing. If two live buttons
            // share a level, the first one found is returned.
            foreach (LevelButton button in Object.FindObjectsOfType<LevelButton>())
            {
                if (button.Level == level && button.gameObject.activeInHierarchy)
                {
                    return button;
                }
            }
            // Null when no live button shows the level, for example when its chunk is scrolled out
            // of view.
            return null;
        }

        /// <summary>
        /// Wires the info menu under the canvas: a selection controller with an animator, a touch
        /// blocker and an info button with its selection child, then a content controller holding
        /// the info controller with its four link buttons.
        /// </summary>
        private static void BuildInfoMenu(GameObject canvas)
        {
            GameObject menu = MainScene.Child(canvas, "InfoMenu");
            MenuSelectionController selection = menu.AddComponent<MenuSelectionController>();
            TestGame.Set(selection, "ContentAnimator", menu.AddComponent<Animator>());
            TestGame.Set(selection, "BlockTouchButton", MainScene.Child(menu, "BlockTouchButton").AddComponent<GameActionButton>());
            GameObject infoButton = MainScene.Child(menu, "InfoButton");
            TestGame.Set(selection, "InfoButton", infoButton.AddComponent<GameActionButton>());
            TestGame.Set(selection, "InfoButtonSelection", MainScene.Child(infoButton, "Selection"));
            MenuContentController content = MainScene.Child(menu, "MenuContent").AddComponent<MenuContentController>();
            TestGame.Set(selection, "MenuContentController", content);
            InfoMenuController info = MainScene.Child(content.gameObject, "Info").AddComponent<InfoMenuController>();
            TestGame.Set(content, "InfoMenuController", info);
            // Each name forms two member names, such as EulaButton and EulaUrlString. The loop
            // runs over this array, so Urls needs at least as many entries.
            string[] links = { "Eula", "Privacy", "Renrebex", "Others" };
            for (int i = 0; i < links.Length; i++)
            {
                TestGame.Set(info, links[i] + "Button", MainScene.Child(info.gameObject, links[i] + "Button").AddComponent<GameActionButton>());
                // The address at the same index in Urls, so the names and addresses pair up by
                // order.
                TestGame.Set(info, links[i] + "UrlString", Urls[i]);
            }
        }

        /// <summary>
        /// The chunk cell prefab: ten level buttons, registered as an asset so that only its copies
        /// live in the scene.
        /// </summary>
        private static LevelTreeChunkCellController ChunkPrefab()
        {
            GameObject prefab = new GameObject("LevelTreeChunk");
            // Inactive while it is assembled, so its components don't run before their members are
            // set.
            prefab.SetActive(false);
            prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(1080, ChunkHeight);
            LevelTreeChunkCellController chunk = prefab.AddComponent<LevelTreeChunkCellController>();
            TestGame.Set(chunk, "PreviousLevelRectTransform", MainScene.Child(prefab, "PreviousLevel").AddComponent<RectTransform>());
            TestGame.Set(chunk, "CloudContainerRectTransform", MainScene.Child(prefab, "CloudContainer").AddComponent<RectTransform>());
            // Ten buttons per chunk, as LevelButton0 to LevelButton9, handed over as one array.
            LevelButton[] buttons = new LevelButton[10];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = BuildLevelButton(MainScene.Child(prefab, "LevelButton" + i));
            }
            TestGame.Set(chunk, "LevelButtons", buttons);
            // Registered before it is activated. As an asset it takes no messages, so only the
            // copies the scroll view makes run.
            EngineHost.RegisterResource("LevelTree/LevelTreeChunk", prefab);
            prefab.SetActive(true);
            // The scroll view controller's CellPrefab member receives the chunk controller, not
            // the object.
            return chunk;
        }

        /// <summary>
        /// Builds one level button: its line, its image and click target, its number text, lock,
        /// glow and panel animators, and its special icon with seven states.
        /// </summary>
        private static LevelButton BuildLevelButton(GameObject go)
        {
            LevelButton button = go.AddComponent<LevelButton>();
            GameObject line = MainScene.Child(go, "Line");
            ResizableLine resizableLine = line.AddComponent<ResizableLine>();
            TestGame.Set(resizableLine, "Image", MainScene.Child(line, "LineImage").AddComponent<AtlasImage>());
            TestGame.Set(button, "ResizableLine", resizableLine);
            // The button image's grandparent, the button itself, holds Tom.
            GameObject buttonImage = MainScene.Child(MainScene.Child(go, "Panel"), "ButtonImage");
            TestGame.Set(button, "ButtonImage", buttonImage.AddComponent<AtlasImage>());
            // The click target and the image share one object, under the Panel child.
            TestGame.Set(button, "Button", buttonImage.AddComponent<GameActionButton>());
            TestGame.Set(button, "LevelText", MainScene.Child(go, "LevelText").AddComponent<AtlasInt>());
            GameObject lockImage = MainScene.Child(go, "Lock");
            TestGame.Set(button, "LockImage", lockImage.AddComponent<AtlasImage>());
            TestGame.Set(button, "LockAnimator", lockImage.AddComponent<Animator>());
            TestGame.Set(button, "LevelGlowAnimator", MainScene.Child(go, "Glow").AddComponent<Animator>());
            // The panel animator sits on the button root itself, unlike the lock and glow
            // animators on their children.
            TestGame.Set(button, "LevelPanelAnimator", go.AddComponent<Animator>());
            SpecialIconController special = MainScene.Child(go, "SpecialIcon").AddComponent<SpecialIconController>();
            // Each name makes a child with an image and fills the member named after it plus Icon,
            // such as FrameIcon.
            foreach (string icon in new[] { "Frame", "Mariachi", "Splitter", "Oil", "Rocket", "Ice", "Labyrinth" })
            {
                IconStateController iconState = MainScene.Child(special.gameObject, icon).AddComponent<IconStateController>();
                TestGame.Set(iconState, "Image", iconState.gameObject.AddComponent<Image>());
                TestGame.Set(special, icon + "Icon", iconState);
            }
            TestGame.Set(button, "SpecialIcon", special);
            return button;
        }

    }
}
