/*
 * Init replaces the containers with a new list holding a LevelData, a HealthData and a ScoreData,
 * then creates a DeathHandler and a LevelDataHandler.
 */
using System.Collections.Generic;

public class GameInstaller : AbstractInstaller
{
    public override void Init()
    {
        // A new list on every Init, so objects bound by an earlier call are dropped.
        containers = new List<object>();

        AddInstBind(new LevelData());
        AddInstBind(new HealthData());
        AddInstBind(new ScoreData());

        // Neither handler is stored here; they are created after the three data objects are in the
        // containers.
        new DeathHandler();
        new LevelDataHandler();
    }
}
