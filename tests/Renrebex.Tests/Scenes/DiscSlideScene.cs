/*
 * Builds the gameplay scene "DiscSlide" as the scene holds it, each time it loads: the cameras, the
 * disc-slide MiniGameController with its GUI, and the GameController with every controller, pool
 * and prefab its serialized fields reference (pog with colliders, body, jelly, mariachi, oil,
 * rocket and ice parts; the pickups, barrier wall, mariachi costume and tutorial hands), the moves
 * UI, sounds (blank audio data) and effects. Art is blank; prefabs are assets (no messages).
 * Use: TestGame.Boot(() => { MainScene.Build(); DiscSlideScene.Register(); }) and start a level;
 * the objects are then reached through GameController.Instance. A part is named after its field.
 */
using System.Collections.Generic;
using Renrebex.Audio;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGame.ItemsPool;
using Renrebex.Sequencer;
using Renrebex.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Level = Renrebex.MiniGameTemplate.Level;

namespace Renrebex.Tests
{
    public static class DiscSlideScene
    {
        /// <summary>
        /// Only the scene-load hook is set here; the objects are built again on each load of the
        /// DiscSlide level's scene.
        /// </summary>
        public static void Register()
        {
            TestGame.OnSceneLoad(Level.DiscSlide.Name, Build);
        }

        public static void Build()
        {
            GameObject scene = new GameObject("DiscSlide");
            // The whole scene stays inactive until the end of Build, so no component runs Awake or
            // OnEnable before every field it reads is set.
            scene.SetActive(false);
            // The third argument is the tag, so this camera is tagged MainCamera.
            Camera camera = MainScene.Child(scene, "Main Camera", "MainCamera").AddComponent<Camera>();
            // At z = -10 the camera sits behind the z = 0 plane that the other parts are placed
            // on.
            camera.transform.position = new Vector3(0, 0, -10);
            CameraShake shake = camera.gameObject.AddComponent<CameraShake>();
            // The UI camera is not bound to any field here; it is passed to BuildUi, which hands
            // it to the UI and extra-moves controllers.
            Camera uiCamera = Part<Camera>(scene, null, "UiCamera");

            GameObject root = MainScene.Child(scene, "GameController");
            GameController game = root.AddComponent<GameController>();
            // CameraController and the CameraShake share the camera's object, not a child.
            game.CameraController = camera.gameObject.AddComponent<CameraController>();
            // The background hangs under the scene, not under the GameController; its Graphics
            // renderer is created later by the BuildVfx call.
            game.BackgroundController = Part<BackgroundController>(scene, null, "Background");
            game.PlayerController = Part<PlayerController>(root, null, "PlayerController");
            game.LevelGenerator = Part<LevelGenerator>(root, null, "LevelGenerator");
            game.IndicatorController = Part<IndicatorController>(root, null, "Indicator");
            TestGame.Set(game.IndicatorController, "Arrow", MainScene.Child(game.IndicatorController.gameObject, "Arrow"));
            game.TouchController = Part<TouchController>(root, null, "TouchController");
            TestGame.Set(game.TouchController, "Camera", camera);
            TestGame.Set(game.TouchController, "Indicator", game.IndicatorController);
            game.SoundController = BuildSounds(root);
            // The chained assignment stores the tutorial in the game controller and keeps a local
            // for wiring its prefabs and curve.
            TutorialController tutorial = game.TutorialController = Part<TutorialController>(root, null, "TutorialController");
            TestGame.Set(tutorial, "TutorialHandPrefab", Prefab(Asset("TutorialHand")));
            GameObject handPressed = Asset("TutorialHandPressed");
            // The Finger renderer is added before Prefab activates the asset, so it is part of the
            // registered prefab.
            Renderer(handPressed, "Finger");
            TestGame.Set(tutorial, "TutorialHandPressedPrefab", Prefab(handPressed));
            TestGame.Set(tutorial, "HandHolder", MainScene.Child(root, "HandHolder"));
            TestGame.Set(tutorial, "PullCurve", Linear());
            // Renderer creates a Graphics child under the background, and that renderer becomes
            // the VFX controller's background renderer.
            game.VfxController = BuildVfx(root, shake, Renderer(game.BackgroundController.gameObject, "Graphics"));
            game.MariachiCostumePS = Part<ParticleSystem>(root, null, "MariachiCostumePS");
            game.ScreenDimmerAnimator = Part<Animator>(root, null, "ScreenDimmer");
            ChromaticAbberation aberration = game.ChromaticAbberation = Part<ChromaticAbberation>(root, null, "ChromaticAbberation");
            TestGame.Set(aberration, "chromaticAbberationShader", Shader.Find("ChromaticAbberation"));
            TestGame.Set(aberration, "mainCamera", camera);
            // The RawImage is a child of the aberration object, bound to its postProcessImage
            // field.
            Part<RawImage>(aberration.gameObject, aberration, "postProcessImage");
            TestGame.Set(aberration, "trailMaterial", new Material(Shader.Find("Trail")));
            game.BubblesEndLevelMaterial = new Material(Shader.Find("Bubbles"));
            TestGame.Set(game, "DebugControllerPrefab", MainScene.DebugPrefab);
            game.LaunchForceCurve = Linear();
            game.minX = -2.5f;
            game.maxX = 2.5f;
            game.minY = -4f;
            game.maxY = 4f;
            game.LevelTransitionType = LevelTransition.LevelTree;

            // The pog controller becomes both the game's pogPrefab and the pool's prefab, so both
            // refer to the same asset.
            game.PogsPool = Pool<PogsPool>(root, game.pogPrefab = BuildPog());
            PickupSplitterController splitter = Pickup<PickupSplitterController>("PickupSplitter", Tags.PickupSplitter);
            // A pickup's only child is the Graphics renderer that Pickup created, so GetChild(0)
            // puts the float effect and eye animation on the graphics.
            TestGame.Set(splitter, "FloatEffect", splitter.transform.GetChild(0).gameObject.AddComponent<FloatEffect>());
            splitter.transform.GetChild(0).gameObject.AddComponent<SplitterEyeAnimationController>();
            // The splitter pickup is also the game's pickupPrefab.
            game.PickupsSplitterPool = Pool<PickupsSplitterPool>(root, game.pickupPrefab = splitter);
            game.PickupsMariachiPool = Pool<PickupsMariachiPool>(root, Pickup<PickupMariachiController>("PickupMariachi", Tags.PickupMariachi));
            game.PickupsOilPool = Pool<PickupsOilPool>(root, Pickup<PickupOilController>("PickupOil", Tags.PickupOil));
            game.PickupsRocketPool = Pool<PickupsRocketPool>(root, Pickup<PickupRocketController>("PickupRocket", Tags.PickupRocket));
            game.MariachiCostumePool = Pool<MariachiCostumePool>(root, BuildCostume());
            // The wall is tagged BarrierWall and gets its controller and box collider before
            // Prefab turns it into an asset.
            GameObject wall = Asset("BarrierWall", Tags.BarrierWall);
            BarrierWallController wallController = wall.AddComponent<BarrierWallController>();
            wallController.ObjectCollider = wall.AddComponent<BoxCollider2D>();
            Prefab(wall);
            game.BarrierWallPool = Pool<BarrierWallPool>(root, wallController);

            UIController gui;
            // BuildUi returns the MyUiController and hands back the UIController on the same
            // canvas through gui, which the MiniGameController takes below.
            game.MyUiController = BuildUi(scene, camera, uiCamera, out gui);
            MiniGameController miniGame = MainScene.Child(scene, "MiniGameController").AddComponent<MiniGameController>();
            TestGame.Set(miniGame, "GameController", game);
            // A one-second game-over delay.
            miniGame.GameOverDelay = 1f;
            miniGame.Gui = gui;
            // Activating the root is the step that lets every component in the scene start, now
            // that all references are in place.
            scene.SetActive(true);
        }

        private static SoundController BuildSounds(GameObject parent)
        {
            SoundController sounds = Part<SoundController>(parent, null, "SoundController");
            // There are eighteen sound names. Each becomes a child AudioEventObject named after,
            // and bound to, the SoundController field of that name, with empty audio data.
            foreach (string sound in new[] { "StretchPog", "ShootPog", "MergePogPog", "MergeLastPog", "MergeCombo",
                "CollidePogPog", "CollidePogWall", "CollidePogIce", "CollidePogIceBreak", "SplitPog", "LevelStart",
                "LevelComplete", "MovesLeft3", "MovesLeft2", "MovesLeft1", "HitOil", "HitChilli", "MariachiEnd" })
            {
                TestGame.Set(Part<AudioEventObject>(sounds.gameObject, sounds, sound), "Data", new AudioEventData());
            }
            // The mariachi loop data is the only sound data here set to LoopSingle.
            TestGame.Set(sounds, "MariachiLoopData", new AudioEventData { LoopMode = ELoopMode.LoopSingle });
            // The field name is used as it stands.
            TestGame.Set(sounds, "VeclocityVolumeCurve", Linear());
            sounds.BackgroundMusic = new AudioClip();
            return sounds;
        }

        private static VfxController BuildVfx(GameObject parent, CameraShake shake, Renderer background)
        {
            VfxController vfx = Part<VfxController>(parent, null, "VfxController");
            // Five particle systems are created, each a child bound to the VFX field of the same
            // name.
            foreach (string system in new[] { "JellyMergePS", "JellyMergeFinalPS", "JellyIceCrackPS", "JellyIceCrackFinalPS", "Confetti" })
            {
                Part<ParticleSystem>(vfx.gameObject, vfx, system);
            }
            TestGame.Set(vfx, "CameraShake", shake);
            ScreenFlash flash = Part<ScreenFlash>(vfx.gameObject, vfx, "ScreenFlash");
            TestGame.Set(flash, "Curve", Linear());
            // The flash's Image sits on the flash's own object, not on a child.
            TestGame.Set(flash, "Image", flash.gameObject.AddComponent<Image>());
            TestGame.Set(vfx, "backgroundRenderer", background);
            Part<Image>(vfx.gameObject, vfx, "overlayImage");
            // Both curves get separate AnimationCurve instances, because Linear builds a new one
            // on each call.
            foreach (string field in new[] { "screenGlowAnimationCurve", "overlayAlphaAnimationCurve" })
            {
                TestGame.Set(vfx, field, Linear());
            }
            return vfx;
        }

        private static MyUiController BuildUi(GameObject scene, Camera camera, Camera uiCamera, out UIController gui)
        {
            GameObject canvas = MainScene.Child(scene, "Canvas");
            canvas.AddComponent<Canvas>();
            // The reference resolution is 1080 by 1920, a portrait layout.
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
            gui = canvas.AddComponent<UIController>();
            MyUiController ui = canvas.AddComponent<MyUiController>();
            ui.UiCamera = uiCamera;
            ui.LevelDoneBubblesPS = Part<ParticleSystem>(canvas, null, "LevelDoneBubbles");
            // The close button is only an AtlasImage bound to the UI field of that name; it has no
            // button component.
            Part<AtlasImage>(canvas, ui, "CloseButton");
            RectTransform moveBar = Part<RectTransform>(canvas, ui, "MoveBar");
            // The progress bar is a child of the move bar, and its ProgressImage a child of the
            // bar.
            MgtProgressBarController bar = Part<MgtProgressBarController>(moveBar.gameObject, ui, "ProgressBar");
            Part<Image>(bar.gameObject, bar, "ProgressImage");
            Part<Text>(moveBar.gameObject, ui, "ProgressBarMovesText");
            ProgressBarPulsateController pulsate = Part<ProgressBarPulsateController>(moveBar.gameObject, ui, "ProgressBarPulsate");
            Part<AtlasImage>(pulsate.gameObject, pulsate, "AlertShine");
            TestGame.Set(pulsate, "ScaleCurve", Linear());
            TestGame.Set(pulsate, "ShineCurve", Linear());

            ExtraMovesController extra = ui.ExtraMovesController = Part<ExtraMovesController>(canvas, null, "ExtraMoves");
            Text extraText = Part<Text>(extra.gameObject, extra, "ExtraMovesText");
            // The Localizer and Animator share the ExtraMovesText object instead of getting their
            // own children.
            TestGame.Set(extra, "Localizer", extraText.gameObject.AddComponent<Localizer>());
            TestGame.Set(extra, "ExtraMovesAnimator", extraText.gameObject.AddComponent<Animator>());
            TestGame.Set(extra, "ExtraMovesLocalizerKey", "discslide.extraMoves");
            Part<Text>(extra.gameObject, extra, "ComboText");
            Part<Animator>(extra.gameObject, extra, "ComboAnimator");
            // This is the canvas object's own RectTransform, used together with the two cameras
            // and the move bar.
            TestGame.Set(extra, "CanvasRectTransform", canvas.GetComponent<RectTransform>());
            TestGame.Set(extra, "MainCamera", camera);
            TestGame.Set(extra, "GuiCamera", uiCamera);
            TestGame.Set(extra, "MovesBarPosition", moveBar);
            TestGame.Set(extra, "ProgressBarPulsateController", pulsate);

            LevelNumberController number = ui.LevelNumberController = Part<LevelNumberController>(canvas, null, "LevelNumber");
            // Five texts are created, each a child of the level-number object bound to the field
            // of that name.
            foreach (string text in new[] { "NewLevelText", "NewLevelLabel", "CurrentLevelText", "CurrentLevelLabel", "TutorialText" })
            {
                Part<Text>(number.gameObject, number, text);
            }
            TestGame.Set(number, "LevelTextAnimator", number.gameObject.AddComponent<Animator>());
            // There are two colors, white and then black.
            TestGame.Set(number, "LevelTextColors", new[] { Color.white, Color.black });
            return ui;
        }

        /// <summary>
        /// The pog prefab: body, solid collider, merge trigger and ice collider on the root, the
        /// touch collider as a child, the graphics with the jelly, and the ice overlay.
        /// </summary>
        private static PogController BuildPog()
        {
            // The pog root is tagged Pog and built inactive through Asset, so its parts take no
            // messages until Prefab at the end.
            GameObject pog = Asset("Pog", Tags.Pog);
            PogController controller = pog.AddComponent<PogController>();
            controller.RigidBody2D = pog.AddComponent<Rigidbody2D>();
            controller.RigidBody2D.drag = 0.5f;
            controller.ObjectCollider = pog.AddComponent<CircleCollider2D>();
            // The root gets two CircleCollider2D components. The first stays solid as
            // ObjectCollider, and the second is made a trigger as ObjectTrigger, so the code tells
            // them apart by field, not by type.
            controller.ObjectTrigger = pog.AddComponent<CircleCollider2D>();
            controller.ObjectTrigger.isTrigger = true;
            TestGame.Set(controller, "IcePolygonCollider", pog.AddComponent<PolygonCollider2D>());
            // The touch collider is a child tagged PogTouch, with a radius of 0.7.
            controller.TouchCollider = Part<CircleCollider2D>(pog, null, "TouchCollider", Tags.PogTouch);
            ((CircleCollider2D)controller.TouchCollider).radius = 0.7f;

            // Graphics is a child renderer whose object also holds the number text, the splitter
            // state graphics, the jelly and the trail systems.
            controller.Renderer = Renderer(pog, "Graphics");
            GameObject graphics = controller.Renderer.gameObject;
            controller.PogGraphicsTransform = graphics.transform;
            Part<TextMesh>(graphics, controller, "NumberText");
            TestGame.Set(controller, "SplitterStateGraphics", MainScene.Child(graphics, "SplitterStateGraphics"));
            Renderer jelly = Renderer(graphics, "JellyRenderer");
            TestGame.Set(controller, "JellyRenderer", jelly);
            controller.JellySpringController = jelly.gameObject.AddComponent<JellySpringController>();
            // The jelly VFX is wired both ways, to the pog controller and to the spring controller
            // on the same jelly object.
            JellyVfxController vfx = controller.JellyVfxController = jelly.gameObject.AddComponent<JellyVfxController>();
            vfx.PogController = controller;
            vfx.JellySpringController = controller.JellySpringController;
            TestGame.Set(vfx, "JellyRenderer", jelly);
            TestGame.Set(vfx, "glowRenderer", Renderer(graphics, "glowRenderer"));
            // Seven particle systems are created under the graphics and bound to the jelly VFX,
            // not to the pog controller.
            foreach (string system in new[] { "refractionTrailPS", "glowTrailPS", "finalMergePS1", "finalMergePS2", "finalMergePS3", "RocketTrailPS", "RocketShakePS" })
            {
                Part<ParticleSystem>(graphics, vfx, system);
            }
            // The color map has a single entry, for GREEN.
            TestGame.Set(vfx, "pogTypeColorMap", new[] { new PogTypeColorMap { PogType = PogType.GREEN } });

            TestGame.Set(controller, "IceGraphics", Renderer(pog, "IceGraphics"));
            foreach (string textures in new[] { "IceTexturesArray", "IceAlphasArray" })
            {
                // Each field gets its own array of three 1 by 1 textures, so the two arrays share
                // no elements.
                TestGame.Set(controller, textures, new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) });
            }
            foreach (string curve in new[] { "shrinkAnimationCurve", "SplitAnimationCurve", "TouchAnimationCurve" })
            {
                TestGame.Set(controller, curve, Linear());
            }

            // The mariachi, oil and rocket behaviours sit on the pog root, and the loop points
            // each one back at the pog controller.
            controller.MariachiController = pog.AddComponent<MariachiController>();
            controller.OilController = pog.AddComponent<OilController>();
            controller.RocketController = pog.AddComponent<RocketController>();
            foreach (Component part in new Component[] { controller.MariachiController, controller.OilController, controller.RocketController })
            {
                TestGame.Set(part, "PogController", controller);
            }
            // The rocket's maximum velocity is 10 and its force 20.
            TestGame.Set(controller.RocketController, "MaxVelocity", 10f);
            TestGame.Set(controller.RocketController, "RocketForce", 20f);
            TestGame.Set(controller.RocketController, "ShakeCurve", Linear());
            TestGame.Set(controller.RocketController, "OrientCurve", Linear());
            // Prefab comes last, after every part is attached.
            Prefab(pog);
            return controller;
        }

        /// <summary>
        /// Each pickup is tagged, has a trigger circle collider on its root and a Graphics child
        /// renderer, and is made a prefab before it is returned.
        /// </summary>
        private static TPickup Pickup<TPickup>(string name, string tag) where TPickup : PickupController
        {
            GameObject pickup = Asset(name, tag);
            TPickup controller = pickup.AddComponent<TPickup>();
            controller.ObjectCollider = pickup.AddComponent<CircleCollider2D>();
            controller.ObjectCollider.isTrigger = true;
            TestGame.Set(controller, "Renderer", Renderer(pickup, "Graphics"));
            Prefab(pickup);
            return controller;
        }

        private static MariachiCostumeController BuildCostume()
        {
            GameObject costume = Asset("MariachiCostume");
            MariachiCostumeController controller = costume.AddComponent<MariachiCostumeController>();
            // Each costume part is a renderer child, and only its game object is stored.
            controller.Hat = Renderer(costume, "Hat").gameObject;
            controller.Guitar = Renderer(costume, "Guitar").gameObject;
            controller.Mustache = Renderer(costume, "Mustache").gameObject;
            controller.SequencerSequence = costume.AddComponent<SequencerSequence>();
            // The sequence has a single parameter, named "parent".
            TestGame.Set(controller.SequencerSequence, "Parameters",
                new List<SequencerSequence.Parameter> { new SequencerSequence.Parameter { Name = "parent" } });
            Prefab(costume);
            return controller;
        }

        private static TPool Pool<TPool>(GameObject parent, MiniGamePoolObject prefab) where TPool : Renrebex.MiniGame.MiniGamePool
        {
            // The pool object is named after its type, for example "PogsPool", and hangs under the
            // given parent.
            TPool pool = Part<TPool>(parent, null, typeof(TPool).Name);
            pool.Prefab = prefab;
            return pool;
        }

        /// <summary>
        /// A prefab's root with its renderer, built inactive so that its parts take no messages
        /// while it is set up.
        /// </summary>
        private static GameObject Asset(string name, string tag = "Untagged")
        {
            // A null parent makes the asset a root object, outside the inactive scene.
            GameObject asset = MainScene.Child(null, name, tag);
            asset.SetActive(false);
            asset.AddComponent<MeshRenderer>();
            return asset;
        }

        /// <summary>
        /// Makes the object an asset, as a prefab file is: no messages, and it outlives scene loads.
        /// </summary>
        private static GameObject Prefab(GameObject prefab)
        {
            // The resource path is "DiscSlide/" plus the object name. Each asset built here has a
            // different name: Pog, PickupSplitter, PickupMariachi, PickupOil, PickupRocket,
            // MariachiCostume, BarrierWall, TutorialHand and TutorialHandPressed.
            EngineHost.RegisterResource("DiscSlide/" + prefab.name, prefab);
            prefab.SetActive(true);
            return prefab;
        }

        private static Renderer Renderer(GameObject parent, string name)
        {
            // The renderer is never bound to a field; callers that need it store the returned
            // value themselves.
            return Part<MeshRenderer>(parent, null, name);
        }

        /// <summary>
        /// A child object with the component, set as the owner's field of that name if given.
        /// </summary>
        private static T Part<T>(GameObject parent, object owner, string name, string tag = "Untagged") where T : Component
        {
            T part = MainScene.Child(parent, name, tag).AddComponent<T>();
            // A null owner leaves the part unbound, as for the pools, cameras and controllers
            // assigned directly by their callers.
            if (owner != null)
            {
                TestGame.Set(owner, name, part);
            }
            return part;
        }

        private static AnimationCurve Linear()
        {
            // Each call returns a new curve with two keys, from 0 at time 0 to 1 at time 1.
            return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        }
    }
}
