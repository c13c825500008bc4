/*
 * Two xUnit tests run the program from launch: the first checks the main menu after ten frames,
 * and the second clicks Play and checks the generated field and the player's placement on cell (2,
 * 0).
 */
using EngineStandIn;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void The_program_starts_on_the_main_menu()
    {
        Play.Start();
        Driver.Frames(10);

        Assert.Equal("MainMenu", Runtime.ActiveScene);
        Assert.NotNull(Driver.Find("Play"));
        Assert.NotNull(Driver.Find("Skins"));
        Assert.Equal("0", Play.Find<TMPro.TextMeshProUGUI>("Coins/Value").text);
        Assert.NotNull(Driver.Find("Policy(Clone)"));
        Play.NoExceptions();
    }

    [Fact]
    public void Play_opens_the_game_with_its_field_and_the_player_on_the_start_cell()
    {
        Play.StartAccepted();
        Driver.Click("Play");
        Driver.Wait(1);

        Assert.Equal("Game", Runtime.ActiveScene);
        var generator = Toolbox.GetManager<LevelGenerator>();
        // Every row up to maxHeight must already be generated once the game scene opens.
        Assert.Equal(generator.maxHeight, generator.objectsLines.Count);
        var start = generator.GetCell(2, 0);
        var player = Toolbox.GetManager<PlayerController>();
        Assert.Equal(start.transform.position, player.transform.position);
        // The player's logical grid position is checked separately from its world position.
        Assert.Equal(new Point(2, 0), player.myPosition);
        Play.NoExceptions();
    }
}
