/*
 * Keeps one process-wide list of player profiles and the selected one, loaded from and written
 * back to a single binary file through CloudFile. Initialize, or EditorInitialize in edit mode,
 * must run first: it fills the list and the selection, and most other members use them without
 * null checks. Every call that changes profile data, apart from PartsCollectedOnLevel, ends with
 * CloudSaveAllProfiles, which rewrites the whole file from memory. Selecting a profile or picking
 * up a module rebuilds ModuleTracker from the selected profile's acquired modules. Loading reads a
 * leading version number and sends the rest to a reader for that layout; saving always writes V6.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public static class Profiles
{
    /// <summary>
    /// Upper bound on stored profiles. ProfileSlotsLeft subtracts the list size from it, so with 3
    /// profiles 17 slots remain, and every create or copy path throws once it reaches zero.
    /// </summary>
    private const int maxProfileCount = 20;

    /// <summary>
    /// This collection of module labels must always match the module names of the scene objects (for tracking).
    /// </summary>
    public static readonly string[] ModuleNames = { "ModuleI", "ModuleJ", "ModuleL", "ModuleT", "ModuleV", "ModuleX", "ModuleY",
                                                    "RocketLarge", "RocketMedium", "RocketSmall",
                                                    "ToolTractorBeamPull", "ToolTractorBeamPush" };

    /// <summary>
    /// Create and copy reject names longer than this: a 25-character name passes, a 26-character
    /// name throws ArgumentException.
    /// </summary>
    public const int MaxProfileNameLength = 25;

    /// <summary>
    /// Parent object for the modules spawned by UpdateModuleTracker. Initialize creates it once and
    /// marks it to survive scene loads; EditorInitialize does not create it.
    /// </summary>
    private static GameObject moduleTrackerFolder;
    /// <summary>
    /// May be null when no profiles exist. Its name is written to the file so the same profile is
    /// selected again on the next load.
    /// </summary>
    private static PlayerProfile currentProfile;
    /// <summary>
    /// Stays null until a profile file is loaded. Initialize and EditorInitialize use null as the
    /// "not loaded" test, so EditorCleanup resets it to null to force a reload.
    /// </summary>
    private static List<PlayerProfile> profiles;
    private static ShipBuilderModuleTracker moduleTracker;
    /// <summary>
    /// Level IDs unlocked on each profile built by the private CreateProfile(string).
    /// </summary>
    private static readonly int[] defaultUnlockedLevels = new int[] { 2 };


    public static readonly int TotalLevelCount = 14;
    public static readonly int TotalPickupCount = 60;

    #region Properties

    /// <summary>
    /// Demo builds read and write a different file than the full game, so the two never share a
    /// profile list; both names are prefixed with FilePath.ProfilePath.
    /// </summary>
    private static string fileName
    {
        get
        {
            string name;

            if (Demo.IsDemo) name = "DemoProfiles.data";
            else name = "Profiles.data";
            name = FilePath.ProfilePath + name;

            return @name;
        }
    }

    public static GameObject ModuleTrackerFolder
    {
        get { return moduleTrackerFolder; }
    }

    public static List<PlayerProfile> PlayerProfiles
    {
        get { return profiles; }
    }

    public static PlayerProfile SelectedProfile
    {
        get { return currentProfile; }
    }

    /// <summary>
    /// Determines which modules are available.
    /// </summary>
    public static ShipBuilderModuleTracker ModuleTracker
    {
        get { return moduleTracker; }
    }

    /// <summary>
    /// The number of profiles left on this device.
    /// </summary>
    public static int ProfileSlotsLeft
    {
        get { return maxProfileCount - profiles.Count; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Expects a selected profile; like the other pass-through queries below, it calls straight
    /// into currentProfile.
    /// </summary>
    public static bool HasCollectedModule(string moduleType, int id)
    {
        return currentProfile.HasCollectedModule(moduleType, id);
    }

    /// <summary>
    /// The order inside the guard matters. Loading must run first because it creates the list used
    /// by the fallback selection, and the folder and tracker must exist before UpdateModuleTracker
    /// clears the tracker and spawns modules under the folder.
    /// </summary>
    public static void Initialize()
    {
        if (profiles == null)
        {
            currentProfile = CloudLoadAllProfiles();

            moduleTrackerFolder = new GameObject("ModuleTracking");
            moduleTrackerFolder.transform.position = new Vector3(0.0f, 0.0f, -42000.0f);
            GameObject.DontDestroyOnLoad(moduleTrackerFolder);
            moduleTracker = new ShipBuilderModuleTracker();

            // If no profile was stored as the current profile then select the first one if available
            if (currentProfile == null && profiles.Count > 0) currentProfile = profiles[0];
            // With no profile at all, this only clears the tracker.
            UpdateModuleTracker();
        }
    }

    /// <returns>True when a profile with the given name exists, false if not.</returns>
    public static bool ProfileExists(string profileName)
    {
        return FindProfile(profileName) != null;
    }

    /// <summary>
    /// Creates a new profile based on the one given and adds it to the collection of profiles.
    /// </summary>
    public static void CopyProfile(PlayerProfile profileToCopy, string newName, bool autoSelect)
    {
        // Checks run in order: free slot, name length, then a case-insensitive duplicate test
        // through FindProfile.
        if (ProfileSlotsLeft <= 0) throw new InvalidOperationException("No profile slots left");

        if (newName.Length > MaxProfileNameLength) throw new ArgumentException("The profile name is too long.");

        if (ProfileExists(newName)) throw new ArgumentException("A profile with the name '" + newName + "' already exists.");

        // The copy receives the new name before it is selected or added, so it never shares a name
        // with its source.
        PlayerProfile profile = new PlayerProfile(profileToCopy);
        profile.Name = newName;
        // SelectProfile saves before the Add below, so the save at the end is the one that writes
        // a list containing the new profile.
        if (autoSelect) SelectProfile(profile);
        profiles.Add(profile);

        CloudSaveAllProfiles();
    }

    /// <summary>
    /// Creates a new profile with default content and adds it to the collection of profiles.
    /// </summary>
    public static void CreateProfile(string profileName, bool autoSelect)
    {
        if (ProfileSlotsLeft <= 0) throw new InvalidOperationException("No profile slots left.");

        if (profileName.Length > MaxProfileNameLength) throw new ArgumentException("The profile name is too long.");

        if (ProfileExists(profileName)) throw new ArgumentException("A profile with the name '" + profileName + "' already exists.");

        // Runs after the duplicate check, so an empty name is rejected here unless another profile
        // already matches it.
        if (profileName.Length == 0 || profileName == String.Empty) throw new ArgumentException("Invalid profile name");

        // Calls the private overload, which fills in default modules and unlocked levels.
        PlayerProfile profile = CreateProfile(profileName);
        if (autoSelect) SelectProfile(profile);
        profiles.Add(profile);

        CloudSaveAllProfiles();
    }


    /// <summary>
    /// Unlike Initialize, this initializes CloudFile itself and builds neither the module tracker
    /// nor its folder.
    /// </summary>
    public static void EditorInitialize()
    {
        if (Application.isPlaying) throw new InvalidOperationException("Can only use this method in edit mode");

        if (profiles == null)
        {
            CloudFile.Initialize();
            currentProfile = CloudLoadAllProfiles();

            // If no profile was stored as the current profile then select the first one if available
            if (currentProfile == null && profiles.Count > 0) currentProfile = profiles[0];
        }
    }

    /// <summary>
    /// Clears only the list; currentProfile keeps its value until the next EditorInitialize reloads
    /// from the file.
    /// </summary>
    public static void EditorCleanup()
    {
        if (Application.isPlaying) throw new InvalidOperationException("Can only use this method in edit mode");

        profiles = null;
    }

    /// <summary>
    /// Applies the same checks as CreateProfile but never selects the new profile; the caller
    /// receives it instead.
    /// </summary>
    public static PlayerProfile EditorCreateProfile(string profileName)
    {
        if (Application.isPlaying) throw new InvalidOperationException("Can only use this method in edit mode");

        if (ProfileSlotsLeft <= 0) throw new InvalidOperationException("No profile slots left");

        if (profileName.Length > MaxProfileNameLength) throw new ArgumentException("The profile name is too long.");

        if (ProfileExists(profileName)) throw new ArgumentException("A profile with the name '" + profileName + "' already exists.");

        if (profileName.Length == 0 || profileName == String.Empty) throw new ArgumentException("Invalid profile name");

        PlayerProfile profile = CreateProfile(profileName);
        profiles.Add(profile);

        CloudSaveAllProfiles();

        return profile;
    }

    /// <summary>
    /// Changes only the stored selection that gets saved. It does not update the timer or the
    /// module tracker as SelectProfile does, and it does not check that the profile is in the list.
    /// </summary>
    public static void EditorChangeDefaultProfile(PlayerProfile profile)
    {
        if (Application.isPlaying) throw new InvalidOperationException("Can only use this method in edit mode");

        if (profile == null) throw new ArgumentNullException("profile");

        currentProfile = profile;

        CloudSaveAllProfiles();
    }

    /// <summary>
    /// The file is rewritten while currentProfile still holds the old profile, so its name is saved
    /// with an empty list. On the next load FindProfile finds no match and the selection comes back
    /// null.
    /// </summary>
    public static void EditorClearProfiles()
    {
        if (Application.isPlaying) throw new InvalidOperationException("Can only use this method in edit mode");

        CloudCreateEmptyProfilesFile();

        currentProfile = null;
    }

    /// <summary>
    /// The selected profile can never be deleted, so currentProfile always stays valid. Removing a
    /// profile not in the list changes nothing, but the file is still rewritten.
    /// </summary>
    public static void DeleteProfile(PlayerProfile profile)
    {
        if (profile == null) throw new ArgumentNullException("profile");

        if (profile == currentProfile) throw new ArgumentException("Can't delete the currently selected profile.");

        profiles.Remove(profile);

        CloudSaveAllProfiles();
    }

    /// <summary>
    /// FindProfile returns null for an unknown name, which makes the overload throw
    /// ArgumentNullException.
    /// </summary>
    public static void DeleteProfile(string profileName)
    {
        PlayerProfile profileToDelete = FindProfile(profileName);
        DeleteProfile(profileToDelete);
    }

    /// <summary>
    /// The lookup ignores case, so "player" selects a profile named "Player".
    /// </summary>
    public static void SelectProfile(string profileName)
    {
        PlayerProfile profile = FindProfile(profileName);
        if (profile == null)
        {
            throw new ArgumentException("The profile '" + profileName + "' does not exist.");
        }
        SelectProfile(profile);
    }

    /// <summary>
    /// Switching profile resets the current campaign ship, sets timer visibility from the new
    /// profile's setting, rebuilds available modules, and then saves the new selection.
    /// </summary>
    public static void SelectProfile(PlayerProfile profile)
    {
        if (profile == null) throw new ArgumentNullException("profile");

        currentProfile = profile;
        ShipBlueprint.CurrentCampainShip = null;

        GameTimer.Visible = UseTimer();

        UpdateModuleTracker();

        CloudSaveAllProfiles();
    }

    public static bool IsCampainLevelCompleted(int levelID)
    {
        return currentProfile.IsCampainLevelCompleted(levelID);
    }

    public static bool IsVRLevelCompleted(int levelID)
    {
        return currentProfile.IsVRLevelCompleted(levelID);
    }

    // sceneName should not inlcude '.unity'

    public static bool IsCustomVRLevelCompleted(string sceneName)
    {
        return currentProfile.IsCustomVRLevelCompleted(sceneName);
    }

    /// <summary>
    /// Works on the given profile, which need not be the selected one.
    /// </summary>
    public static void ClearVRTimes(PlayerProfile profile)
    {
        profile.ClearVRTimes();

        CloudSaveAllProfiles();
    }

    public static bool IsLevelUnlocked(int levelId)
    {
        return currentProfile.IsLevelUnlocked(levelId);
    }

    /// <summary>
    /// Returns <c>TimeSpan.Zero</c> when the level with the specified ID was not yet completed.
    /// </summary>
    public static TimeSpan GetBestTimeCampain(int levelID)
    {
        return currentProfile.GetCompletionTimeCampain(levelID);
    }

    /// <summary>
    /// Returns <c>TimeSpan.Zero</c> when the level with the specified ID was not yet completed.
    /// </summary>
    public static TimeSpan GetBestTimeVR(int levelID)
    {
        return currentProfile.GetCompletionTimeVR(levelID);
    }

    /// <summary>
    /// Returns <c>TimeSpan.Zero</c> when the level with the specified ID was not yet completed.
    /// </summary>
    /// <param name="sceneName">Should not inlcude '.unity'.</param>
    public static TimeSpan GetBestTimeCustomVR(string sceneName)
    {
        return currentProfile.GetCompletionTimeCustomVR(sceneName);
    }

    /// <summary>
    /// Each progress update below writes to the selected profile and is saved at once.
    /// </summary>
    public static void CompletedCampainLevel(int levelId, TimeSpan completionTime)
    {
        currentProfile.CampainLevelCompleted(levelId, completionTime);

        CloudSaveAllProfiles();
    }


    /// <param name="levelId">A value of the 'Levels' enum.</param>
    /// <returns>True when a new best time on the level was obtained, false if the completion time is worse than a previous one.</returns>
    public static bool CompletedVRLevel(int levelId, TimeSpan completionTime)
    {
        // The save comes before the return so the result can be reported after the file is
        // written.
        var result =  currentProfile.VRLevelCompleted(levelId, completionTime);
		CloudSaveAllProfiles();
        return result;
    }

    /// <param name="sceneName">The level file of the custom level.</param>
    /// <returns>True when the custom level was completed for the first time.</returns>
    public static bool CompletedCustomVRLevel(string sceneName, TimeSpan completionTime)
    {
        var result = currentProfile.CustomVRLevelCompleted(sceneName, completionTime);
        CloudSaveAllProfiles();
        return result;
    }

    public static void UnlockLevel(int levelID)
    {
        currentProfile.UnlockLevel(levelID);

        CloudSaveAllProfiles();
    }

    /// <summary>
    /// The tracker is rebuilt before saving so the builder's module list shows the pickup right
    /// away.
    /// </summary>
    public static void ModulePickedUp(string moduleType, int id)
    {
        currentProfile.ModulePickedUp(moduleType, id);

        UpdateModuleTracker();

        CloudSaveAllProfiles();
    }

    public static List<ShipBuilderModuleTracker.Module> GetAvailableModules()
    {
        return moduleTracker.GetModuleList();
    }

    #endregion Methods

    #region Helper methods

    /// <summary>
    /// Clears the tracker, then spawns one ship builder module per acquired module under the
    /// tracking folder at local position zero, passing the owned count. Modules with the "Color"
    /// theme and names containing "Cabin" (case-sensitive) are skipped. Needs the folder and
    /// tracker that Initialize creates.
    /// </summary>
    private static void UpdateModuleTracker()
    {
        moduleTracker.Clear();

        if (currentProfile != null)
        {
            List<PlayerProfile.ModuleData> availableModules = currentProfile.GetAcquiredModules();
            foreach (PlayerProfile.ModuleData moduleData in availableModules)
            {
                // Only add standard modules and cabins for the tracking (the color has no tracking, and other themes substitute the standard ones)
                if (moduleData.Theme != "Color" && !moduleData.Name.Contains("Cabin"))
                {
                    ShipModuleBlueprint blueprint = new ShipModuleBlueprint(moduleData.Theme, moduleData.Name);
                    ShipModuleSB module = blueprint.CreateShipBuilderModule(ModuleTrackerFolder.transform);
                    module.transform.localPosition = Vector3.zero;
                    ModuleTracker.AddModule(module, moduleData.Count);
                }
            }
        }
    }

    /// <summary>
    /// Each default module from ModuleLevelTable is recorded as a pickup under a "Standard:"
    /// prefix, so a module named N with ID 3 becomes ModulePickedUp("Standard:N", 3). The
    /// defaultUnlockedLevels entries are then unlocked.
    /// </summary>
    private static PlayerProfile CreateProfile(string profileName)
    {
        if (ProfileSlotsLeft <= 0) throw new InvalidOperationException("No profile slots left");

        PlayerProfile profile = new PlayerProfile();

        // Name the profile as requested
        profile.Name = profileName;

        // Make sure the 'Level' table is initialized
        ModuleLevelTable.Initialize();

        ModuleLevelTable.Item[] defaultModules = ModuleLevelTable.GetDefaultModules();
        foreach (ModuleLevelTable.Item defaultModule in defaultModules)
        {
            string moduleName = ModuleLevelTable.GetModuleName(defaultModule.Module);
            profile.ModulePickedUp("Standard:" + moduleName, defaultModule.ID);
        }

        // Unlock the default levels
        foreach (int unlockedLevel in defaultUnlockedLevels)
        {
            profile.UnlockLevel(unlockedLevel);
        }

        return profile;
    }

    /// <summary>
    /// Linear search with ordinal, case-insensitive comparison that returns the first match, or
    /// null for an empty list or no match. Because create and copy use it for their duplicate
    /// check, "Alice" and "ALICE" count as the same name.
    /// </summary>
    private static PlayerProfile FindProfile(string profileName)
    {
        foreach (PlayerProfile profile in profiles)
        {
            if (profile.Name.Equals(profileName, StringComparison.OrdinalIgnoreCase))
            {
                return profile;
            }
        }
        return null;
    }

    /// <summary>
    /// Changes the selected profile in memory only; it reaches the file with the next call that
    /// saves.
    /// </summary>
    public static void PartsCollectedOnLevel(int levelId, int parts)
    {
        currentProfile.PartsCollectedOnLevel(levelId, parts);
    }

    public static PlayerProfile.ModuleCollectedData GetCollectedParts(int levelId)
    {
        return currentProfile.GetCollectedParts(levelId);
    }

	#endregion Helper methods

    /// <summary>
    /// Reads the selected profile's timer flag; SelectProfile also uses it to set
    /// GameTimer.Visible.
    /// </summary>
    public static bool UseTimer()
    {
        return currentProfile.UseTimer();
    }

    /// <summary>
    /// Changes only the stored setting and saves it; GameTimer.Visible is not updated here.
    /// </summary>
    public static void UseTimer(bool value)
    {
        currentProfile.UseTimer(value);
        CloudSaveAllProfiles();
    }



    #region Cloud


    /// <summary>
    /// Always starts a fresh list. With no file present, an empty V6 file is created and null is
    /// returned. Otherwise the leading integer picks the layout, and the result is the profile
    /// saved as selected, or null.
    /// </summary>
    private static PlayerProfile CloudLoadAllProfiles()
    {
        profiles = new List<PlayerProfile>();

        if (!CloudFile.FileExists(fileName))
        {
            CloudCreateEmptyProfilesFile();
            return null;
        }

        MemoryStream stream = CloudOpenProfilesFileRead();
        BinaryReader reader = new BinaryReader(stream);

        // Any integer is accepted by the cast; values without a matching reader reach the
        // ArgumentException in LoadProfiles.
        PlayerProfile.FileVersion profileFileVersion = (PlayerProfile.FileVersion)reader.ReadInt32();
        PlayerProfile selectedProfile = LoadProfiles(reader, profileFileVersion);

        reader.Close();
        stream.Close();

        return selectedProfile;
    }

    /// <summary>
    /// V1 has no demo flag and goes straight to the common reader. V2, V3 and V6 read the demo flag
    /// first. V4 and V5 read the same fields in their own methods. Each path passes its version on
    /// to PlayerProfile.CloudLoad.
    /// </summary>
    private static PlayerProfile LoadProfiles(BinaryReader reader, PlayerProfile.FileVersion loadVersion)
    {
        switch (loadVersion)
        {
            case PlayerProfile.FileVersion.V1: return LoadProfiles_1(reader);
            case PlayerProfile.FileVersion.V2: return LoadProfiles_2(reader);
            case PlayerProfile.FileVersion.V3: return LoadProfiles_3(reader);
            case PlayerProfile.FileVersion.V4: return LoadProfiles_4(reader);
            case PlayerProfile.FileVersion.V5: return LoadProfiles_5(reader);
            case PlayerProfile.FileVersion.V6: return LoadProfilesCommon_2_3(reader, PlayerProfile.FileVersion.V6);
        }

        throw new ArgumentException("Invalid file version '" + loadVersion + "'.");
    }

    private static PlayerProfile LoadProfiles_1(BinaryReader reader)
    {
        return LoadProfilesCommon_1_2(reader, PlayerProfile.FileVersion.V1);
    }

    private static PlayerProfile LoadProfiles_2(BinaryReader reader)
    {
        return LoadProfilesCommon_2_3(reader, PlayerProfile.FileVersion.V2);
    }

    private static PlayerProfile LoadProfiles_3(BinaryReader reader)
    {
        return LoadProfilesCommon_2_3(reader, PlayerProfile.FileVersion.V3);
    }

    /// <summary>
    /// Layout: demo flag, a has-selection flag, the selected name if present, a profile count, then
    /// each profile. A demo file in the full game is logged and replaced by an empty file, so its
    /// contents are not kept.
    /// </summary>
    private static PlayerProfile LoadProfiles_4(BinaryReader reader)
    {
        // On version 2 and 3 there was an addidtional entry containing whether or not the profiles were for the demo.
        bool isDemo = reader.ReadBoolean();
        if (isDemo && !Demo.IsDemo)
        {
            Debug.LogError("Can't load a demo profile in the full game.");
            CloudCreateEmptyProfilesFile();
            return null;
        }

        bool hasLastProfile = reader.ReadBoolean();
        string lastProfileName = string.Empty;
        if (hasLastProfile)
        {
            lastProfileName = reader.ReadString();
        }

        int profileCount = reader.ReadInt32();
        for (int i = 0; i < profileCount; ++i)
        {
            PlayerProfile profile = PlayerProfile.CloudLoad(reader, PlayerProfile.FileVersion.V4);
            profiles.Add(profile);
        }
        return FindProfile(lastProfileName);
    }

    /// <summary>
    /// Same layout and demo handling as LoadProfiles_4; only the version passed to
    /// PlayerProfile.CloudLoad differs.
    /// </summary>
    private static PlayerProfile LoadProfiles_5(BinaryReader reader)
    {
        // On version 2 and 3 there was an addidtional entry containing whether or not the profiles were for the demo.
        bool isDemo = reader.ReadBoolean();
        if (isDemo && !Demo.IsDemo)
        {
            Debug.LogError("Can't load a demo profile in the full game.");
            CloudCreateEmptyProfilesFile();
            return null;
        }

        bool hasLastProfile = reader.ReadBoolean();
        string lastProfileName = string.Empty;
        if (hasLastProfile)
        {
            lastProfileName = reader.ReadString();
        }

        int profileCount = reader.ReadInt32();
        for (int i = 0; i < profileCount; ++i)
        {
            PlayerProfile profile = PlayerProfile.CloudLoad(reader, PlayerProfile.FileVersion.V5);
            profiles.Add(profile);
        }
        return FindProfile(lastProfileName);
    }

    /// <summary>
    /// Reads the demo flag and then continues with the V1 layout. A demo file in the full game is
    /// logged and overwritten with an empty file, and the method returns null without reading
    /// further.
    /// </summary>
    private static PlayerProfile LoadProfilesCommon_2_3(BinaryReader reader, PlayerProfile.FileVersion loadVersion)
    {
        // On version 2 there was an addidtional entry containing whether or not the profiles were for the demo.
        bool isDemo = reader.ReadBoolean();
        if (isDemo && !Demo.IsDemo)
        {
            Debug.LogError("Can't load a demo profile in the full game.");
            CloudCreateEmptyProfilesFile();
            return null;
        }
        return LoadProfilesCommon_1_2(reader, loadVersion);
    }

    /// <summary>
    /// The last selected profile is stored by name, not by position, so it is resolved through
    /// FindProfile after all profiles are loaded.
    /// </summary>
    private static PlayerProfile LoadProfilesCommon_1_2(BinaryReader reader, PlayerProfile.FileVersion loadVersion)
    {
        bool hasLastProfile = reader.ReadBoolean();
        string lastProfileName = string.Empty;
        if (hasLastProfile)
        {
            lastProfileName = reader.ReadString();
        }

        int profileCount = reader.ReadInt32();
        for (int i = 0; i < profileCount; ++i)
        {
            PlayerProfile profile = PlayerProfile.CloudLoad(reader, loadVersion);
            profiles.Add(profile);
        }
        // With no stored name, the empty string is looked up; the result is null unless a profile
        // matches it.
        return FindProfile(lastProfileName);
    }

    /// <summary>
    /// Replaces the in-memory list with an empty one and saves it at once. This is used when no
    /// file exists and when a demo file is refused.
    /// </summary>
    private static void CloudCreateEmptyProfilesFile()
    {
        profiles = new List<PlayerProfile>();
        CloudSaveAllProfiles();
    }

    /// <summary>
    /// Builds the whole file in memory: the version number first, then the payload. The writer is
    /// flushed so its buffered bytes reach the stream before ToArray, and CloudFile then receives
    /// the complete file in one write.
    /// </summary>
    public static void CloudSaveAllProfiles()
    {
        MemoryStream stream = CloudOpenProfilesFileWrite();
        BinaryWriter writer = new BinaryWriter(stream);

        // The saved version must match a reader in LoadProfiles: a V6 file is written by
        // SaveCommon_2_3 and read back by LoadProfilesCommon_2_3.
        PlayerProfile.FileVersion saveVersion = PlayerProfile.FileVersion.V6;
        writer.Write((int)saveVersion);
        SaveProfiles(writer, saveVersion);

        writer.Flush();
        stream.Flush();

        CloudFile.WriteToFile(fileName, stream.ToArray());
    }

    /// <summary>
    /// V1 to V3 are refused outright; only V4, V5 and V6 can still be written.
    /// </summary>
    private static void SaveProfiles(BinaryWriter writer, PlayerProfile.FileVersion saveVersion)
    {
        switch (saveVersion)
        {
            case PlayerProfile.FileVersion.V1:
            case PlayerProfile.FileVersion.V2:
            case PlayerProfile.FileVersion.V3:
                throw new InvalidOperationException("Can't save a profile with version " + saveVersion + " anymore.");
            case PlayerProfile.FileVersion.V4:
                Save_4(writer);
                break;
            case PlayerProfile.FileVersion.V5:
                Save_5(writer);
                break;
            case PlayerProfile.FileVersion.V6:
                SaveCommon_2_3(writer, saveVersion);
                break;
            default:
                throw new ArgumentException("Invalid file version '" + saveVersion + "'.");
        }
    }

    /// <summary>
    /// Writes the V1 layout without a demo flag, matching what LoadProfilesCommon_1_2 reads for V1.
    /// </summary>
    private static void Save_1(BinaryWriter writer)
    {
        bool hasSelected = currentProfile != null;
        writer.Write(hasSelected);
        if (hasSelected)
        {
            writer.Write(currentProfile.Name);
        }

        writer.Write(profiles.Count);
        foreach (PlayerProfile profile in profiles)
            profile.CloudSave(writer, PlayerProfile.FileVersion.V1);
    }

    private static void Save_2(BinaryWriter writer)
    {
        SaveCommon_2_3(writer, PlayerProfile.FileVersion.V2);
    }
    private static void Save_3(BinaryWriter writer)
    {
        SaveCommon_2_3(writer, PlayerProfile.FileVersion.V3);
    }

    /// <summary>
    /// Same fields in the same order as SaveCommon_2_3, with each profile saved at V4.
    /// </summary>
    private static void Save_4(BinaryWriter writer)
    {
        writer.Write(Demo.IsDemo);

        bool hasSelected = currentProfile != null;
        writer.Write(hasSelected);
        if (hasSelected)
        {
            writer.Write(currentProfile.Name);
        }

        writer.Write(profiles.Count);
        foreach (PlayerProfile profile in profiles)
            profile.CloudSave(writer, PlayerProfile.FileVersion.V4);
    }

    /// <summary>
    /// Same fields in the same order as SaveCommon_2_3, with each profile saved at V5.
    /// </summary>
    private static void Save_5(BinaryWriter writer)
    {
        writer.Write(Demo.IsDemo);

        bool hasSelected = currentProfile != null;
        writer.Write(hasSelected);
        if (hasSelected)
        {
            writer.Write(currentProfile.Name);
        }

        writer.Write(profiles.Count);
        foreach (PlayerProfile profile in profiles)
            profile.CloudSave(writer, PlayerProfile.FileVersion.V5);
    }


    /// <summary>
    /// Writes the demo flag, whether a profile is selected, its name if so, the profile count, then
    /// each profile at the given version. This is the order the V2, V3 and V6 readers expect.
    /// </summary>
    private static void SaveCommon_2_3(BinaryWriter writer, PlayerProfile.FileVersion saveVersion)
    {
        writer.Write(Demo.IsDemo);

        bool hasSelected = currentProfile != null;
        writer.Write(hasSelected);
        if (hasSelected)
        {
            writer.Write(currentProfile.Name);
        }

        writer.Write(profiles.Count);
        foreach (PlayerProfile profile in profiles)
            profile.CloudSave(writer, saveVersion);
    }


    /// <summary>
    /// The whole file is read into memory before any parsing starts.
    /// </summary>
    private static MemoryStream CloudOpenProfilesFileRead()
    {
        return new MemoryStream(CloudFile.ReadFromFile(fileName));
    }

    /// <summary>
    /// An empty, growable stream. Nothing reaches storage until CloudSaveAllProfiles passes its
    /// bytes to CloudFile.WriteToFile.
    /// </summary>
    private static MemoryStream CloudOpenProfilesFileWrite()
    {
        return new MemoryStream();
    }

    #endregion Cloud
}
