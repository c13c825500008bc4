/*
 * Makes each asset with ScriptableObject.CreateInstance and sets its fields directly. The item
 * prefabs come from StartupPrefabs' static fields, so StartupPrefabs.Build must run before
 * CreateLevels, or every item gets a null prefab. All three levels share one item table. Each
 * sound is a single generated clip.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The settings assets, with plain values: the game, three levels (the last one endless) with every
/// item kind, the skins and a sound for every name the code plays. Art and audio are blank placeholders.
/// </summary>
public static class StartupAssets
{
    public static GameSettings CreateGameSettings()
    {
        var settings = ScriptableObject.CreateInstance<GameSettings>();
        settings.MinLineDeathPosition = -7;
        settings.MaxCombo = 8;
        settings.MaxYPosition = 3;
        settings.StartPosition = new Point(2, 0);
        settings.cellOffsetX = 1;
        settings.cellOffsetY = 1;
        settings.MinYFieldPosition = -9;
        return settings;
    }

    public static LevelAssets CreateLevels()
    {
        // Built once and shared, so a change to this table affects all three levels.
        var items = CreateItems();
        var levels = ScriptableObject.CreateInstance<LevelAssets>();
        // The arguments are name, level number, minimum and maximum width, speed, distance, item
        // table and endless; only Sky is endless.
        levels.levels = new List<LevelSettings>
        {
            CreateLevel("Cave", 0, 1, 2, 0.4f, 20, items, false),
            CreateLevel("Forest", 1, 1, 3, 0.6f, 30, items, false),
            CreateLevel("Sky", 2, 1, 3, 0.8f, 40, items, true)
        };
        return levels;
    }

    static LevelSettings CreateLevel(string name, int num, int minWidth, int maxWidth, float speed, int distance, ItemsGeneratorAsset items, bool endless)
    {
        var level = ScriptableObject.CreateInstance<LevelSettings>();
        level.Name = name;
        level.NumLevel = num;
        // The sprite names come from the level name, e.g. "background_Cave" and "tile_Cave".
        level.BackgroundImage = Startup.Art("background_" + name);
        level.GroundTileImage = Startup.Art("tile_" + name);
        level.MinWidth = minWidth;
        level.MaxWidth = maxWidth;
        level.Speed = speed;
        level.Distance = distance;
        level.Items = items;
        level.EndlessLevel = endless;
        return level;
    }

    static ItemsGeneratorAsset CreateItems()
    {
        var items = ScriptableObject.CreateInstance<ItemsGeneratorAsset>();
        // The arguments after the type are chance, no-generation line count, prefab, default and
        // empty. Only Ground is the default, only Empty is empty, and the chances of the other
        // kinds add up to 45 + 35 + 6 + 4 + 4 + 3 + 2 = 99.
        items.items = new List<ItemGenerator>
        {
            Item("Empty", ItemTypeGenerator.Empty, 0, 0, StartupPrefabs.EmptyCell, false, true),
            Item("Ground", ItemTypeGenerator.Ground, 45, 0, StartupPrefabs.GroundCell, true, false),
            Item("Cristal", ItemTypeGenerator.Cristal, 35, 0, StartupPrefabs.CristalCell, false, false),
            Item("Trap", ItemTypeGenerator.Trap, 6, 3, StartupPrefabs.TrapCell, false, false),
            Item("Bomb", ItemTypeGenerator.Bomb, 4, 10, StartupPrefabs.BombCell, false, false),
            Item("Life", ItemTypeGenerator.Life, 4, 5, StartupPrefabs.LifeCell, false, false),
            Item("Time", ItemTypeGenerator.Time, 3, 10, StartupPrefabs.TimeCell, false, false),
            Item("Star", ItemTypeGenerator.Star, 2, 20, StartupPrefabs.StarCell, false, false)
        };
        return items;
    }

    static ItemGenerator Item(string name, ItemTypeGenerator type, float chance, int noGenerationLines, GameObject prefab, bool isDefault, bool isEmpty)
    {
        // ItemGenerator is made with new, not CreateInstance.
        return new ItemGenerator
        {
            Name = name,
            Type = type,
            PercentChance = chance,
            NoGenerationLineCountMax = noGenerationLines,
            Prefab = prefab,
            IsDefault = isDefault,
            IsEmpty = isEmpty
        };
    }

    public static SkinsAsset CreateSkins()
    {
        var skins = ScriptableObject.CreateInstance<SkinsAsset>();
        // Four skins are sold for soft coins. Crown is owned once the ReachLevel achievement
        // reaches 2 (see SkinsAsset.UpdateInfo). Premium is marked IsNotPurchase, which
        // SkinHandler.Buy refuses and IAPProcessor grants. Ball costs 0, so SkinHandler.Buy takes
        // it whenever both balances are at least 0.
        skins.skins = new List<SkinElement>
        {
            Skin("Ball", 0),
            Skin("Cube", 50),
            Skin("Star", 150),
            Skin("Diamond", 400),
            new SkinElement
            {
                Id = "Crown",
                skin = Startup.Art("skin_Crown"),
                disableSkin = Startup.Art("skin_Crown_shadow"),
                isAchievemtUnlock = true,
                achievement = new Achievement { type = AchievementType.ReachLevel, count = 2 },
                TextToUnlock = "Reach level 3 to unlock"
            },
            new SkinElement
            {
                Id = "Premium",
                skin = Startup.Art("skin_Premium"),
                disableSkin = Startup.Art("skin_Premium_shadow"),
                IsNotPurchase = true
            }
        };
        return skins;
    }

    static SkinElement Skin(string id, int costSoft)
    {
        return new SkinElement
        {
            Id = id,
            skin = Startup.Art("skin_" + id),
            disableSkin = Startup.Art("skin_" + id + "_shadow"),
            CostSoft = costSoft
        };
    }

    public static SoundAsset CreateSounds()
    {
        var sounds = ScriptableObject.CreateInstance<SoundAsset>();
        foreach (var name in new[] { "Click", "Jump", "SuperJump", "Falling", "Freezing", "DestroyCristal", "Bomb", "Fireball",
                                     "Explosion", "ShowLampMove", "LevelUp", "Scroll", "BuySkin", "PremiumPurchase" })
        {
            // 4410 samples at 44100 Hz is a 0.1 second clip with one channel, not streamed.
            var clip = AudioClip.Create(name, 4410, 1, 44100, false);
            // Each name gets one entry holding a single clip.
            sounds.items.Add(new SoundItemObject { Name = name, Items = new List<SoundItem> { new SoundItem { clip = clip } } });
        }
        return sounds;
    }
}
