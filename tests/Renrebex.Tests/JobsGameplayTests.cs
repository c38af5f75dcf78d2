/*
 * One test for each gameplay job (section C of the jobs list): the app starts, a level starts in
 * the gameplay scene (DiscSlideScene), and the job is driven by a touch, an engine message or the
 * game's own calls. The engine simulates no physics, so a test sends the collision messages and
 * stops the discs as the physics would.
 */
using System.Collections.Generic;
using System.Linq;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.Input.Touch;
using Renrebex.MiniGameTemplate.UI.Controller;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Renrebex.Tests
{
    /// <summary>
    /// Each test starts a level with TestGame.Play, or boots the scenes with BootScenes, and then
    /// works on the live GameController through the static helpers below. The engine host advances
    /// only when RunFrame or RunFor is called, so an assertion sees just the state reached by the
    /// frames and seconds run before it.
    /// </summary>
    public class JobsGameplayTests
    {
        /// <summary>
        /// Read from the singleton on every use, so the helpers follow whichever controller the
        /// scene currently holds.
        /// </summary>
        private static GameController Game
        {
            get { return GameController.Instance; }
        }

        /// <summary>
        /// Copies the pool's spawned items at call time. The list does not update when discs merge
        /// or split, so tests call Pogs() again after a reset or a split.
        /// </summary>
        private static List<PogController> Pogs()
        {
            return Game.PogsPool.SpawnedItems.Cast<PogController>().ToList();
        }

        /// <summary>
        /// Resolves a slash path from the controller's parent, the root that holds Canvas and
        /// GameController, e.g. "Canvas/MoveBar/ProgressBarMovesText". A path that is not found
        /// makes Find return null and the test fails.
        /// </summary>
        private static T Part<T>(string path) where T : Component
        {
            return Game.transform.parent.Find(path).GetComponent<T>();
        }

        // Lets go of a disc pulled back the longest launch distance, as TouchController does.
        private static void Flick(PogController pog)
        {
            // The release point lies straight below the disc, so the launch goes straight up.
            // Job20 relies on this when it checks velocity.x near zero.
            Game.OnPogRelease(pog, pog.transform.position + Vector3.down * Game.MaxLaunchDistance);
        }

        // Sends a physics message to a disc, in a frame of its own.
        private static void Hit(Item item, string message, object argument)
        {
            // The frame run first lets the previous step, such as a flick's velocity, take effect
            // before the handler receives the message.
            EngineHost.RunFrame();
            item.gameObject.SendMessage(message, argument);
        }

        private static void Merge(PogController pog, PogController other)
        {
            // Sends the other disc's trigger collider, which is how a merge is reached. A
            // collision message with a solid collider only bumps (Job21).
            Hit(pog, "OnTriggerEnter2D", other.ObjectTrigger);
        }

        // Levels have endless moves (meant), so the level is left one; a flick uses it, the discs
        // come to rest and the moves check runs.
        private static void RunOutOfMoves()
        {
            // Adds whatever brings the count to exactly one: with 7 moves left it adds -6. Zeroing
            // every velocity then stands in for the physics bringing the discs to rest, and 2.5
            // seconds gives the moves check time to run.
            Game.LevelsController.AddOverflowedExtraMoves(1 - Game.PlayerController.MovesLeft);
            Flick(Pogs()[0]);
            Pogs().ForEach(pog => pog.RigidBody2D.velocity = Vector2.zero);
            EngineHost.RunFor(2.5f);
        }

        [Fact]
        public void Job17_EnteringTheMiniGameStartsTheChosenLevel()
        {
            // Level 2 is the second entry of the zero-based config, Levels[1], which is what the
            // assertion expects.
            Main main = TestGame.Play(2);

            Assert.Same(main.GameStateManager.MiniGameState, main.GameStateManager.CurrentState);
            Assert.Same(main.MiniGameStateManager.MiniGamePlayState, main.MiniGameStateManager.CurrentState);
            Assert.False(MiniGameController.Instance.IsTutorialPhase);
            Assert.Same(main.LevelsManager.LevelsConfig.Levels[1], Game.LevelsController.CurrentLevelData);
            Assert.Equal(4, Game.PogsPool.NrSpawnedItems);
            Assert.NotNull(Game.SoundController.transform.Find("LevelStart").GetComponentInChildren<Renrebex.Audio.AudioEvent>());
        }

        [Fact]
        public void Job18_LevelsArePlacedGeneratedOrPreset()
        {
            // Level 4 is preset: its colours, disc positions and one pickup of each kind are
            // fixed, so exact values can be asserted.
            Main main = TestGame.Play(4);
            List<PogController> pogs = Pogs();
            Assert.Equal(new[] { PogType.PURPLE, PogType.PURPLE, PogType.TURQUOISE, PogType.TURQUOISE }, pogs.Select(pog => pog.CurrentPogType));
            Assert.Equal(new Vector3(0, -3, 0), pogs[2].transform.position);
            Assert.Equal(new[] { 1, 1, 1 }, new PickupsPool[] { Game.PickupsSplitterPool, Game.PickupsMariachiPool, Game.PickupsRocketPool }.Select(pool => pool.NrSpawnedItems));
            Assert.Equal(new Vector3(1.5f, 1.5f, 1), Game.PickupsOilPool.SpawnedItems.Single().transform.localScale);

            // Level 5 holds barrier walls. The wall order follows the pool's spawn order.
            Game.LevelsController.CurrentPlayingLevel = 5;
            Game.ResetLevel();
            List<BarrierWallController> walls = Game.BarrierWallPool.SpawnedItems.Cast<BarrierWallController>().ToList();
            Assert.Equal(new[] { BarrierWallType.Large, BarrierWallType.Medium, BarrierWallType.Small, BarrierWallType.ConnectionPiece },
                walls.Select(wall => wall.Type));
            // The last argument is a precision of one decimal digit, so 45 ± 0.05 degrees passes.
            Assert.Equal(45f, walls[3].transform.eulerAngles.z, 1);

            // A random level: three colours of two to four discs, one iced, and a splitter, on the field.
            Game.LevelsController.CurrentPlayingLevel = 3;
            // A reset regenerates level 3 at random, so the assertions below check ranges and
            // counts, not positions.
            Game.ResetLevel();
            pogs = Pogs();
            Assert.All(pogs.GroupBy(pog => pog.CurrentPogType), colour => Assert.InRange(colour.Count(), 2, 4));
            Assert.Equal(3, pogs.Select(pog => pog.CurrentPogType).Distinct().Count());
            // Exactly one disc is iced, and its ice level is 3.
            Assert.Equal(new[] { 3 }, pogs.Where(pog => pog.IsIce).Select(pog => pog.IceLevel));
            Assert.Equal(1, Game.PickupsSplitterPool.NrSpawnedItems);

            // Asked for more discs than its colours can hold, it stops with every colour full.
            Game.LevelsController.CurrentLevelData.AmountMin = Game.LevelsController.CurrentLevelData.AmountMax = 13;
            // The reset runs on a background thread. If generation never finishes, Join gives up
            // after five seconds and the test fails instead of hanging, and IsBackground lets the
            // process exit anyway.
            System.Threading.Thread reset = new System.Threading.Thread(Game.ResetLevel) { IsBackground = true };
            reset.Start();
            Assert.True(reset.Join(5000));
            // Three colours of at most four discs each hold 12, so a request for 13 stops at 12.
            Assert.Equal(12, Game.PogsPool.NrSpawnedItems);

            // With the tutorial not done, a reset places only the two tutorial discs, at x = -1
            // and x = 1.
            main.UserState.TutorialDone = false;
            Game.ResetLevel();
            Assert.Equal(new[] { new Vector3(-1, 0, 0), new Vector3(1, 0, 0) }, Pogs().Select(pog => pog.transform.position));
        }

        [Fact]
        public void Job19_EndlessLevelsFollowTheAuthoredOnes()
        {
            Main main = TestGame.Play(1);
            LevelsConfig config = main.LevelsManager.LevelsConfig;
            int authored = main.LevelsManager.LevelCount;

            // Past the authored levels, rounds of every ordinary level, shuffled, with a killer
            // level in every fifth slot.
            List<LevelData> endless = Enumerable.Range(authored, 20).Select(config.GetLevelData).ToList();
            // Across twenty slots, indices 4, 9, 14 and 19 must be killer levels (rank 4) and
            // every other slot ordinary.
            Assert.Equal(Enumerable.Range(0, 20).Select(i => i % 5 == 4), endless.Select(level => level.KillerLevelRank == 4));
            List<string> ordinary = config.Levels.Where(level => level.KillerLevelRank != 4).Select(level => level.LevelName).ToList();
            List<string> rounds = endless.Where(level => level.KillerLevelRank != 4).Select(level => level.LevelName).ToList();
            // Sorting the names makes the check order-free: the first round and then the second
            // each hold every ordinary level exactly once, in whatever shuffle.
            Assert.Equal(ordinary.OrderBy(name => name), rounds.Take(ordinary.Count).OrderBy(name => name));
            Assert.Equal(ordinary.OrderBy(name => name), rounds.Skip(ordinary.Count).Take(ordinary.Count).OrderBy(name => name));

            // Without killer levels, the rounds hold the ordinary levels alone.
            LevelsConfig plain = ScriptableObject.CreateInstance<LevelsConfig>();
            // This config keeps only the ordinary levels, so any endless index must come from
            // them.
            plain.Levels = config.Levels.Where(level => level.KillerLevelRank != 4).ToList();
            // Index Count + 4 lies past the authored levels, in the endless range.
            Assert.Contains(plain.GetLevelData(plain.Levels.Count + 4), plain.Levels);

            // The game plays them in that order.
            Game.LevelsController.CurrentPlayingLevel = authored + 5;
            // Playing levels count from one, so level authored + 5 reads GetLevelData(authored +
            // 4). That is endless[4], the first killer slot.
            Game.StartLevel();
            Assert.Same(endless[4], Game.LevelsController.CurrentLevelData);
            // Eight to twelve discs is what this level's generation produces here.
            Assert.InRange(Game.PogsPool.NrSpawnedItems, 8, 12);
            // NoTransition makes LevelDone load the next level in place. After 2.1 seconds the
            // user level and the level data have both moved on by one.
            Game.LevelTransitionType = LevelTransition.NoTransition;
            Game.LevelDone();
            EngineHost.RunFor(2.1f);
            Assert.Equal(authored + 6, Game.LevelsController.CurrentUserLevel);
            Assert.Same(endless[5], Game.LevelsController.CurrentLevelData);
        }

        [Fact]
        public void Job20_FlickingADiscWithATouchLaunchesIt()
        {
            TestGame.Play(2);
            PogController pog = Pogs()[2];
            int moves = Game.PlayerController.MovesLeft;

            // A 0.3 pull is no longer than MinLaunchDistance. The release launches nothing and
            // spends no move.
            Drag(pog, 0.3f);
            Assert.Equal(Vector2.zero, pog.RigidBody2D.velocity);
            Assert.Equal(moves, Game.PlayerController.MovesLeft);

            Drag(pog, 0.8f);
            Assert.Equal(moves - 1, Game.PlayerController.MovesLeft);
            // The x velocity must be zero to three decimals, since the pull was straight down.
            Assert.Equal(0, pog.RigidBody2D.velocity.x, 3);
            // The expected speed is MaxLaunchForce times one fixed step, compared to one decimal.
            Assert.Equal(Game.MaxLaunchForce * Time.fixedDeltaTime, pog.RigidBody2D.velocity.y, 1);
            // Once the finger lifts, the aim indicator hides.
            Assert.False(Game.IndicatorController.gameObject.activeSelf);
        }

        // Touches the disc, pulls the finger down by the distance and lets go.
        private static void Drag(PogController pog, float distance)
        {
            Vector3 from = pog.transform.position;
            // A Began touch on the disc's centre makes it the pressed disc. The Moved touch then
            // sets the pull.
            Touch(from, TouchPhase.Began);
            Touch(from + Vector3.down * distance, TouchPhase.Moved);
            Assert.Same(pog, Game.TouchController.PressedPogController);
            // The indicator shows only for pulls longer than MinLaunchDistance. This holds for
            // both 0.3 and 0.8.
            Assert.Equal(distance > Game.MinLaunchDistance, Game.IndicatorController.gameObject.activeSelf);
            Touch(from + Vector3.down * distance, TouchPhase.Ended);
        }

        private static void Touch(Vector3 world, TouchPhase phase)
        {
            Vector3 viewport = Camera.main.WorldToViewportPoint(world);
            // A world point becomes viewport coordinates in 0..1, then pixels scaled by the screen
            // size, which is the space touches report in.
            EngineHost.SetTouches(new UnityEngine.Touch { position = new Vector2(viewport.x * Screen.width, viewport.y * Screen.height), phase = phase });
            EngineHost.RunFrame();
        }

        [Fact]
        public void Job21_MergingDiscsGivesComboMovesAndEndsTheLevel()
        {
            // In level 9, pogs[0] to pogs[3] share one colour and pogs[4] and pogs[5] another,
            // which the merge counts below rely on.
            Main main = TestGame.Play(9);
            List<PogController> pogs = Pogs();
            // The flick opens a move, so the merges that follow count toward that move's combo.
            Flick(pogs[0]);
            int moves = Game.PlayerController.MovesLeft;
            Transform view = Camera.main.transform;
            // The camera is moved off the origin so the test can tell that the shake returns it to
            // this position and not to zero.
            view.localPosition = new Vector3(1, 2, -10);
            // The shake's duration and magnitude are set through the named fields so the timing
            // and range below are known.
            TestGame.Set(view.GetComponent<CameraShake>(), "shakeDuration", 0.5f);
            TestGame.Set(view.GetComponent<CameraShake>(), "shakeMagnitude", 0.1f);

            // Another colour only bumps. Three merges of a colour in one move make a combo; the
            // last two merge with the final effects.
            Hit(pogs[0], "OnCollisionEnter2D", new Collision2D(pogs[4].ObjectCollider));
            // A collision with the other colour merges nothing, and all six discs stay.
            Assert.Equal(6, Game.PogsPool.NrSpawnedItems);
            Merge(pogs[0], pogs[1]);
            Merge(pogs[0], pogs[2]);
            // Two merges in the move give no bonus yet.
            Assert.Equal(moves, Game.PlayerController.MovesLeft);
            Merge(pogs[0], pogs[3]);
            // The third merge in the same move is the combo and adds one move. Two discs of the
            // other colour remain.
            Assert.Equal(moves + 1, Game.PlayerController.MovesLeft);
            Assert.Equal(2, Game.PogsPool.NrSpawnedItems);
            // The final-merge particle effect plays on the disc absorbed last.
            Assert.True(pogs[3].GetComponentsInChildren<ParticleSystem>().Single(ps => ps.name == "finalMergePS1").isPlaying);
            // The camera shakes around where it stands, a second shake over the first too, and
            // comes back there.
            EngineHost.RunFrames(5);
            // A second shake starts while the first may still run.
            Game.VfxController.StartCameraShake();
            EngineHost.RunFrame();
            // With magnitude 0.1 the camera stays within ±0.1 of (1, 2).
            Assert.InRange(view.localPosition.x, 0.9f, 1.1f);
            Assert.InRange(view.localPosition.y, 1.9f, 2.1f);
            EngineHost.RunFor(1.1f);
            // After both shakes end, the position is restored exactly.
            Assert.Equal(new Vector3(1, 2, -10), view.localPosition);
            Assert.Equal("+1 moves", Part<Text>("Canvas/ExtraMoves/ExtraMovesText").text);

            Flick(pogs[4]);
            Merge(pogs[4], pogs[5]);
            // Merging the last pair empties the field. This completes level 9, and the user level
            // becomes 10.
            Assert.Equal(0, Game.PogsPool.NrSpawnedItems);
            Assert.Equal(10, main.UserState.UserLevel);
        }

        [Fact]
        public void Job22_PickupsSplitDanceOilAndRocket()
        {
            TestGame.Play(4);
            List<PogController> pogs = Pogs();
            PogController pog = pogs[3];
            Collider2D oil = Game.PickupsOilPool.SpawnedItems[0].GetComponent<Collider2D>();
            Hit(pog, "OnTriggerEnter2D", oil);
            // Entering oil switches the disc to the oil drag. Leaving it restores the default
            // drag.
            Assert.Equal(pog.OilController.OilDrag, pog.RigidBody2D.drag);
            Hit(pog, "OnTriggerExit2D", oil);
            Assert.Equal(pog.DefaultDrag, pog.RigidBody2D.drag);

            // A splitter lets a disc at rest pass and splits a moving one.
            Collider2D splitter = Game.PickupsSplitterPool.SpawnedItems[0].GetComponent<Collider2D>();
            // The disc is at rest here, so the splitter lets it pass and the count stays at four.
            Hit(pog, "OnTriggerEnter2D", splitter);
            Flick(pog);
            Hit(pog, "OnTriggerEnter2D", splitter);
            // The split adds the fifth disc. The two halves leave with opposite x velocities.
            PogController half = Pogs()[4];
            Assert.True(pog.IsSplitted && half.IsSplitted && Pogs().Count == 5);
            Assert.True(pog.RigidBody2D.velocity.x > 0 && half.RigidBody2D.velocity.x < 0);

            // A rocket shakes the disc, then flies it on at full speed.
            Flick(pogs[0]);
            Hit(pogs[0], "OnTriggerEnter2D", Game.PickupsRocketPool.SpawnedItems[0].GetComponent<Collider2D>());
            // Drag 50 holds the disc in place while the rocket shakes it.
            Assert.True(pogs[0].RocketController.IsRocket && pogs[0].RigidBody2D.drag == 50);
            EngineHost.RunFor(2.1f);
            Assert.Equal(pogs[0].DefaultDrag, pogs[0].RigidBody2D.drag);
            // After the shake, drag returns to default and the disc flies at (0, 10).
            Assert.Equal(new Vector2(0, 10), pogs[0].RigidBody2D.velocity);

            // A mariachi sets the discs of its colour dancing and holds everything else.
            Flick(pogs[1]);
            Hit(pogs[1], "OnTriggerEnter2D", Game.PickupsMariachiPool.SpawnedItems[0].GetComponent<Collider2D>());
            // Only discs of the mariachi disc's colour dance. pogs[2] is of another colour and
            // stays inactive.
            Assert.True(Game.IsInMariachiState && pogs[0].MariachiController.IsActive && !pogs[2].MariachiController.IsActive);
            Assert.Same(pogs[1], MariachiController.MasterMariachi);
            Assert.Equal(Vector2.zero, pogs[1].RigidBody2D.velocity);
            // The mariachi pickup is used up on contact.
            Assert.Equal(0, Game.PickupsMariachiPool.NrSpawnedItems);

            // A dancer that stops while the dance goes on is out of it through pause and resume.
            pogs[0].MariachiController.SetMariachiState(false);
            // A pause and resume re-applies each dancer's state, so a dancer stopped during the
            // dance ends up out of it.
            Game.SetPaused(true);
            Game.SetPaused(false);
            Assert.False(pogs[0].MariachiController.IsActive);
        }

        [Fact]
        public void Job23_FastHitsBreakTheIce()
        {
            TestGame.Play(2);
            PogController ice = Pogs()[1], pog = Pogs()[2];
            // The collision reports the iced disc's polygon collider as the thing hit.
            Collision2D hit = new Collision2D(ice.GetComponent<PolygonCollider2D>());

            // The disc is at rest, so the hit is too slow to crack the ice.
            Hit(pog, "OnCollisionExit2D", hit);
            Assert.Equal(2, ice.IceLevel);
            Flick(pog);
            float speed = pog.RigidBody2D.velocity.magnitude;
            Hit(pog, "OnCollisionExit2D", hit);
            Assert.Equal(1, ice.IceLevel);
            // A cracking hit halves the hitter's speed. The magnitude is compared to three
            // decimals.
            Assert.Equal(speed / 2, pog.RigidBody2D.velocity.magnitude, 3);
            Hit(pog, "OnCollisionExit2D", hit);
            Assert.False(ice.IsIce);
            // Broken ice leaves the disc playable: its collider and trigger are both enabled
            // again.
            Assert.True(ice.ObjectCollider.enabled && ice.ObjectTrigger.enabled);
            // The final crack effect emits 30 particles.
            Assert.Equal(30, Part<ParticleSystem>("GameController/VfxController/JellyIceCrackFinalPS").particleCount);
        }

        [Fact]
        public void Job24_MovesAreShownAndRunningOutOpensTheLoseDialog()
        {
            Main main = TestGame.Play(2);
            Text moves = Part<Text>("Canvas/MoveBar/ProgressBarMovesText");
            Behaviour shine = Part<Renrebex.UI.AtlasImage>("Canvas/MoveBar/ProgressBarPulsate/AlertShine");
            // Sets the level to exactly five moves left, whatever its configured count.
            Game.LevelsController.AddOverflowedExtraMoves(5 - Game.PlayerController.MovesLeft);

            Flick(Pogs()[0]);
            Assert.Equal("4", moves.text);
            Assert.False(shine.enabled);
            Flick(Pogs()[0]);
            Assert.Equal("3", moves.text);
            // At three moves left, the move bar's alert shine turns on. At four it was still off.
            Assert.True(shine.enabled);

            RunOutOfMoves();
            Assert.Same(main.DialogStateManager.LoseDialogState, main.DialogStateManager.CurrentState);
        }

        [Fact]
        public void Job25_LevelCompleteStoresTheLevelAndMovesOn()
        {
            Main main = TestGame.Play(2);
            Game.LevelTransitionType = LevelTransition.NoTransition;
            Game.LevelDone();
            // Finishing level 2 stores 3 in all four of the user state's level fields.
            Assert.Equal(new[] { 3, 3, 3, 3 }, new[] { main.UserState.Level, main.UserState.UserLevel,
                main.UserState.CurrentPlayingLevel, main.UserState.LastUnlockedLevelKey });
            // The new level is also reported to the leaderboard.
            Assert.Contains(3, TestGame.Device.LeaderboardScores);
            EngineHost.RunFor(2.1f);
            // Level 3 is Levels[2] in the zero-based config.
            Assert.Same(main.LevelsManager.LevelsConfig.Levels[2], Game.LevelsController.CurrentLevelData);

            Game.LevelTransitionType = LevelTransition.CompletedDialog;
            Game.LevelDone();
            EngineHost.RunFor(2.1f);
            Assert.Same(main.DialogStateManager.LevelComplateDialogState, main.DialogStateManager.CurrentState);
            main.DialogStateManager.CloseCurrentDialogIfPresent();

            Game.LevelTransitionType = LevelTransition.LevelTree;
            // The chromatic-aberration render texture is taken before the transition to the level
            // tree, so its fate can be checked afterwards.
            RenderTexture aberration = TestGame.Get<RenderTexture>(Game.ChromaticAbberation, "chromaticAbberationRT");
            Game.LevelDone();
            EngineHost.RunFor(2.1f);
            Assert.Same(main.GameStateManager.LevelTreeState, main.GameStateManager.CurrentState);
            // A Unity object tests false once destroyed, so this checks that the transition
            // released the texture.
            Assert.False(aberration);
            // Three completions starting from level 2 leave the user state at level 5.
            Assert.Equal(5, main.UserState.Level);
        }

        [Fact]
        public void Job26_GameOverSpendsACellAndOpensTheDialog()
        {
            Main main = TestGame.Play(2);
            TestGame.Device.Online = false;
            RunOutOfMoves();
            EngineHost.RunFor(1.1f);

            // Game over spends exactly one energy cell and counts the loss.
            Assert.Equal(EnergyController.NumOfCells - 1, main.EnergyController.NumOfFullCells);
            Assert.Equal(1, main.UserState.LostCount);
            Assert.Same(main.MiniGameStateManager.MiniGameGameOverState, main.MiniGameStateManager.CurrentState);
            Assert.Same(main.DialogStateManager.GameOverDialogState, main.DialogStateManager.CurrentState);
        }

        [Fact]
        public void Job27_TutorialShowsTheHandRetriesAndFinishes()
        {
            Main main = TestGame.BootScenes();
            // FireAction returns whether the state machine accepted the action.
            Assert.True(main.GameStateManager.FireAction(GameAction.StartTutorial));
            EngineHost.RunFrames(2);
            Transform hands = Game.transform.Find("HandHolder");
            EngineHost.RunFor(1.2f);
            // The hand holder's children show in turn, one every 1.2 seconds.
            Assert.True(hands.GetChild(0).gameObject.activeSelf);
            EngineHost.RunFor(1.2f);
            Assert.True(hands.GetChild(1).gameObject.activeSelf);

            List<PogController> pogs = Pogs();
            Flick(pogs[0]);
            Merge(pogs[0], pogs[1]);
            EngineHost.RunFor(1.1f);
            // After the first tutorial step, the next step's four discs are spawned.
            Assert.Equal(4, Game.PogsPool.NrSpawnedItems);

            // Failing retries the level.
            TestGame.Device.Online = false;
            RunOutOfMoves();
            // In the tutorial, running out of moves resets the level with four discs and opens no
            // lose dialog.
            Assert.Equal(4, Game.PogsPool.NrSpawnedItems);
            Assert.Null(main.DialogStateManager.CurrentState);

            pogs = Pogs();
            Flick(pogs[0]);
            Merge(pogs[0], pogs[1]);
            Flick(pogs[2]);
            Merge(pogs[2], pogs[3]);
            // Finishing both pairs of the step marks the tutorial as done.
            Assert.True(main.UserState.TutorialDone);
        }

        [Fact]
        public void Job28_PauseAndResumeReachTheWholeGame()
        {
            Main main = TestGame.Play(4);
            PogController pog = Pogs()[0];
            Flick(pog);
            Vector2 velocity = pog.RigidBody2D.velocity;
            FloatEffect floating = Game.PickupsSplitterPool.SpawnedItems[0].GetComponentInChildren<FloatEffect>();
            GameObject bar = Part<Transform>("Canvas/MoveBar/ProgressBar").gameObject;

            // Escape acts as the back key and pauses the mini-game.
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrame();
            Assert.Same(main.MiniGameStateManager.MiniGamePauseState, main.MiniGameStateManager.CurrentState);
            Assert.Equal(Vector2.zero, pog.RigidBody2D.velocity);
            Assert.False(floating.enabled || bar.activeSelf);
            // While paused, the touch handler returns false for a game touch.
            Assert.False(Game.TouchController.OnGameTouchEvent(new TouchWrapper(Vector3.zero)));

            // Cancel resumes the game, and the disc gets back the exact velocity it had before the
            // pause.
            Assert.True(main.DialogStateManager.FireAction(DialogAction.Cancel));
            Assert.Equal(velocity, pog.RigidBody2D.velocity);
            Assert.True(floating.enabled && bar.activeSelf);
        }

        [Fact]
        public void Job29_KillerLevelMovesFollowLossesAndTheBonusSwitch()
        {
            Main main = TestGame.Play(3);
            // Level 3 is a killer level, which gives two extra moves when no loss has been
            // counted.
            Assert.Equal(2, Game.LevelsController.MovesModifier);

            main.UserState.LostCount = 1;
            Game.ResetLevel();
            // A single counted loss removes the extra moves.
            Assert.Equal(0, Game.LevelsController.MovesModifier);

            main.UserState.LostCount = 0;
            // The bonus switch is static, so it affects every test that runs after it until it is
            // set back to true.
            DebugController.BonusMovesEnabled = false;
            Game.ResetLevel();
            Assert.Equal(0, Game.LevelsController.MovesModifier);

            // Rank 4 gives its moves on the last unlocked level after running out of hearts.
            DebugController.BonusMovesEnabled = true;
            main.UserState.OutOfHeartsBonusSwitch = true;
            main.UserState.LastUnlockedLevelKey = 6;
            Game.LevelsController.CurrentPlayingLevel = 6;
            Game.ResetLevel();
            // Rank 4 gives three moves when the bonus switch is on and the level played is the
            // last unlocked one.
            Assert.Equal(3, Game.LevelsController.MovesModifier);
        }
    }
}
