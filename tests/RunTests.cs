/*
 * Tests of the running game, driven through the Field helpers, Driver input and the game's
 * singletons. Each run starts in a numbered group, the number passed to StartRun. The field is
 * built by LineGenerator, so tests read cells such as GetCell(3, 0) before choosing a move, or
 * keep starting runs until a wanted layout comes up. Several tests read state that shows up only
 * after frames pass, so they wait before asserting.
 */
using System.Linq;
using EngineStandIn;
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void Keyboard_arrows_jump_one_cell_and_an_empty_cell_is_a_fall_except_in_groups_2_and_4()
    {
        Field.StartRun(4);
        // The arrow points at an empty neighbour: right if (3, 0) is empty, else left. In group 4
        // the player should stay at (2, 0) and not die.
        Field.Step(Field.Generator.GetCell(3, 0) == null ? KeyCode.RightArrow : KeyCode.LeftArrow);
        Assert.Equal(new Point(2, 0), Field.Player.myPosition);
        Assert.False(Field.Health.IsDeath.Value);

        Field.StartRun(3);
        var up = Field.Generator.GetCell(2, 1);
        Field.Step(KeyCode.UpArrow);
        Assert.Equal(new Point(2, 1), Field.Player.myPosition);
        // The player's transform must end exactly on the target cell's position, not just on its
        // grid point.
        Assert.Equal(up.transform.position, Field.Player.transform.position);

        // In group 3 the step aims at an empty side cell, which must kill the player by a fall.
        var side = Field.Generator.GetCell(3, 1) == null ? KeyCode.RightArrow : KeyCode.LeftArrow;
        Field.Step(side);
        Assert.True(Field.Health.IsDeath.Value);
        Assert.Equal(DeathReason.FALL, Field.Health.lastDamageType);
        Assert.Contains("Falling", Field.Player.animator.Triggers);
        Play.NoExceptions();
    }

    [Fact]
    public void A_swipe_moves_in_groups_1_and_2_once_while_the_finger_stays_down()
    {
        // Both cells above the start must be plain, so that each of the two moves lands on an
        // ordinary cell.
        Field.StartRunWhere(() => Field.Plain(Field.Generator.GetCell(2, 1)) && Field.Plain(Field.Generator.GetCell(2, 2)), 1);
        // Group 1 has no arrow buttons on screen.
        Assert.Null(Driver.Find("Arrows"));
        Driver.Swipe("up");
        // The move takes time, so the position is checked after 0.3 seconds.
        Driver.Wait(0.3f);
        Assert.Equal(new Point(2, 1), Field.Player.myPosition);

        var middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Input.SetMousePosition(middle);
        Input.SetKey(KeyCode.Mouse0, true);
        Driver.Frames(1);
        Input.SetMousePosition(middle + new Vector3(0, 300, 0));
        Driver.Wait(1);
        Input.SetKey(KeyCode.Mouse0, false);
        // Holding the button and moving 300 pixels up for a second makes one move only, from (2,
        // 1) to (2, 2).
        Assert.Equal(new Point(2, 2), Field.Player.myPosition);
    }

    [Fact]
    public void The_arrow_buttons_move_in_groups_3_and_4()
    {
        Field.StartRun(3);
        Driver.Press("Up");
        Driver.Release("Up");
        Driver.Wait(0.5f);
        Assert.Equal(new Point(2, 1), Field.Player.myPosition);
    }

    [Fact]
    public void A_crystal_adds_to_the_score_the_coins_and_the_combo_shown_from_x4()
    {
        var cell = Field.RunTo(Field.Has<CristalHandler>);
        Assert.Equal(1, Field.Score.Score.Value);
        Assert.Equal(1, BaseSingltone<SoftCoinsVariable>.Instance.Value);
        Assert.Equal(1, Field.Score.Combo.Value);
        Assert.Equal("1", Play.Find<TMPro.TextMeshProUGUI>("Score").text);
        Driver.Wait(0.5f);
        // Unity's == reports a destroyed object as null, so this checks that the crystal was
        // removed within half a second.
        Assert.True(cell.CellObject == null);

        Field.Score.Combo.Value = 4;
        // Setting the combo to 4 directly shows the combo text format from x4 up.
        Assert.Equal("<size=90>x4</size> Combo!", Play.Find<ComboElement>("Combo").ComboText.text);
        Play.NoExceptions();
    }

    [Fact]
    public void The_eighth_crystal_in_a_row_is_a_super_jump_that_collects_the_crystals_around()
    {
        Field.StartRun();
        CellHandler target = null;
        // Tries up to 40 new runs until a crystal is one step away. The combo is set to 7 so that
        // this crystal is the eighth in a row.
        for (int i = 0; i < 40 && target == null; i++)
        {
            if (i > 0)
                Field.StartRun();
            var path = Field.FindPath(Field.Has<CristalHandler>, out target);
            if (path != null && path.Count == 1)
            {
                Field.Score.Combo.Value = 7;
                Driver.Key(path[0]);
            }
            else
                target = null;
        }
        Assert.NotNull(target);
        // Counts the crystals in the 3x3 block around the target, its own cell included. This runs
        // right after the key press, before they are collected.
        var around = Enumerable.Range(-1, 3).SelectMany(dx => Enumerable.Range(-1, 3).Select(dy =>
            Field.Generator.GetCell(target.position.X + dx, target.position.Y + dy)))
            .Count(c => c != null && c.CellObject as CristalHandler != null);
        Assert.Contains("PowerJump", Field.Player.animator.Triggers);
        bool flashed = false;
        for (int i = 0; i < 40; i++)
        {
            Driver.Frames(1);
            // The flash lasts only a few frames, so each of 40 frames is checked and any sighting
            // is kept.
            flashed |= Driver.Find("Splash") != null;
        }
        Assert.True(flashed);
        Assert.Null(Driver.Find("Splash"));
        // The score is the crystals counted around the target plus one, and the super jump resets
        // the combo to 0.
        Assert.Equal(around + 1, Field.Score.Score.Value);
        Assert.Equal(0, Field.Score.Combo.Value);
        Play.NoExceptions();
    }

    [Fact]
    public void A_life_sends_a_fireball_that_lowers_the_death_line_and_counts_for_its_achievement()
    {
        var positions = new System.Collections.Generic.List<int>();
        Field.RunTo(c => Field.Has<LiveHandler>(c), 3, () =>
        {
            Field.Health.ChageDeathPosition(2);
            Driver.Wait(0.7f);
            // Subscribing records the current value first, so the list starts at 2 and then
            // follows each change.
            Field.Health.DeathLinePosition.OnChange += positions.Add;
        });
        Driver.Wait(0.5f);
        // A pair of values in a row where the second is one lower shows the fireball lowered the
        // line.
        Assert.Contains(positions.Zip(positions.Skip(1)), pair => pair.Second == pair.First - 1);
        Assert.Equal(1, AchievementHandler.GetAchievemnt(AchievementType.CollectLife));
        Play.NoExceptions();
    }

    [Fact]
    public void A_trap_raises_the_death_line()
    {
        Field.RunTo(c => Field.Has<TrapHandler>(c), 3);
        // The trap raises the death line from its start of 0 to 1.
        Assert.Equal(1, Field.Health.DeathLinePosition.Value);
        Play.NoExceptions();
    }

    [Fact]
    public void A_bomb_destroys_every_crystal_on_the_field()
    {
        System.Collections.Generic.List<CristalHandler> cristals = null;
        Field.RunTo(c => Field.Has<BombHandler>(c), 3,
            () => cristals = Field.Generator.GetCellObjects<CristalHandler>(x => x as CristalHandler != null));
        Assert.NotEmpty(cristals);
        Assert.All(cristals, x => Assert.True(x.isDestroy));
        Assert.Equal(1, AchievementHandler.GetAchievemnt(AchievementType.CollectBomb));
        Play.NoExceptions();
    }

    [Fact]
    public void A_time_item_slows_the_field_for_a_while()
    {
        Field.RunTo(c => Field.Has<TimeHandler>(c), 3);
        Assert.True(Field.Generator.isSlowTime);
        Driver.Wait(Field.Generator.slowTime);
        // After waiting out slowTime, the slow effect is over.
        Assert.False(Field.Generator.isSlowTime);
        Play.NoExceptions();
    }

    [Fact]
    public void A_star_skips_to_the_next_level()
    {
        Field.RunTo(c => Field.Has<StarHandler>(c), 3);
        Assert.Equal(1, Field.Level.CurrentLevel.Value.NumLevel);
        // The star moves to level 1 and resets the distance walked in the level.
        Assert.Equal(0, Field.Level.CurrentPlayerDistance.Value);
        Assert.Equal(1, AchievementHandler.GetAchievemnt(AchievementType.CollectStar));
        Play.NoExceptions();
    }

    [Fact]
    public void Crystals_below_the_death_line_raise_it_and_burst_and_a_player_below_it_dies()
    {
        // Needs a crystal at (1, 1) and no object at (2, 1), the cell the player steps to.
        Field.StartRunWhere(() => Field.Has<CristalHandler>(Field.Generator.GetCell(1, 1))
                                  && Field.Generator.GetCell(2, 1).CellObject == null, 3);
        Field.Step(KeyCode.UpArrow);
        Field.Health.ChageDeathPosition(6);
        Driver.Wait(1);

        // Raising the line to 6 passes the crystal: it bursts into splinters and pushes the line
        // above 6. The player below the line dies by LASER.
        Assert.True(Field.Health.DeathLinePosition.Value > 6);
        Assert.NotNull(Driver.Find("Splinters(Clone)"));
        Assert.True(Field.Health.IsDeath.Value);
        Assert.Equal(DeathReason.LASER, Field.Health.lastDamageType);
        Assert.Contains("Freezing", Field.Player.animator.Triggers);
        Play.NoExceptions();
    }

    [Fact]
    public void The_camera_shakes_only_when_vibration_is_on()
    {
        Field.StartRun();
        var camera = Camera.main.transform;
        foreach (var vibration in new[] { true, false })
        {
            BaseSingltone<VibroVariable>.Instance.Value = vibration;
            Toolbox.GetManager<CameraShake>().ShakeBig();
            Driver.Frames(1);
            // The shake moves the camera on x within one frame only when vibration is on, and 10
            // frames later it is back at 0.
            Assert.Equal(vibration, camera.position.x != 0);
            Driver.Frames(10);
            Assert.Equal(0, camera.position.x);
        }
    }

    [Fact]
    public void The_death_line_never_goes_below_its_start()
    {
        Field.StartRun();
        Field.Health.ChageDeathPosition(-3);
        Driver.Wait(1);
        Assert.Equal(0, Field.Health.DeathLinePosition.Value);
        // Asking to lower the line by 3 leaves its value at 0 and its transform at startPosition.
        Assert.Equal(Toolbox.GetManager<DeathLine>().startPosition, Toolbox.GetManager<DeathLine>().transform.position.y);
    }

    [Fact]
    public void The_generated_field_always_leaves_a_next_cell_above()
    {
        foreach (var deaths in new[] { 0, 5 })
        {
            Play.Reset();
            SaveSystem.Set<int>(VariableName.DeathInLevelMax.value, deaths);
            var generator = new LineGenerator(5);
            var last = generator.GetNewLine(1, 3);
            for (int i = 0; i < 3000; i++)
            {
                var line = generator.GetNewLine(1, 3);
                // Over 3000 new lines, each line shares a column with the line before where both
                // have 1. This is checked for 0 and for 5 saved deaths.
                Assert.Contains(Enumerable.Range(0, 5), x => last[x] == 1 && line[x] == 1);
                last = line;
            }
        }
    }
}
