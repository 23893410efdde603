/*
 * Sets up the example's opening scene for the engine host. It first registers a builder for the
 * loader level, then creates everything else inside a single BuildScene call: the laser prefab,
 * the weapon, choice, dialogue and achievement assets, one Managers object that carries every
 * manager, and the boot object. Because all of this runs inside BuildScene, every field below is
 * assigned before any component gets Awake or OnEnable. The managers therefore already have their
 * configuration when they wake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the engine would load as the game's first scene: the managers with a small level list and
/// weapon, choice, dialogue and achievement configuration, and the boot screen of FabricInitializer,
/// whose fade loads the next level ("AndroidLoader").
/// </summary>
public static class FirstScene
{
    public const string NextLevel = "AndroidLoader";

    public static void Build()
    {
        // Registered before the scene is built, so a later LoadLevel of NextLevel finds this
        // builder; the builder only creates an empty Loader object.
        Engine.AddLevel(NextLevel, () => new GameObject("Loader"));
        Engine.BuildScene(() =>
        {
            // Prefab keeps the laser outside the scene. Registering it under Prefabs/Laser is what
            // lets Resources.Load("Prefabs/Laser") return it.
            var laser = Engine.Prefab("Laser");
            laser.AddComponent<BasicGun>().weaponId = "laser";
            Resources.Register("Prefabs/Laser", laser);

            var weapons = ScriptableObject.CreateInstance<WeaponConfig>();
            // All four starting slots get the laser, although its definition lists only the MAIN
            // slot as suitable.
            weapons.initialMainWeaponId = weapons.initialLeftWeaponId = weapons.initialRightWeaponId = weapons.initialShipBodyWeaponId = "laser";
            weapons.weaponDefinition = new List<WeaponConfig.Definition> {
                new WeaponConfig.Definition { name = "laser", prefabName = "Laser", suitableSlots = new List<WeaponSlot.SlotType> { WeaponSlot.SlotType.MAIN } } };
            var choices = ScriptableObject.CreateInstance<ChoiceConfig>();
            choices.choiceDefinition = new List<ChoiceConfig.Definition> {
                new ChoiceConfig.Definition { choiceId = "spare", group = "prisoner", isDefault = true },
                new ChoiceConfig.Definition { choiceId = "execute", group = "prisoner" } };
            var dialogues = ScriptableObject.CreateInstance<DialogueConfig>();
            // The list is added to rather than replaced, so a freshly created DialogueConfig must
            // already hold a list here, or this line throws.
            dialogues.communicatorIconConfig.Add(new DialogueConfig.Entry { characterId = "pilot", iconName = "pilot_icon" });
            var achievements = ScriptableObject.CreateInstance<AchievementConfig>();
            achievements.achievementConfig = new List<AchievementConfig.Definition> { new AchievementConfig.Definition { id = "FIRST_MISSION" } };

            var managers = new GameObject("Managers");
            var state = managers.AddComponent<GameStateManager>();
            state.weaponConfiguration = weapons;
            state.choiceConfiguration = choices;
            state.dialogueConfig = dialogues;
            var levels = managers.AddComponent<LevelManager>();
            // LV1 chains to LV2 through nextLevel, and LV2 names no next level. Menu has neither a
            // name tag nor a first-completion bonus.
            levels.levelConfig = new[] {
                new LevelManager.LevelConfig { level = "Menu" },
                new LevelManager.LevelConfig { level = "LV1", nameTag = "LV1_NAME", nextLevel = "LV2", firstCompletitionBonus = 100 },
                new LevelManager.LevelConfig { level = "LV2", nameTag = "LV2_NAME", firstCompletitionBonus = 200 } };
            levels.firstLevelName = "LV1";
            levels.menuLevelName = "Menu";
            managers.AddComponent<NotificationManager>();
            managers.AddComponent<OptionsManager>();
            managers.AddComponent<LocalizationManager>();
            managers.AddComponent<AnalyticsManager>();
            managers.AddComponent<CheckpointManager>();
            // The Steam and Game Center components share the same AchievementConfig asset. Game
            // Center also receives the Steam component as its socialManager.
            var social = managers.AddComponent<SteamAchievements>();
            social.achievementConfig = achievements;
            var gameCenter = managers.AddComponent<GameCenterController>();
            gameCenter.achievementConfig = achievements;
            gameCenter.socialManager = social;
            managers.AddComponent<PersistentGameStateManager>();
            managers.AddComponent<UserManager>();
            managers.AddComponent<QualityManager>();

            // The boot object is created last; its background is a UITexture on a separate
            // Background object.
            var background = new GameObject("Background").AddComponent<UITexture>();
            new GameObject("Boot").AddComponent<FabricInitializer>().background = background;
        });
    }
}
