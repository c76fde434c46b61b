/*
 * Checks the game's rules directly on its classes, mostly after Play.Game has built a fresh game.
 * Tests cover track walking and line directions, where towers may be built, level tables past
 * their end, scrap subtraction, pause signals, track setup errors and firing before placement.
 * Each rule is exercised at its edge: clamped ends, taken tiles, too little scrap, a second
 * singleton and an empty pool. The failing cases must throw exactly Exception, since Assert.Throws
 * does not accept subclasses.
 */
using System;
using TALRANIA.Game;
using TALRANIA.Game.Towers;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        static Vector2Int V(int x, int y) => new Vector2Int(x, y);

        /// <summary>
        /// Position is compared to three decimal places and direction exactly.
        /// </summary>
        static void At(TrackPoint p, float x, float y, Direction d)
        {
            Assert.Equal(x, p.WorldPosition.x, 3);
            Assert.Equal(y, p.WorldPosition.y, 3);
            Assert.Equal(d, p.Direction);
        }

        /// <summary>
        /// Reads the live count from the game's ScrapManager, so each call sees every change made
        /// so far.
        /// </summary>
        static int Scrap(TowerType type) => ScrapManager.Instance.GetScrapCount(type);

        [Fact]
        public void TrackLerpWalksTheLinesByLengthAndClampsAtTheEnds()
        {
            // Lengths 2 and 6: the first line holds t in [0, 0.25), the second [0.25, 1).
            var track = new Track(new[] { new TrackLine(V(0, 0), V(2, 0)), new TrackLine(V(2, 0), V(2, 6)) });
            // t 0.125 is half of the first line's share of 0.25, so 1 of its 2 tiles gives (1, 0).
            At(track.Lerp(0.125f), 1, 0, Direction.Right);
            // t 0.25 is the start of the second line, so the direction is already Up.
            At(track.Lerp(0.25f), 2, 0, Direction.Up);
            // t 0.5 is 0.25 into the second line's share of 0.75, which is a third of 6 tiles,
            // giving (2, 2).
            At(track.Lerp(0.5f), 2, 2, Direction.Up);
            At(track.Lerp(0f), 0, 0, Direction.Right);
            // t below 0 clamps to the first point, and t above 1 clamps to the last.
            At(track.Lerp(-1f), 0, 0, Direction.Right);
            At(track.Lerp(1f), 2, 6, Direction.Up);
            At(track.Lerp(3f), 2, 6, Direction.Up);
        }

        [Fact]
        public void TrackLineHeadsByItsEndsAndRefusesDiagonals()
        {
            // The direction follows the sign of the one coordinate that changes from start to end.
            Assert.Equal(Direction.Left, new TrackLine(V(3, 1), V(0, 1)).Direction);
            Assert.Equal(Direction.Up, new TrackLine(V(1, 0), V(1, 4)).Direction);
            Assert.Equal(Direction.Right, new TrackLine(V(0, 1), V(3, 1)).Direction);
            Assert.Equal(Direction.Down, new TrackLine(V(1, 4), V(1, 0)).Direction);
            // A line that changes both x and y throws.
            Assert.Throws<Exception>(() => new TrackLine(V(0, 0), V(2, 2)));
        }

        [Fact]
        public void TowerManagerRefusesTrackTilesTakenTilesAndShortScrap()
        {
            var play = new Play().Game();
            var towers = TowerManager.Instance;

            // A track tile, with Basic scrap to spare: nothing built, nothing taken.
            play.Do("click 4 5");
            Assert.Null(towers.GetTowerAtPosition(V(4, 5)));
            // Basic starts at 20 scrap, so the refusal here is not caused by a shortage.
            Assert.Equal(20, Scrap(TowerType.Basic));

            play.Do("click 4 7");
            var tower = towers.GetTowerAtPosition(V(4, 7));
            Assert.NotNull(tower);
            // A Basic tower costs 10 of the 20.
            Assert.Equal(10, Scrap(TowerType.Basic));

            // A click on the tower selects it; a click on an empty tile then only deselects.
            play.Do("click 4 7");
            Assert.Same(tower, towers.SelectedTower);
            play.Do("click 6 7");
            Assert.Null(towers.SelectedTower);
            Assert.Null(towers.GetTowerAtPosition(V(6, 7)));
            Assert.Equal(10, Scrap(TowerType.Basic));

            // A taken tile, with nothing selected: no second tower, no scrap taken.
            play.Do("click 4 7");
            Assert.Same(tower, towers.GetTowerAtPosition(V(4, 7)));
            Assert.Equal(10, Scrap(TowerType.Basic));
            // This deselects the tower again, so the Laser click below builds instead of only
            // deselecting.
            play.Do("click 6 7");

            // Laser scrap runs out after one tower; the next click builds nothing.
            play.Do("button LaserButton", "click 4 8");
            Assert.NotNull(towers.GetTowerAtPosition(V(4, 8)));
            Assert.Equal(0, Scrap(TowerType.Laser));
            Assert.Equal("LaserButton is disabled", play.Do("button LaserButton"));
            play.Do("click 5 8");
            Assert.Null(towers.GetTowerAtPosition(V(5, 8)));
            Assert.Equal(0, Scrap(TowerType.Laser));
            // The refused Laser build did not fall back to Basic scrap, which stays at 10.
            Assert.Equal(10, Scrap(TowerType.Basic));
        }

        [Fact]
        public void DestroyingWithNothingSelectedThrows()
        {
            new Play().Game();
            Assert.Null(TowerManager.Instance.SelectedTower);
            Assert.Throws<Exception>(() => TowerManager.Instance.DestroySelectedTower());
            // The failed destroy refunds nothing, so Basic stays at its starting 20.
            Assert.Equal(20, Scrap(TowerType.Basic));
        }

        [Fact]
        public void LevelsPastTheLastCostTooMuchAndGiveZeroStats()
        {
            new Play().Game();
            var levels = TowerLevelManager.Instance;
            foreach (TowerType type in Enum.GetValues<TowerType>())
            {
                // Levels are indexed 0 to 2, so index 3 is the first past the end. Its upgrade
                // cost of 999999 is what refuses a fourth upgrade.
                Assert.Equal(3, levels.GetTowerLevelCount(type));
                Assert.True(levels.GetUpgradeCost(type, 2) < 999999);
                Assert.True(levels.GetTowerStats(type, 2).range > 0);
                Assert.Equal(999999, levels.GetUpgradeCost(type, 3));
                var stats = levels.GetTowerStats(type, 3);
                Assert.Equal(new float[] { 0, 0, 0, 0 }, new[] { stats.damage, stats.rps, stats.range, stats.specialStat });
            }
        }

        [Fact]
        public void SubtractAmountTakesAllFromTheFirstTypeThatHasEnough()
        {
            new Play().Game();
            var scrap = ScrapManager.Instance;
            int[] Counts() => Array.ConvertAll(Enum.GetValues<TowerType>(), Scrap);

            // Counts start at 20, 10, 10, 10. The first 15 comes from Basic, leaving 5.
            Assert.True(scrap.SubtractAmount(15));
            Assert.Equal(new[] { 5, 10, 10, 10 }, Counts());
            // Basic's 5 is short of 10, so the next type, with 10, pays all of it and drops to 0.
            Assert.True(scrap.SubtractAmount(10));
            Assert.Equal(new[] { 5, 0, 10, 10 }, Counts());
            // 25 in all, but no single type holds 11.
            Assert.False(scrap.SubtractAmount(11));
            Assert.Equal(new[] { 5, 0, 10, 10 }, Counts());
        }

        [Fact]
        public void TimeManagerSignalsEachChangeOnceAndStaysSingle()
        {
            new Play().Game();
            var time = TimeManager.Instance;
            // Listeners are added after the game has started, so only the calls below are counted.
            int paused = 0, unpaused = 0;
            time.onPause.AddListener(() => paused++);
            time.onUnpause.AddListener(() => unpaused++);

            time.PauseGame();
            time.PauseGame();
            // The second PauseGame changes nothing and signals nothing.
            Assert.Equal((1, 0), (paused, unpaused));
            Assert.True(time.IsGamePaused);
            time.UnpauseGame();
            time.UnpauseGame();
            Assert.Equal((1, 1), (paused, unpaused));
            Assert.False(time.IsGamePaused);

            var second = new GameObject("Time2", typeof(TimeManager)).GetComponent<TimeManager>();
            // A second TimeManager's Initialize throws and leaves Instance on the first.
            Assert.Throws<Exception>(() => second.Initialize());
            Assert.Same(time, TimeManager.Instance);
        }

        static TrackManager TrackOf(params Vector3[] points)
        {
            // new Play() starts from a fresh title screen, and the track object is then added
            // beside it. Initialize is left to the caller, so its exceptions surface inside
            // Assert.Throws.
            new Play();
            var g = new GameObject("Track", typeof(TrackManager));
            foreach (var point in points)
            {
                var child = new GameObject("P");
                child.transform.parent = g.transform;
                child.transform.position = point;
            }
            return g.GetComponent<TrackManager>();
        }

        [Fact]
        public void TrackManagerNeedsTwoWholeNumberPoints()
        {
            var e = Assert.Throws<Exception>(() => TrackOf(new Vector3(0, 0), new Vector3(2.5f, 0)).Initialize());
            // The point at x 2.5 is not a whole number, and a single point is too few for any
            // line.
            Assert.Contains("decimal", e.Message);
            e = Assert.Throws<Exception>(() => TrackOf(new Vector3(0, 0)).Initialize());
            Assert.Contains("not enough points", e.Message);

            var track = TrackOf(new Vector3(0, 0), new Vector3(2, 0));
            track.Initialize();
            Assert.True(track.HasTrack);
        }

        [Fact]
        public void FiringFromAnEmptyPoolThrows()
        {
            var play = new Play().Game();
            // The wave is started only so that an enemy exists to aim at.
            play.Do("button StartWaveButton", "wait 1");
            var enemy = EnemyManager.Instance.ActiveEnemies[0];

            // Initialized but never placed: its projectile pool was never filled.
            var tower = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("TowerPrefabs/BasicTower"), new Vector3(4, 7), Quaternion.identity).GetComponent<Tower>();
            tower.Initialize(V(4, 7), new TowerStats(1, 2, 3, 0));
            var e = Assert.Throws<Exception>(() => tower.FireAt(enemy));
            Assert.Contains("pool", e.Message);

            // Placing the tower fills its projectile pool, after which the same FireAt call goes
            // through without throwing.
            tower.OnTowerPlaced();
            tower.FireAt(enemy);
        }
    }
}
