/*
 * Holds one player's progress (name, timer setting, campaign and VR best times, custom VR scene
 * times, unlocked levels, picked-up modules, per-level part counts and some VR achievement flags)
 * and reads and writes it as a versioned binary stream. Gameplay code records results through the
 * completion and pickup methods, which keep only the fastest time per level and clear a level's
 * results-saved mark when that time improves. CloudSave and CloudLoad switch on FileVersion to
 * paired writers and readers, and later formats extend earlier ones by appending fields, so a
 * stream must be read with the version it was written with. Profiles loaded from formats older
 * than V4 are converted afterwards by rebuilding their modules from ModuleLevelTable and clearing
 * their results-saved marks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PlayerProfile {
    /// <summary>
    /// Both constructors leave the name as "Unnamed", including the copy constructor, so a copied
    /// profile does not keep the source's name.
    /// </summary>
    private string player = "Unnamed";
    private bool useTimer;

    /// <summary>
    /// Keyed by a "theme:name" string, which ModuleData later splits on ':', mapped to the
    /// picked-up ids of that module type; ReassignModules builds keys as "Standard:" plus the
    /// module name.
    /// </summary>
    private Dictionary<string, List<int>> acquiredModules;
    /// <summary>
    /// Guid-based module lists exist only for the pre-V4 stream layout: LoadCommon_1_2 fills them
    /// and ReassignModules empties them again right after loading.
    /// </summary>
    private Dictionary<string, List<Guid>> acquiredModulesOld;
    /// <summary>
    /// Keyed by level id; each value also carries its own LevelId, and both are written to the
    /// stream separately.
    /// </summary>
    private Dictionary<int, ModuleCollectedData> collectedModules;

    private Dictionary<int, TimeSpan> completedCampainLevels;
    /// <summary>
    /// Used as a set of level ids whose results are marked saved; the stored value is always 0 and
    /// only key presence is checked.
    /// </summary>
    private Dictionary<int, int> campainResultsSaved;
    private Dictionary<int, TimeSpan> completedVRLevels;
    /// <summary>
    /// Same set-style use as campainResultsSaved, for VR levels.
    /// </summary>
    private Dictionary<int, int> vrResultsSaved;
    private Dictionary<string, TimeSpan> completedCustomVRLevels;
    private bool vrCollectedAllCoins;
    private bool vrNoWallHitVR8;
    private bool vrTookOutTrash;

    /// <summary>
    /// Set of unlocked level ids; values are always 0 and only the keys are read or written.
    /// </summary>
    private Dictionary<int, int> unlockedLevels;

    public PlayerProfile() {
        this.acquiredModules = new Dictionary<string, List<int>>();
        this.acquiredModulesOld = new Dictionary<string, List<Guid>>();
        this.completedCampainLevels = new Dictionary<int, TimeSpan>();
        this.campainResultsSaved = new Dictionary<int, int>();
        this.vrResultsSaved = new Dictionary<int, int>();
        this.completedVRLevels = new Dictionary<int, TimeSpan>();
        this.completedCustomVRLevels = new Dictionary<string, TimeSpan>();
        this.unlockedLevels = new Dictionary<int, int>();
        this.collectedModules = new Dictionary<int, ModuleCollectedData>();
        this.vrCollectedAllCoins = false;
        this.vrNoWallHitVR8 = false;
        this.vrTookOutTrash = false;
    }

    /// <summary>
    /// Builds an independent copy: each module id list is duplicated so later pickups on one
    /// profile do not show up in the other, and the remaining dictionaries are copied into new
    /// instances. The old Guid module data is not carried over and starts empty.
    /// </summary>
    public PlayerProfile(PlayerProfile profileToCopy) {
        this.player = "Unnamed";
        this.useTimer = profileToCopy.useTimer;

        this.acquiredModules = new Dictionary<string, List<int>>(profileToCopy.acquiredModules.Count);
        foreach (KeyValuePair<string, List<int>> pair in profileToCopy.acquiredModules) {
            // A new List is made per key because copying the outer dictionary alone would leave
            // both profiles sharing the same inner lists.
            this.acquiredModules[pair.Key] = new List<int>(pair.Value);
        }
        this.completedCampainLevels = new Dictionary<int, TimeSpan>(profileToCopy.completedCampainLevels);
        this.campainResultsSaved = new Dictionary<int, int>(profileToCopy.campainResultsSaved);
        this.vrResultsSaved = new Dictionary<int, int>(profileToCopy.vrResultsSaved);
        this.completedVRLevels = new Dictionary<int, TimeSpan>(profileToCopy.completedVRLevels);
        this.completedCustomVRLevels = new Dictionary<string, TimeSpan>(profileToCopy.completedCustomVRLevels);
        this.unlockedLevels = new Dictionary<int, int>(profileToCopy.unlockedLevels);
        // ModuleCollectedData is a struct, so copying the dictionary also copies each value.
        this.collectedModules = new Dictionary<int, ModuleCollectedData>(profileToCopy.collectedModules);
        this.vrCollectedAllCoins = profileToCopy.vrCollectedAllCoins;
        this.vrNoWallHitVR8 = profileToCopy.vrNoWallHitVR8;
        this.vrTookOutTrash = profileToCopy.vrTookOutTrash;
        this.acquiredModulesOld = new Dictionary<string, List<Guid>>();
    }

    public string Name {
        get {
            return this.player;
        }
        set {
            this.player = value;
        }
    }
    public int CompletedLevelCount {
        get {
            return this.completedCampainLevels.Count;
        }
    }

    /// <summary>
    /// Sums the id lists of every module type. ModulePickedUp does not reject repeated ids, so a
    /// repeat counts twice; with lists of 3 and 2 ids the result is 5.
    /// </summary>
    public int PickupFoundCount {
        get {
            int count = 0;
            foreach (List<int> module in this.acquiredModules.Values) {
                count += module.Count;
            }
            return count;
        }
    }

    public bool NoWallHitVR8 {
        get {
            return this.vrNoWallHitVR8;
        }
        set {
            this.vrNoWallHitVR8 = value;
        }
    }

    public bool TookOutTheTrash {
        get {
            return this.vrTookOutTrash;
        }
        set {
            this.vrTookOutTrash = value;
        }
    }

    public bool IsCampainLevelCompleted(int levelIndex) {
        return this.completedCampainLevels.ContainsKey(levelIndex);
    }

    public bool IsCampaingResultsSaved(int levelIndex) {
        return this.campainResultsSaved.ContainsKey(levelIndex);
    }

    public void CampainResultsSaved(int levelIndex) {
        // Marks the level by key presence alone; CampainLevelCompleted removes the mark again when
        // a faster time replaces the stored one.
        this.campainResultsSaved[levelIndex] = 0;
    }

    public bool IsVRLevelCompleted(int levelIndex) {
        return this.completedVRLevels.ContainsKey(levelIndex);
    }

    public bool IsCustomVRLevelCompleted(string sceneName) {
        return this.completedCustomVRLevels.ContainsKey(sceneName);
    }

    public bool IsVRResultsSaved(int levelIndex) {
        return this.vrResultsSaved.ContainsKey(levelIndex);
    }

    public void VRResultsSaved(int levelIndex) {
        this.vrResultsSaved[levelIndex] = 0;
    }

    public bool IsLevelUnlocked(int levelIndex) {
        return this.unlockedLevels.ContainsKey(levelIndex);
    }

    public bool IsAllCoinsPickedUp() {
        return this.vrCollectedAllCoins;
    }

    public void AllCoinsPickedUp() {
        this.vrCollectedAllCoins = true;
    }

    /// <summary>
    /// Unlike GetCompletionTimeCustomVR, this throws for a level with no recorded time, so callers
    /// should check IsCampainLevelCompleted first.
    /// </summary>
    public TimeSpan GetCompletionTimeCampain(int levelIndex) {
        if(this.completedCampainLevels.ContainsKey(levelIndex) == false) {
            throw new ArgumentException("Level with ID " + levelIndex + " is not completed and therefore have no completion time.");
        }

        return this.completedCampainLevels[levelIndex];
    }

    public TimeSpan GetCompletionTimeVR(int levelIndex) {
        if(this.completedVRLevels.ContainsKey(levelIndex) == false) {
            throw new ArgumentException("Level with ID " + levelIndex + " is not completed and therefore have no completion time.");
        }

        return this.completedVRLevels[levelIndex];
    }

    /// <summary>
    /// A scene with no record is not an error: TryGetValue leaves time at its default, so the
    /// result is TimeSpan.Zero.
    /// </summary>
    public TimeSpan GetCompletionTimeCustomVR(string sceneName) {
        TimeSpan time;
        this.completedCustomVRLevels.TryGetValue(sceneName, out time);
        return time;
    }

    /// <summary>
    /// Clears the VR saved marks together with the VR times, so no mark is left for a level that no
    /// longer has a time; custom VR times and the VR flags are kept.
    /// </summary>
    public void ClearVRTimes() {
        this.completedVRLevels.Clear();
        this.vrResultsSaved.Clear();
    }

    public void CampainLevelCompleted(int levelIndex, TimeSpan completionTime) {
        if(this.completedCampainLevels.ContainsKey(levelIndex)) {
            //Has already been completed so we check for PB
            TimeSpan timeRecord = this.completedCampainLevels[levelIndex];

            // Only a strictly faster time replaces the record; an equal time keeps the old entry
            // and leaves the saved mark in place.
            if(completionTime < timeRecord) {
                this.completedCampainLevels[levelIndex] = completionTime;
                // Removing the mark makes IsCampaingResultsSaved report false again, so the
                // improved time can be marked saved anew.
                this.campainResultsSaved.Remove(levelIndex);
            }

        }
        else {
            //Has not been completed before, so just add to completed list
            this.completedCampainLevels.Add(levelIndex, completionTime);
        }
    }

    /// <summary>
    /// Returns true only on the first completion of a level; a repeat run returns false whether or
    /// not it set a new best.
    /// </summary>
    public bool VRLevelCompleted(int levelIndex, TimeSpan completionTime) {
        if(this.completedVRLevels.ContainsKey(levelIndex)) {
            //Has already been completed so we check for PB
            TimeSpan timeRecord = this.completedVRLevels[levelIndex];

            if(completionTime < timeRecord) {
                this.completedVRLevels[levelIndex] = completionTime;
                // A new best clears the level's saved mark, as in the campaign version.
                this.vrResultsSaved.Remove(levelIndex);
            }

            return false;
        }

        //Has not been completed before, so just add to completed list
        this.completedVRLevels.Add(levelIndex, completionTime);
        return true;
    }

    /// <returns>True when the custom level was completed for the first time.</returns>
    public bool CustomVRLevelCompleted(string sceneName, TimeSpan completionTime) {
        bool first = !this.completedCustomVRLevels.ContainsKey(sceneName);
        // Short-circuit order matters: when the scene is new the indexer lookup is skipped,
        // because reading a missing key would throw. Unlike the VR path, no saved mark is kept for
        // custom scenes.
        if(first || completionTime < this.completedCustomVRLevels[sceneName]) {
            this.completedCustomVRLevels[sceneName] = completionTime;
        }
        return first;
    }

    public void UnlockLevel(int unlockedLevelIndex) {
        if(!this.unlockedLevels.ContainsKey(unlockedLevelIndex)) {
            // Unlocking an already unlocked level does nothing, since Add would throw on a
            // duplicate key.
            this.unlockedLevels.Add(unlockedLevelIndex, 0);
        }
    }

    /// <summary>
    /// Appends the id without a duplicate check, so picking up the same id twice stores it twice.
    /// </summary>
    public void ModulePickedUp(string moduleType, int id) {
        if(this.acquiredModules.ContainsKey(moduleType)) {
            this.acquiredModules[moduleType].Add(id);
        } else {
            var ids = new List<int>();
            ids.Add(id);
            this.acquiredModules.Add(moduleType, ids);
        }
    }

    /// <summary>
    /// Makes one ModuleData per module type, each with a copy of its ids. Every key must contain
    /// ':' or the ModuleData constructor throws.
    /// </summary>
    public List<ModuleData> GetAcquiredModules() {
        var pickups = new List<ModuleData>();

        foreach(KeyValuePair<string, List<int>> pair in this.acquiredModules) {
            pickups.Add(new ModuleData(pair));
        }

        return pickups;
    }

    public bool UseTimer() {
        return this.useTimer;
    }

    public void UseTimer(bool use) {
        this.useTimer = use;
    }

    /// <summary>
    /// A level without an entry returns a fresh zero-part value that is not stored, so reading does
    /// not add levels to the profile.
    /// </summary>
    public ModuleCollectedData GetCollectedParts(int levelId) {
        if(!this.collectedModules.ContainsKey(levelId)) {
            return new ModuleCollectedData(levelId, 0);
        } else {
            return this.collectedModules[levelId];
        }
    }

    public void PartsCollectedOnLevel(int levelId, int parts) {
        // Overwrites any earlier count for the level rather than adding to it.
        this.collectedModules[levelId] = new ModuleCollectedData(levelId, parts);
    }

    public bool HasCollectedModule(string moduleType, int id) {
        return this.acquiredModules.ContainsKey(moduleType) && this.acquiredModules[moduleType].Contains(id);
    }

    /// <summary>
    /// The underlying values are not consecutive, and CloudLoad relies on their order when it
    /// checks for versions below V4.
    /// </summary>
    public enum FileVersion {
        V1 = 6,
        V2 = 8,
        V3 = 9,
        V4 = 10,
        V5 = 11,
        V6 = 12,
    }

    #region Saving/Loading
    /// <summary>
    /// Only V4 to V6 can be written; V1 to V3 throw InvalidOperationException and any other value
    /// throws ArgumentException. The reader must use the same version for the bytes to line up.
    /// </summary>
    public void CloudSave(BinaryWriter writer, FileVersion saveVersion) {
        switch(saveVersion) {
            case FileVersion.V1:
            case FileVersion.V2:
            case FileVersion.V3:
            throw new InvalidOperationException("Can't save a profile with version " + saveVersion + " anymore.");
            case FileVersion.V4:
            Save_4(writer);
            break;
            case FileVersion.V5:
            Save_5(writer);
            break;
            case FileVersion.V6:
            Save_6(writer);
            break;
            default: throw new ArgumentException("Invalid file version '" + saveVersion + "'.");
        }
    }

    /// <summary>
    /// Writes campaign times as minutes, seconds and hundredths of a second; Load_1 reverses this
    /// by multiplying the last value by 10.
    /// </summary>
    private void Save_1(BinaryWriter writer) {
        writer.Write(this.player);
        writer.Write(this.useTimer);
        writer.Write(this.completedCampainLevels.Count);

        foreach(KeyValuePair<int, TimeSpan> pair in this.completedCampainLevels) {
            writer.Write(pair.Key);
            writer.Write(pair.Value.Minutes);
            writer.Write(pair.Value.Seconds);
            // Integer division drops the last millisecond digit: 345 ms is written as 34 and read
            // back as 340 ms.
            writer.Write(pair.Value.Milliseconds / 10);
        }

        SaveCommon_1_2(writer);
    }

    /// <summary>
    /// Same layout as Save_1, except that each campaign time is written as a single Int64 tick
    /// count, so it is stored at full precision.
    /// </summary>
    private void Save_2(BinaryWriter writer) {
        writer.Write(this.player);
        writer.Write(this.useTimer);
        writer.Write(this.completedCampainLevels.Count);

        foreach(KeyValuePair<int, TimeSpan> pair in this.completedCampainLevels) {
            writer.Write(pair.Key);
            writer.Write(pair.Value.Ticks);
        }

        SaveCommon_1_2(writer);
    }

    /// <summary>
    /// Writes the part shared by Save_1 and Save_2: unlocked level ids, then the Guid-based module
    /// lists at 16 bytes per Guid, then per-level part counts written as key, LevelId and
    /// CollectedParts.
    /// </summary>
    private void SaveCommon_1_2(BinaryWriter writer) {
        writer.Write(this.unlockedLevels.Count);
        foreach(int index in this.unlockedLevels.Keys) {
            writer.Write(index);
        }

        writer.Write(this.acquiredModulesOld.Count);
        foreach(KeyValuePair<string, List<Guid>> pair in this.acquiredModulesOld) {
            writer.Write(pair.Key);
            writer.Write(pair.Value.Count);
            foreach(Guid id in pair.Value) {
                writer.Write(id.ToByteArray());
            }
        }

        writer.Write(this.collectedModules.Count);
        foreach(KeyValuePair<int, ModuleCollectedData> pair in this.collectedModules) {
            writer.Write(pair.Key);
            writer.Write(pair.Value.LevelId);
            writer.Write(pair.Value.CollectedParts);
        }
    }

    /// <summary>
    /// Extends the Save_2 layout with VR times, the campaign and VR saved-mark sets and the
    /// all-coins flag, in the order Load_3 reads them.
    /// </summary>
    private void Save_3(BinaryWriter writer) {
        Save_2(writer);

        writer.Write(this.completedVRLevels.Count);
        foreach(KeyValuePair<int, TimeSpan> pair in this.completedVRLevels) {
            writer.Write(pair.Key);
            writer.Write(pair.Value.Ticks);
        }

        writer.Write(this.campainResultsSaved.Count);
        foreach(int levelId in this.campainResultsSaved.Keys) {
            writer.Write(levelId);
        }

        writer.Write(this.vrResultsSaved.Count);
        foreach(int levelId in this.vrResultsSaved.Keys) {
            writer.Write(levelId);
        }

        writer.Write(this.vrCollectedAllCoins);
    }

    /// <summary>
    /// Writes the same sequence as Save_3, but the modules come from acquiredModules as Int32 ids
    /// rather than Guids; every count comes before its entries so Load_4 knows how many to read.
    /// </summary>
    private void Save_4(BinaryWriter writer) {
        writer.Write(this.player);
        writer.Write(this.useTimer);
        writer.Write(this.completedCampainLevels.Count);

        foreach(KeyValuePair<int, TimeSpan> pair in this.completedCampainLevels) {
            writer.Write(pair.Key);
            writer.Write(pair.Value.Ticks);
        }

        writer.Write(this.unlockedLevels.Count);
        foreach(int index in this.unlockedLevels.Keys) {
            writer.Write(index);
        }

        // Each module type is written as its key string, the id count and then the ids.
        writer.Write(this.acquiredModules.Count);

        foreach(KeyValuePair<string, List<int>> pair in this.acquiredModules) {
            writer.Write(pair.Key);
            writer.Write(pair.Value.Count);
            foreach(int module in pair.Value) {
                writer.Write(module);
            }

        }

        writer.Write(this.collectedModules.Count);
        foreach(KeyValuePair<int, ModuleCollectedData> pair in this.collectedModules) {
            writer.Write(pair.Key);
            writer.Write(pair.Value.LevelId);
            writer.Write(pair.Value.CollectedParts);
        }

        writer.Write(this.completedVRLevels.Count);
        foreach(KeyValuePair<int, TimeSpan> pair in this.completedVRLevels) {
            writer.Write(pair.Key);
            writer.Write(pair.Value.Ticks);
        }

        writer.Write(this.campainResultsSaved.Count);
        foreach(int levelId in this.campainResultsSaved.Keys) {
            writer.Write(levelId);
        }

        writer.Write(this.vrResultsSaved.Count);
        foreach(int levelId in this.vrResultsSaved.Keys) {
            writer.Write(levelId);
        }

        writer.Write(this.vrCollectedAllCoins);
    }

    /// <summary>
    /// V5 is the V4 layout with the two extra VR flags appended after it.
    /// </summary>
    private void Save_5(BinaryWriter writer) {
        Save_4(writer);

        writer.Write(this.vrNoWallHitVR8);
        writer.Write(this.vrTookOutTrash);
    }

    /// <summary>
    /// V6 appends the custom VR scene names and tick counts after the V5 layout.
    /// </summary>
    private void Save_6(BinaryWriter writer) {
        Save_5(writer);

        writer.Write(this.completedCustomVRLevels.Count);
        foreach(KeyValuePair<string, TimeSpan> pair in this.completedCustomVRLevels) {
            writer.Write(pair.Key);
            writer.Write(pair.Value.Ticks);
        }
    }

    /// <summary>
    /// Builds a new profile from the stream with the reader matching loadVersion, then converts
    /// profiles from the older formats. An unknown version throws ArgumentException before anything
    /// is read.
    /// </summary>
    public static PlayerProfile CloudLoad(BinaryReader reader, FileVersion loadVersion) {
        PlayerProfile profile;

        switch(loadVersion) {
            case FileVersion.V1:
            profile = Load_1(reader);
            break;

            case FileVersion.V2:
            profile = Load_2(reader);
            break;

            case FileVersion.V3:
            profile = Load_3(reader);
            break;

            case FileVersion.V4:
            profile = Load_4(reader);
            break;

            case FileVersion.V5:
            profile = Load_5(reader);
            break;

            case FileVersion.V6:
            profile = Load_6(reader);
            break;

            default: throw new ArgumentException("Invalid file version '" + loadVersion + "'.");
        }

        // Update the module save information
        if(loadVersion < FileVersion.V4) {
            // Both steps run for V1 to V3 only, because those are the formats whose modules were
            // read into the Guid lists.
            ReassignModules(profile);
            RemoveSentTimeFlags(profile);
        }

        return profile;
    }

    /// <summary>
    /// Each campaign entry holds four Int32 values; the third time value is hundredths of a second.
    /// For example 1, 5, 23 gives 1 minute, 5 seconds and 230 ms.
    /// </summary>
    private static PlayerProfile Load_1(BinaryReader reader) {
        PlayerProfile profile = new PlayerProfile();
        profile.player = reader.ReadString();
        profile.useTimer = reader.ReadBoolean();
        int noOfCampain = reader.ReadInt32();

        for(int i = 0; i < noOfCampain; i++) {
            int levelIndex = reader.ReadInt32();
            int minutes = reader.ReadInt32();
            int seconds = reader.ReadInt32();
            int milisecond = reader.ReadInt32();

            profile.completedCampainLevels.Add(levelIndex, new TimeSpan(0, 0, minutes, seconds, milisecond * 10));
        }

        LoadCommon_1_2(reader, profile);

        return profile;
    }

    private static PlayerProfile Load_2(BinaryReader reader) {
        PlayerProfile profile = new PlayerProfile();
        profile.player = reader.ReadString();
        profile.useTimer = reader.ReadBoolean();
        int noOfCampain = reader.ReadInt32();

        for(int i = 0; i < noOfCampain; i++) {
            int levelIndex = reader.ReadInt32();
            long ticks = reader.ReadInt64();
            // Add throws ArgumentException if the stream repeats a level id, so the load fails on
            // duplicate entries.
            profile.completedCampainLevels.Add(levelIndex, new TimeSpan(ticks));
        }

        LoadCommon_1_2(reader, profile);

        return profile;
    }

    /// <summary>
    /// Reads back the SaveCommon_1_2 layout in the same order; the module ids go into
    /// acquiredModulesOld and are not used until ReassignModules clears them.
    /// </summary>
    private static void LoadCommon_1_2(BinaryReader reader, PlayerProfile profile) {
        int noOfLevels = reader.ReadInt32();

        for(int i = 0; i < noOfLevels; i++) {
            profile.unlockedLevels.Add(reader.ReadInt32(), 0);
        }

        int noOfPickups = reader.ReadInt32();

        for(int i = 0; i < noOfPickups; i++) {
            var moduleType = reader.ReadString();
            int noOfID = reader.ReadInt32();
            var ids = new List<Guid>();
            for(int j = 0; j < noOfID; j++) {
                // Each Guid takes exactly 16 bytes, matching Guid.ToByteArray on the writing side.
                ids.Add(new Guid(reader.ReadBytes(16)));
            }

            profile.acquiredModulesOld.Add(moduleType, ids);
        }

        int noOfModules = reader.ReadInt32();
        for(int i = 0; i < noOfModules; i++) {
            int key = reader.ReadInt32();
            int levelId = reader.ReadInt32();
            int parts = reader.ReadInt32();
            // Uses the indexer rather than Add, so a repeated key replaces the earlier entry
            // instead of throwing.
            profile.collectedModules[key] = new ModuleCollectedData(levelId, parts);
        }
    }

    private static PlayerProfile Load_3(BinaryReader reader) {
        // Reads the full V2 layout first, which puts the stream right at the VR data that Save_3
        // appends.
        PlayerProfile profile = Load_2(reader);

        int noOfVRLevels = reader.ReadInt32();

        for(int i = 0; i < noOfVRLevels; i++) {
            int levelIndex = reader.ReadInt32();
            long ticks = reader.ReadInt64();
            profile.completedVRLevels.Add(levelIndex, new TimeSpan(ticks));
        }

        int noOfSavedCampain = reader.ReadInt32();
        for(int i = 0; i < noOfSavedCampain; i++) {
            int levelId = reader.ReadInt32();
            profile.campainResultsSaved.Add(levelId, 0);
        }

        int noOfSavedVR = reader.ReadInt32();
        for(int i = 0; i < noOfSavedVR; i++) {
            int levelId = reader.ReadInt32();
            profile.vrResultsSaved.Add(levelId, 0);
        }

        profile.vrCollectedAllCoins = reader.ReadBoolean();

        return profile;
    }

    /// <summary>
    /// Reads the V4 layout field by field in the order Save_4 writes it; no Guid data is involved,
    /// so CloudLoad does no conversion afterwards.
    /// </summary>
    private static PlayerProfile Load_4(BinaryReader reader) {
        PlayerProfile profile = new PlayerProfile();
        profile.player = reader.ReadString();
        profile.useTimer = reader.ReadBoolean();
        int noOfCampain = reader.ReadInt32();

        for(int i = 0; i < noOfCampain; i++) {
            int levelIndex = reader.ReadInt32();
            long ticks = reader.ReadInt64();
            profile.completedCampainLevels.Add(levelIndex, new TimeSpan(ticks));
        }

        var noOfLevels = reader.ReadInt32();

        for(int i = 0; i < noOfLevels; i++) {
            profile.unlockedLevels.Add(reader.ReadInt32(), 0);
        }

        var noOfModuleTypes = reader.ReadInt32();

        for(int i = 0; i < noOfModuleTypes; i++) {
            var moduleType = reader.ReadString();
            var noOfID = reader.ReadInt32();
            var ids = new List<int>();
            for(int j = 0; j < noOfID; j++) {
                ids.Add(reader.ReadInt32());
            }

            profile.acquiredModules.Add(moduleType, ids);
        }

        int noOfModules = reader.ReadInt32();
        for(int i = 0; i < noOfModules; i++) {
            int key = reader.ReadInt32();
            int levelId = reader.ReadInt32();
            int collected = reader.ReadInt32();
            profile.collectedModules[key] = new ModuleCollectedData(levelId, collected);
        }

        int noOfVRLevels = reader.ReadInt32();

        for(int i = 0; i < noOfVRLevels; i++) {
            int levelIndex = reader.ReadInt32();
            long ticks = reader.ReadInt64();
            profile.completedVRLevels.Add(levelIndex, new TimeSpan(ticks));
        }

        int noOfSavedCampain = reader.ReadInt32();
        for(int i = 0; i < noOfSavedCampain; i++) {
            int levelId = reader.ReadInt32();
            profile.campainResultsSaved.Add(levelId, 0);
        }

        int noOfSavedVR = reader.ReadInt32();
        for(int i = 0; i < noOfSavedVR; i++) {
            int levelId = reader.ReadInt32();
            profile.vrResultsSaved.Add(levelId, 0);
        }

        profile.vrCollectedAllCoins = reader.ReadBoolean();

        return profile;
    }

    private static PlayerProfile Load_5(BinaryReader reader) {
        // Reading V4 first leaves the stream at the two flags that Save_5 appends.
        PlayerProfile profile = Load_4(reader);

        profile.vrNoWallHitVR8 = reader.ReadBoolean();
        profile.vrTookOutTrash = reader.ReadBoolean();

        return profile;
    }

    private static PlayerProfile Load_6(BinaryReader reader) {
        // Custom scene names must be unique in the stream, because Add throws on a repeated name.
        PlayerProfile profile = Load_5(reader);

        int noOfCustomVRLevels = reader.ReadInt32();
        for(int i = 0; i < noOfCustomVRLevels; i++) {
            string sceneName = reader.ReadString();
            profile.completedCustomVRLevels.Add(sceneName, new TimeSpan(reader.ReadInt64()));
        }

        return profile;
    }

    /// <summary>
    /// Rebuilds acquiredModules for a profile loaded from a pre-V4 format: the old Guid lists are
    /// discarded, then the default modules and the modules of each qualifying unlocked level are
    /// added through ModulePickedUp.
    /// </summary>
    private static void ReassignModules(PlayerProfile profile) {
        Debug.Log("Reassigning modules");

        // ModuleLevelTable is initialized here before any of its lookups below are used.
        ModuleLevelTable.Initialize();

        profile.acquiredModulesOld.Clear();

        // Assign default modules first
        foreach(ModuleLevelTable.Item item in ModuleLevelTable.GetDefaultModules()) {
            var name = ModuleLevelTable.GetModuleName(item.Module);
            profile.ModulePickedUp("Standard:" + name, item.ID);
        }

        // Fix the level modules succesively
        foreach(int level in profile.unlockedLevels.Keys) {
            // Only unlocked levels 4 to 14 inclusive get modules; other unlocked levels add
            // nothing.
            if(level >= 4 && level <= 14) {
                AssignModulesForLevel(profile, level);
            }
        }
    }

    /// <summary>
    /// Maps the level index onto ModuleLevelTable by subtracting 4, so level 4 reads table entry 0
    /// and level 14 reads entry 10.
    /// </summary>
    private static void AssignModulesForLevel(PlayerProfile profile, int levelIndex) {
        // Adjust the level index so it corresponds to the actual module level indices
        int adjustedLevelIndex = levelIndex - 4;

        ModuleLevelTable.Item[] levelModules = ModuleLevelTable.GetLevelModules(adjustedLevelIndex);
        foreach(ModuleLevelTable.Item item in levelModules) {
            var name = ModuleLevelTable.GetModuleName(item.Module);
            profile.ModulePickedUp("Standard:" + name, item.ID);
        }

        // Records every module of the level as collected, which replaces any part count loaded
        // from the stream for that level.
        profile.PartsCollectedOnLevel(levelIndex, levelModules.Length);
    }

    /// <summary>
    /// Clears the campaign and VR saved marks so that IsCampaingResultsSaved and IsVRResultsSaved
    /// report false for every level after a pre-V4 load.
    /// </summary>
    private static void RemoveSentTimeFlags(PlayerProfile profile) {
        Debug.Log("RemoveSentTimeFlags");

        profile.campainResultsSaved.Clear();
        profile.vrResultsSaved.Clear();
    }
    #endregion

    /// <summary>
    /// Read-only view of one module type, built by splitting a "theme:name" key into its two parts.
    /// </summary>
    public struct ModuleData {
        private string theme;
        private string name;
        private List<int> ids;

        public ModuleData(KeyValuePair<string, List<int>> data) : this(data.Key, data.Value) { }

        public ModuleData(string moduleID, List<int> ids) {
            // The ids are copied into a new list, so later pickups on the profile do not change a
            // ModuleData that has already been returned.
            this.ids = new List<int>();

            // Only the first two parts are used: "Standard:Gear" gives theme "Standard" and name
            // "Gear". A key with no ':' makes strings[1] throw IndexOutOfRangeException.
            var strings = moduleID.Split(':');
            this.theme = strings[0];
            this.name = strings[1];

            this.ids.AddRange(ids);
        }

        public string Theme {
            get {
                return theme;
            }
        }

        public string Name {
            get {
                return name;
            }
        }

        public int Count {
            get {
                return ids.Count;
            }
        }
    }

    /// <summary>
    /// Plain value pair stored per level; GetCollectedParts returns a copy, so changing the
    /// returned value does not change the profile.
    /// </summary>
    public struct ModuleCollectedData {
        public int LevelId;
        public int CollectedParts;
        public ModuleCollectedData(int levelId, int parts) {
            LevelId = levelId;
            CollectedParts = parts;
        }
    }
}
