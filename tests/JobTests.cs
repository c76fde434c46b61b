/*
 * Drives the whole game through Play, which feeds text commands such as button, click, key and
 * wait to the start's shell and reads back the lines its show command prints. Each test then
 * checks scenes, texts, scrap counts and tower or enemy state. Each test builds a new Play, and
 * most call Game so that play begins in the game scene with 20 Basic scrap and 10 of each other
 * type. HeldEnemies and the reflection helper Health let the combat tests freeze the first wave's
 * enemies at chosen places and read their hit points. Tolerance compares positions and facings
 * loosely.
 */
using System.Linq;
using System.Reflection;
using TALRANIA.Game;
using TALRANIA.Game.CommandCenter;
using TALRANIA.Game.Enemies;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Each job of the game, played through the start's commands.</summary>
    public class JobTests
    {
        /// <summary>
        /// Reads the private float field "health" of EnemyHealth by reflection. If that field is
        /// renamed or retyped, GetField gives null or the cast fails, so every test that reads hit
        /// points breaks at once.
        /// </summary>
        static float Health(Enemy enemy) =>
            (float)typeof(EnemyHealth).GetField("health", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(enemy.HealthComponent);

        /// <summary>
        /// Rotates the unrotated facing (0, -1) by the object's rotation. A 90 degree turn about z
        /// maps (0, -1) to (1, 0), so an enemy heading right reports Facing (1, 0).
        /// </summary>
        static Vector2 Facing(Enemy enemy) => enemy.GameObject.transform.rotation * new Vector3(0, -1);

        [Fact]
        public void TitleShowsHowToPlayAndStartsTheGameAfterTheTransition()
        {
            var play = new Play();
            play.Do("button HowToButton", "wait 0.4");
            // The text is typed out over time: after 0.4 seconds only its first ten characters
            // show. Line gives null for StartButton because Line only finds active objects, so the
            // title buttons are hidden while the text is open.
            Assert.Equal("(0, 0) text \"Enemies wa\"", play.Line("HowToText"));
            Assert.Null(play.Line("StartButton"));
            play.Do("wait 7");
            Assert.EndsWith("ten times to win.\"", play.Line("HowToText"));
            play.Do("button BackButton", "button StartButton", "wait 0.9");
            Assert.Null(play.Line("HowToText"));
            // The scene change takes between 0.9 and 1.1 seconds after StartButton. This is why
            // Play.Game waits 1.2 seconds.
            Assert.Equal("scene TitleScene", play.Scene);
            play.Do("wait 0.2");
            Assert.Equal("scene GameScene", play.Scene);
        }

        [Fact]
        public void QuitButtonsEndTheProgram()
        {
            // There are three quit routes: from the title, from the pause menu, and from the
            // game-over screen. After 25 seconds the first wave's enemy has already ended the
            // game, as the next tests show. Each route gets its own fresh Play.
            foreach (var commands in new[] { new[] { "button QuitButton" }, new[] { "button StartButton", "wait 1.2", "key Escape", "button QuitButton" },
                         new[] { "button StartButton", "wait 1.2", "button StartWaveButton", "wait 25", "button QuitButton" } })
            {
                new Play().Do(commands);
                Assert.False(Application.isPlaying);
            }
        }

        [Fact]
        public void CameraPansAndZoomsTwiceAsFastWithShiftWithinItsLimitsUntilPaused()
        {
            var play = new Play().Game();
            play.Do("axis Horizontal 1", "wait 0.4", "axis Horizontal 0", "scroll 1", "wait 1");
            // Camera starts at (12, 6.5). Holding Horizontal for 0.4 seconds moves it 2.1 to x
            // 14.1.
            Assert.Equal("camera (14.1, 6.5) size 4.6", play.Camera);
            play.Do("hold LeftShift", "axis Horizontal 1", "wait 0.4", "axis Horizontal 0", "scroll 1", "release LeftShift", "wait 1");
            // With Shift the same 0.4 seconds moves it 4.2, from 14.1 to 18.3, which is twice as
            // far. The same single scroll shrinks the size from 4.6 to 3.8.
            Assert.Equal("camera (18.3, 6.5) size 3.8", play.Camera);
            play.Do("axis Vertical -1", "scroll -10", "scroll -10", "wait 2");
            // Panning down and scrolling out far past the limits stops at y 4 and size 8.
            Assert.Equal("camera (18.3, 4) size 8", play.Camera);
            play.Do("key Escape", "axis Vertical 1", "scroll 5", "wait 1");
            // While paused, axis and scroll input leave the camera unchanged.
            Assert.Equal("camera (18.3, 4) size 8", play.Camera);
        }

        [Fact]
        public void TowerTypeButtonsShowTooltipsAndCostsAndChooseWhatIsBuilt()
        {
            var play = new Play().Game();
            play.Do("hover LaserButton");
            Assert.EndsWith("text \"Laser Tower (10 Laser Scrap)\"", play.Line("TooltipHeader"));
            Assert.EndsWith("text \"A beam that hurts every enemy it touches.\"", play.Line("TooltipDesc"));
            play.Do("leave LaserButton");
            Assert.EndsWith("text \"\"", play.Line("TooltipHeader"));

            // Two show reads in a row give different lines for the floating text, so the text
            // moves between them. It is gone within two seconds.
            play.Do("button LaserButton");
            var rising = play.Line("FloatingText(Clone)");
            Assert.EndsWith("text \"+10\"", rising);
            Assert.NotEqual(rising, play.Line("FloatingText(Clone)"));
            play.Do("wait 2");
            Assert.Null(play.Line("FloatingText(Clone)"));

            play.Do("click 4 4");
            Assert.Equal(TowerType.Laser, TowerManager.Instance.GetTowerAtPosition(new Vector2Int(4, 4)).type);
            // The Laser tower used all 10 Laser scrap, so its button is now disabled.
            Assert.Equal("LaserButton is disabled", play.Do("button LaserButton"));
        }

        [Fact]
        public void ClickOnAFreeTileBuildsTheChosenTowerForItsCost()
        {
            var play = new Play().Game();
            play.Do("button BombButton", "click 3 3");
            Assert.StartsWith("(3, 3) sprite", play.Line("BombTower(Clone)"));
            var tower = TowerManager.Instance.GetTowerAtPosition(new Vector2Int(3, 3));
            // Building the Bomb tower spends all 10 Bomb scrap, and the new tower has level-one
            // stats of damage 2 and special 1.5.
            Assert.Equal((TowerType.Bomb, 2f, 1.5f), (tower.type, tower.CurrentStats.damage, tower.CurrentStats.specialStat));
            Assert.EndsWith("text \"0\"", play.Line("BombScrap"));
        }

        [Fact]
        public void ClickOnATowerSelectsItAndAnEmptyTileDeselects()
        {
            var play = new Play().Game();
            // The first click builds a Basic tower, the default choice, on the free tile. The
            // second click on the same tile selects it.
            play.Do("click 4 4", "click 4 4");
            Assert.EndsWith("text \"Basic\"", play.Line("TowerTypeText"));
            Assert.EndsWith("text \"Damage: 1\\nRange: 3\\nRPS: 2\\nSpecial: 0\"", play.Line("TowerInfoText"));
            var arrow = play.Line("SelectionArrow");
            Assert.StartsWith("(4, 4.", arrow);
            // The selection arrow moves between two reads, so it bobs rather than standing still.
            Assert.NotEqual(arrow, play.Line("SelectionArrow"));
            Assert.Null(play.Line("BuildMenu"));

            // With a tower selected, a click on an empty tile only deselects it; nothing is built
            // there.
            play.Do("click 2 2");
            Assert.Null(play.Line("TowerMenu"));
            Assert.NotNull(play.Line("BuildMenu"));
            Assert.Null(TowerManager.Instance.GetTowerAtPosition(new Vector2Int(2, 2)));
        }

        [Fact]
        public void UpgradeButtonPaysForTheNextLevelUntilTheLast()
        {
            var play = new Play().Game();
            // The Basic tower cost 10 of the 20 Basic scrap, leaving exactly the 10 that the
            // upgrade asks.
            play.Do("click 4 4", "click 4 4", "hover UpgradeButton");
            Assert.EndsWith("text \"Upgrade to Level 2 (10 Basic Scrap)\"", play.Line("TooltipHeader"));
            Assert.EndsWith("text \"Stat Increase:\\nDamage: True\\nRange: True\\nRPS: True\"", play.Line("TooltipDesc"));

            play.Do("button UpgradeButton");
            var tower = TowerManager.Instance.SelectedTower;
            // level counts from 0, so 1 is the tooltip's "Level 2". The upgrade raises damage 1 to
            // 2, RPS 2 to 2.5 and range 3 to 3.5, and the scrap drops 10 to 0.
            Assert.Equal((1, 2f, 2.5f, 3.5f), (tower.level, tower.CurrentStats.damage, tower.CurrentStats.rps, tower.CurrentStats.range));
            Assert.EndsWith("text \"0\"", play.Line("BasicScrap"));
            var sound = Object.FindObjectsOfType<AudioManager>()[0].GetComponent<AudioSource>();
            Assert.True(sound.isPlaying && sound.clip.name == "Upgrade");

            ScrapManager.Instance.AddScrap(TowerType.Basic, 100);
            // From 100 scrap, the first press buys level index 2 for 15, leaving 85. The second
            // press is refused, since index 2 is the last of three levels.
            play.Do("button UpgradeButton", "button UpgradeButton");
            Assert.Equal((2, 3f), (tower.level, tower.CurrentStats.damage));
            Assert.EndsWith("text \"85\"", play.Line("BasicScrap"));
        }

        [Fact]
        public void DestroyButtonRemovesTheTowerAndRefundsHalfItsCost()
        {
            var play = new Play().Game();
            play.Do("click 4 4", "click 4 4", "button DestroyButton");
            Assert.Null(play.Line("BasicTower(Clone)"));
            Assert.Null(TowerManager.Instance.GetTowerAtPosition(new Vector2Int(4, 4)));
            // Half of the 10 Basic cost comes back: 10 left after building, plus a refund of 5,
            // gives 15.
            Assert.EndsWith("text \"15\"", play.Line("BasicScrap"));
            Assert.NotNull(play.Line("BuildMenu"));
        }

        [Fact]
        public void WaveRunsWithItsMusicUntilItsLastEnemyIsGone()
        {
            var play = new Play().Game();
            // Two Basic towers spend all 20 Basic scrap. The first wave's enemies are killed by
            // them within ten seconds.
            play.Do("click 4 4", "click 6 6", "button StartWaveButton", "wait 2");
            var music = EnemyManager.Instance.GetComponent<AudioSource>();
            Assert.EndsWith("button disabled", play.Line("StartWaveButton"));
            Assert.Null(play.Line("StartText"));
            Assert.True(music.isPlaying);
            Assert.NotEmpty(EnemyManager.Instance.ActiveEnemies);

            play.Do("wait 8");
            Assert.Empty(EnemyManager.Instance.ActiveEnemies);
            Assert.EndsWith("button enabled", play.Line("StartWaveButton"));
            Assert.NotNull(play.Line("StartText"));
            Assert.False(music.isPlaying);
            Assert.Equal(1, GameManager.Instance.WaveIndex);
        }

        [Fact]
        public void EnemiesWalkTheTrackFacingTheirWayAndHurtTheCommandCenter()
        {
            var play = new Play().Game();
            // Clicking the command center and pressing Repair raises its level from 0 to 1. The
            // click on the track tile (2, 5) builds nothing.
            play.Do("click 24 3", "button RepairButton", "click 2 5", "button StartWaveButton", "wait 1");
            var enemy = EnemyManager.Instance.ActiveEnemies[0];
            Assert.Equal((1.5f, 5f, 1f, 0f), (enemy.Position.x, enemy.Position.y, Facing(enemy).x, Facing(enemy).y), new Tolerance());
            play.Do("wait 5");
            // From second 1 to second 6 the enemy goes from (1.5, 5) to (8, 6), which is 6.5 + 1 =
            // 7.5 tiles in 5 seconds, or 1.5 tiles a second. It turns from facing right to facing
            // up.
            Assert.Equal((8f, 6f, 0f, 1f), (enemy.Position.x, enemy.Position.y, Facing(enemy).x, Facing(enemy).y), new Tolerance());
            Assert.Equal(1, CommandCenter.Instance.Level);
            play.Do("wait 18.1");
            // At 1 + 5 + 18.1 = 24.1 seconds the enemy reaches the command center. At level 1 this
            // costs a level instead of the game.
            Assert.Equal(0, CommandCenter.Instance.Level);
            Assert.Equal("scene GameScene", play.Scene);
        }

        [Fact]
        public void EnemyReachingTheCommandCenterAtLevelZeroLoses()
        {
            var play = new Play().Game();
            // 36 track tiles at 1.5 tiles a second take 24 seconds. So at 23.9 seconds the enemy
            // has not arrived, and by 24.1 seconds the level-0 command center has fallen.
            play.Do("button StartWaveButton", "wait 23.9");
            Assert.Equal("scene GameScene", play.Scene);
            play.Do("wait 0.2");
            Assert.Equal("scene GameOverScene", play.Scene);
        }

        /// <summary>Starts the first wave, waits for its three enemies and holds them at these places.</summary>
        static Enemy[] HeldEnemies(Play play, params (float x, float y)[] places)
        {
            // After 3.1 seconds all three of the first wave's enemies are out. places needs at
            // least as many entries as ActiveEnemies holds, or the loop indexes past its end.
            play.Do("button StartWaveButton", "wait 3.1");
            var enemies = EnemyManager.Instance.ActiveEnemies.ToArray();
            for (int i = 0; i < enemies.Length; i++)
            {
                // Pause stops the track walk, so the position set next is kept. Progress keeps its
                // value from before the move.
                enemies[i].Pause();
                enemies[i].GameObject.transform.position = new Vector3(places[i].x, places[i].y);
            }
            return enemies;
        }

        [Fact]
        public void BasicTowerHitsOnlyTheEnemyFurthestAlong()
        {
            var play = new Play().Game();
            var enemies = HeldEnemies(play, (2, 5), (0, 5), (7, 5));
            play.Do("click 1 3", "wait 0.3");
            // (2, 5) and (0, 5) are both about 2.24 from the tower at (1, 3), inside range 3, so
            // distance cannot choose. Only the first enemy loses health, from 3 to 2. (7, 5) is
            // out of range.
            Assert.Equal(new[] { 2f, 3f, 3f }, enemies.Select(Health));
            play.Do("wait 0.5");
            // At RPS 2 the second shot comes 0.5 seconds later and hits the same enemy again,
            // taking it to 1.
            Assert.Equal(new[] { 1f, 3f, 3f }, enemies.Select(Health));
        }

        [Fact]
        public void LaserBeamHurtsEveryEnemyItTouches()
        {
            var play = new Play().Game();
            var enemies = HeldEnemies(play, (1.5f, 5), (0.5f, 5), (6, 5));
            play.Do("button LaserButton", "click -1 5", "wait 0.1");
            // The beam from (-1, 5) runs along the row through both near enemies, 1.5 and 2.5
            // away, and takes 1 health from each. The enemy at (6, 5) is not touched.
            Assert.Equal(new[] { 2f, 2f, 3f }, enemies.Select(Health));
        }

        [Fact]
        public void BombHomesInAndDamagesAllEnemiesInItsBlast()
        {
            var play = new Play().Game();
            var enemies = HeldEnemies(play, (2, 5), (2.8f, 5), (6, 5));
            play.Do("button BombButton", "click 1 3", "wait 1");
            // The blast hits both enemies 0.8 apart with the Bomb's damage 2, taking each from 3
            // to 1.
            Assert.Equal(new[] { 1f, 1f, 3f }, enemies.Select(Health));
            Assert.NotNull(play.Line("Explosion(Clone)"));
        }

        [Fact]
        public void OilSlowsAndTintsAnEnemyForAWhile()
        {
            var play = new Play().Game();
            // The other two enemies are placed far out of the Oil tower's range, so exactly one
            // enemy can be tinted.
            var enemies = HeldEnemies(play, (2, 5), (-5, 5), (-6, 5));
            play.Do("button OilButton", "click 1 3", "wait 0.5", "button OilButton");
            Assert.EndsWith("sprite RGBA(0.2, 0.2, 0.2, 1)", play.Line("BasicEnemy(Clone)"));
            Assert.Equal(1, enemies.Count(e => e.MovementComponent.GetComponent<SpriteRenderer>().color.r < 1));
            // Progress is read after the oil has landed, so the second measured next is taken at
            // the slowed speed. Unpause undoes the hold set by HeldEnemies.
            float before = enemies[0].Progress;
            enemies[0].Unpause();
            play.Do("wait 1");
            // Half of the wave's speed 1.5 over the track's 36 tiles.
            Assert.Equal(0.75f / 36, enemies[0].Progress - before, 3);
        }

        [Fact]
        public void LeftClickCollectsTheScrapADeadEnemyDrops()
        {
            var play = new Play().Game();
            play.Do("click 4 4", "click 6 6", "button StartWaveButton", "wait 2");
            // With the same two towers as the wave test, exactly one dropped Scrap exists after 2
            // seconds, or Single throws. Rounding its position gives the tile to click.
            var scrap = Object.FindObjectsOfType<Scrap>().Single();
            var tile = Vector2Int.RoundToInt(scrap.transform.position);
            Assert.Equal((TowerType.Basic, 2), (scrap.scrapType, scrap.scrapAmount));
            play.Do($"rclick {tile.x} {tile.y}");
            Assert.EndsWith("text \"0\"", play.Line("BasicScrap"));
            play.Do($"click {tile.x} {tile.y}");
            // Right click leaves the scrap in place. Left click collects its 2, and the count
            // rises from 0, since the two towers spent all 20.
            Assert.EndsWith("text \"2\"", play.Line("BasicScrap"));
            Assert.Empty(Object.FindObjectsOfType<Scrap>());
        }

        [Fact]
        public void RepairsPayTheRequirementsFillTheBarAndTheTenthWins()
        {
            var play = new Play().Game();
            play.Do("click 24 3");
            // The counts show what the next repair needs: 2 Basic and none of the others.
            Assert.Equal(new[] { "2", "0", "0", "0" }, new[] { "Basic", "Laser", "Bomb", "Oil" }.Select(t => play.Line(t + "Count").Split('"')[1]));
            Assert.EndsWith("button enabled", play.Line("RepairButton"));

            play.Do("button RepairButton", "wait 2.1");
            Assert.EndsWith("text \"Repaired: 10%/ 100%\"", play.Line("ProgressText"));
            // After the repair, the 2 Basic are paid, leaving 18, and the next repair asks 3
            // Basic.
            Assert.EndsWith("text \"18\"", play.Line("BasicScrap"));
            Assert.EndsWith("text \"3\"", play.Line("BasicCount"));

            ScrapManager.Instance.RemoveScrap(TowerType.Laser, 10);
            // Removing all 10 Laser scrap turns the Laser icon red and disables the button. So the
            // second repair asks for Laser scrap, while Basic, with 18, stays white.
            Assert.EndsWith("image RGBA(1, 0, 0, 1)", play.Line("LaserIcon"));
            Assert.EndsWith("image RGBA(1, 1, 1, 1)", play.Line("BasicIcon"));
            Assert.Equal("RepairButton is disabled", play.Do("button RepairButton"));

            foreach (TowerType type in System.Enum.GetValues<TowerType>())
                ScrapManager.Instance.AddScrap(type, 100);
            play.Do(Enumerable.Repeat("button RepairButton", 8).ToArray());
            // Level went from 0 to 1 with the first repair, and eight more repairs make 9. The
            // tenth repair wins.
            Assert.Equal(9, CommandCenter.Instance.Level);
            play.Do("button RepairButton");
            Assert.Equal("scene WinScene", play.Scene);
        }

        [Fact]
        public void EscapePausesTheGameUntilResumedAndMenuLeavesIt()
        {
            var play = new Play().Game();
            play.Do("click 4 4", "button StartWaveButton", "wait 0.5", "key Escape", "wait 0.5");
            var enemy = EnemyManager.Instance.ActiveEnemies[0];
            var (position, health) = (enemy.Position, Health(enemy));
            play.Do("click 8 2", "axis Horizontal 1", "wait 1");
            Assert.Equal((position, health), (enemy.Position, Health(enemy)));
            Assert.Null(TowerManager.Instance.GetTowerAtPosition(new Vector2Int(8, 2)));
            // While paused, the click builds nothing and the camera stays at its start (12, 6.5).
            // Enemy position and health are frozen.
            Assert.StartsWith("camera (12, 6.5)", play.Camera);
            Assert.NotNull(play.Line("PauseMenu"));
            Assert.Null(play.Line("BuildMenu"));

            play.Do("axis Horizontal 0", "button ResumeButton", "wait 0.5");
            Assert.NotEqual(position, enemy.Position);
            Assert.Null(play.Line("PauseMenu"));
            play.Do("key Escape", "button MenuButton", "wait 0.9");
            // Leaving for the menu uses the same transition as the title, still in the game after
            // 0.9 seconds and switched by 1.1.
            Assert.Equal("scene GameScene", play.Scene);
            play.Do("wait 0.2");
            Assert.Equal("scene TitleScene", play.Scene);
        }

        [Fact]
        public void EndScreenTypesItsMessageAndLeadsToANewGameOrTheTitle()
        {
            var play = new Play().Game();
            play.Do("button StartWaveButton", "wait 24.2");
            // The game is lost at 24 seconds, and 0.2 seconds later the message has typed its
            // first five characters.
            Assert.Equal("(0, 0) text \"The c\"", play.Line("MessageText"));
            play.Do("wait 3");
            Assert.EndsWith("text \"The command center has fallen.\\nThe enemies broke through.\"", play.Line("MessageText"));
            ScrapManager.Instance.AddScrap(TowerType.Basic, 1);
            play.Do("button RetryButton", "wait 1.2");
            Assert.Equal("scene GameScene", play.Scene);
            // Retry resets the game: the extra scrap point is gone, Basic is back to 20, and the
            // wave index is back to 0.
            Assert.Equal((20, 0), (ScrapManager.Instance.GetScrapCount(TowerType.Basic), GameManager.Instance.WaveIndex));
            play.Do("button StartWaveButton", "wait 25", "button MenuButton", "wait 1.2");
            Assert.Equal("scene TitleScene", play.Scene);
        }

        class Tolerance : System.Collections.Generic.IEqualityComparer<(float, float, float, float)>
        {
            /// <summary>
            /// Sums the absolute differences of all four items and accepts below 0.05, so small
            /// frame-step errors in position and facing still match.
            /// </summary>
            public bool Equals((float, float, float, float) a, (float, float, float, float) b) =>
                System.Math.Abs(a.Item1 - b.Item1) + System.Math.Abs(a.Item2 - b.Item2) + System.Math.Abs(a.Item3 - b.Item3) + System.Math.Abs(a.Item4 - b.Item4) < 0.05f;
            /// <summary>
            /// A constant hash sends every pair to Equals, so hashing never splits tuples that
            /// Equals would accept.
            /// </summary>
            public int GetHashCode((float, float, float, float) obj) => 0;
        }
    }
}
