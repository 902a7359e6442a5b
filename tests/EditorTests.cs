/*
 * Each row takes a component from the started game: either the helper on the object named "Editor"
 * or a build script on a level prefab. It writes 42 into one field of that component and runs its
 * save method by name through Driver.Call. It then runs the row's loader, which reads the value
 * back through GameManager's default loaders, a reload method on the helper, or a resource file,
 * and every value read must be 42. Start copies the build output's Resources into a fresh
 * directory, so each save lands in a throwaway copy.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests;

/// <summary>The Build*Script helpers: a value changed and saved (`call`) is what the game's own loading code reads next.</summary>
public class EditorTests
{
    // Plays on a copy of the build output's Resources, so the saves never touch the real data files.
    static GameManager Start()
    {
        // Two separate fresh directories are used. The Resources copy goes into this one, which is
        // passed as Driver.Start's third argument; a second new path is passed as the first.
        string dataPath = Game.NewDataPath();
        Copy(Path.Combine(AppContext.BaseDirectory, "Resources"), Path.Combine(dataPath, "Resources"));
        Driver.Start(Game.NewDataPath(), false, dataPath);
        return GameManager.Instance;
    }

    /// <summary>
    /// Recursive copy: the target is created first, then the files are copied, then each
    /// subdirectory goes through the same steps. File.Copy without overwrite throws if a file
    /// already exists, which cannot happen in a fresh directory.
    /// </summary>
    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    /// <summary>
    /// The GameManager argument is unused here; it only gives the same shape as the prefab lambdas
    /// in Helpers. First throws if no object named "Editor" exists.
    /// </summary>
    static T Editor<T>(GameManager g) where T : Component => Driver.All().First(o => o.name == "Editor").GetComponent<T>();

    /// <summary>
    /// The read delegate runs only after the reload call returns. The rows first clear the field
    /// (null or 0), so a 42 can only come from what the reload brought back.
    /// </summary>
    static float Reload(Component c, string method, Func<float> read)
    {
        Driver.Call(c.gameObject.name, c.GetType().Name, method);
        return read();
    }

    // helper, its save method, a change to its data, and what the loaders read after the save (each must be the change).
    public static TheoryData<Func<GameManager, Component>, string, Action<Component, float>, Func<Component, GameManager, float[]>> Helpers => new()
    {
        { Editor<BuildTowersScript>, "BuildTowers", (c, v) => ((BuildTowersScript)c).cannonTower.levels[1].Damage = v,
            (c, g) => { g.TowersValueDefault(); return [g.Towers.CannonTower.levels[1].Damage]; } },
        { Editor<BuildEnemiesScript>, "BuildEnemies", (c, v) => ((BuildEnemiesScript)c).ramEnemy.HealthMax = v,
            (c, g) => { g.EnemiesValueDefault(); return [g.Enemies.ramEnemy.HealthMax]; } },
        { Editor<BuildSpellsScript>, "BuildSpells", (c, v) => ((BuildSpellsScript)c).mySpells.Fireball.rank2.Damage = v,
            (c, g) => { g.SpellsValueDefault(); return [g.Spells.Fireball.rank2.Damage]; } },
        { Editor<BuildArenaSkills>, "BuildArenaSkillValues", (c, v) => ((BuildArenaSkills)c).arenaSkills.defenseSkill.ArrowSkill.SpeedSkill[0].Cost = (int)v,
            (c, g) => { var s = (BuildArenaSkills)c; s.arenaSkills = null; g.ArenaSkillsValueDefault();
                // arenaSkills was nulled above, so the first value throws unless LoadSkillsForJson
                // refilled it. The second value checks the game's own current skills, loaded by
                // ArenaSkillsValueDefault.
                return [Reload(c, "LoadSkillsForJson", () => s.arenaSkills.defenseSkill.ArrowSkill.SpeedSkill[0].Cost), g.currentArenaSkills.defenseSkill.ArrowSkill.SpeedSkill[0].Cost]; } },
        { Editor<BuildAchievementsScript>, "BuildAchievements", (c, v) => ((BuildAchievementsScript)c).achievements[3].CountToUnlock = (int)v,
            (c, g) => { var s = (BuildAchievementsScript)c; s.achievements = null; return [Reload(c, "LoadAchievementsForJson", () => s.achievements[3].CountToUnlock)]; } },
        { Editor<BuildYoutubeUrlsScript>, "BuildUrls", (c, v) => ((BuildYoutubeUrlsScript)c).myUrls.Urls[4] = "u" + v,
            (c, g) => { g.YoutubeUrlsDefault(); g.currentCampaignLevel = CampaignLevel.Level_5; return [float.Parse(g.GetYoutubeLevelUrl().Substring(1))]; } },
        { Editor<BuildSocialScript>, "BuildSpells", (c, v) => ((BuildSocialScript)c).mySpells.InvitePoint = (int)v,
            (c, g) => [JsonUtility.FromJson<SocialPoints>(Resources.Load<TextAsset>("JSON/Social/ravens").text).InvitePoint] },
        { g => g.levelCampaignPrefabs[6].GetComponent<BuildCampaignLevelScript>(), "BuildLevel", (c, v) => c.GetComponent<LevelManager>().Level.WaveTimer = v,
            (c, g) => { var m = c.GetComponent<LevelManager>(); m.Level.WaveTimer = 0; g.currentCampaignLevel = CampaignLevel.Level_7; g.SetDefaultCampaignLevel();
                // WaveTimer is reset to 0 before the reload, so the 42 must come from the saved
                // file. Prefab index 6 is paired with Level_7, so both reads refer to the same
                // level.
                return [Reload(c, "LoadLevelFromJson", () => m.Level.WaveTimer), g.currentCampaignLevelValues.WaveTimer]; } },
        { g => g.hordeModePrefab.GetComponent<BuildHordeLevelScript>(), "BuildLevel", (c, v) => c.GetComponent<HordeManager>().levelHorde.WaveTimer = v,
            (c, g) => { g.SetDefaultHordeLevel(); return [g.hordeLevelValues.WaveTimer]; } },
        { g => g.arenaModePrefab[3].GetComponent<BuildArenaLevelScript>(), "BuildLevel", (c, v) => c.GetComponent<ArenaManager>().Level.WaveTimer = v,
            (c, g) => { g.CurrentArenaLevel = ArenaBundle.Whack_A_Hooman; g.SetDefaultArenaLevel(); return [g.CurrentArenaLevelValues.WaveTimer]; } },
    };

    /// <summary>
    /// Each row starts its own game with its own data directory, so one row's save is not seen by
    /// another row.
    /// </summary>
    [Theory, MemberData(nameof(Helpers))]
    public void SavedValueIsWhatTheGameLoadsNext(Func<GameManager, Component> helper, string save, Action<Component, float> set, Func<Component, GameManager, float[]> load)
    {
        var g = Start();
        var c = helper(g);
        set(c, 42);
        // The save is addressed by GameObject name and component type name. For the level rows,
        // that is the prefab's name, not an object in the scene.
        Driver.Call(c.gameObject.name, c.GetType().Name, save);
        // Integer fields are set through (int)42, and the URL row stores "u42" and parses the part
        // after "u". So every loader returns the float 42.
        Assert.All(load(c, g), v => Assert.Equal(42, v));
    }
}
