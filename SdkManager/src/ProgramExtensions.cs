/*
 * Captures a program's adjustable state as plain Json.NET-serializable objects and can write it
 * back later. A snapshot takes balance, bass/middle/treble and feature values from the program,
 * and volumes, IntelliZoom and side-look focus from the hearing system. UpdateBaseProgram replays
 * these values onto a program and system on a background task, after calling Lock(1000) on the
 * system. The copy constructor copies references, so a copy shares its Features dictionary and
 * nested objects with its source.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SdkManager
{
public class ReadOnlyProgram {

    /// <summary>
    /// Json.NET calls this on deserialization and then fills the public setters. Neither
    /// constructor below sets UniqueKey, so it starts null in every copy and snapshot.
    /// </summary>
    [JsonConstructor]
    internal ReadOnlyProgram() { }

    internal ReadOnlyProgram(ReadOnlyProgram source)
    {
        // A null source leaves every property at its default: null references and zero numbers.
        if (source == null)
        {
            return;
        }

        BaseProgramKey = source.BaseProgramKey;
        Name = source.Name;
        Id = source.Id;
        ProgramType = source.ProgramType;
        BalanceVolume = source.BalanceVolume;
        SpatialConfiguration = source.SpatialConfiguration;
        BassMiddleTrebleVolume = source.BassMiddleTrebleVolume;
        // Reference copy: both objects share one Features dictionary and the same spatial and tone
        // objects, so a change through one shows in the other.
        Features = source.Features;
        LeftVolume = source.LeftVolume;
        RightVolume = source.RightVolume;
        StreamerLeftVolume = source.StreamerLeftVolume;
        StreamerRightVolume = source.StreamerRightVolume;
    }

    internal ReadOnlyProgram(IHearingSystem hearingSystem, IProgram baseProgram, string name = null)
    {
        // With either argument null, Features, SpatialConfiguration and BassMiddleTrebleVolume all
        // stay null.
        if (baseProgram == null || hearingSystem == null)
        {
            return;
        }

        BaseProgramKey = InternalProgramUniqueId.GetBaseProgramKey(baseProgram);
        Name = name ?? baseProgram.Name;
        Id = baseProgram.Id;
        ProgramType = baseProgram.ProgramType;
        // A program without a balance control is recorded as balance 0.
        BalanceVolume = baseProgram.BalanceVolume?.Value ?? 0;
        // Read from the hearing system rather than the program, so this records the system-wide
        // setting at capture time.
        SpatialConfiguration = new ReadOnlySpatialConfiguration(
            hearingSystem.IntelliZoom, hearingSystem.SideLookNarrowFocus);
        // When the program has no tone object, bass, middle and treble are recorded as 0.
        BassMiddleTrebleVolume = new ReadOnlyBassMiddleTrebleVolume(baseProgram.BassMiddleTrebleVolume);
        Features = new Dictionary<FeatureType, ReadOnlyFeature>();
        if (baseProgram.Features != null)
        {
            foreach (var item in baseProgram.Features)
            {
                // Null feature entries are skipped, so the snapshot holds only features that had
                // an object.
                if (item.Value != null)
                {
                    Features.Add(item.Key, new ReadOnlyFeature(item.Value));
                }
            }
        }
        LeftVolume = hearingSystem.LeftVolume;
        RightVolume = hearingSystem.RightVolume;
        StreamerLeftVolume = hearingSystem.StreamerLeftVolume;
        StreamerRightVolume = hearingSystem.StreamerRightVolume;
    }

    public string Name { get; set; }

    public int Id { get; set; }

    public ProgramType ProgramType { get; set; }

    public Dictionary<FeatureType, ReadOnlyFeature> Features { get; set; }

    public int BalanceVolume { get; set; }

    public ReadOnlySpatialConfiguration SpatialConfiguration { get; set; }

    public ReadOnlyBassMiddleTrebleVolume BassMiddleTrebleVolume { get; set; }

    /// <summary>
    /// Gives null for a missing key or a null dictionary, where the indexer alone would throw.
    /// </summary>
    internal ReadOnlyFeature GetFeature(FeatureType name)
    {
        if (!HasFeature(name))
        {
            return null;
        }
        return Features[name];
    }

    internal bool HasFeature(FeatureType name)
    {
        return Features != null && Features.ContainsKey(name);
    }

    public int LeftVolume { get; set; }

    public int RightVolume { get; set; }

    public int StreamerLeftVolume { get; set; }

    public int StreamerRightVolume { get; set; }

    public string BaseProgramKey { get; set; }

    public string UniqueKey { get; set; }

    internal void UpdateBaseProgram(IHearingSystem system, IProgram baseProgram)
    { 
        // Runs on a thread-pool task, so this method returns before any value is written; values
        // are replayed only after Lock(1000) returns.
        Task.Run(() => { 
            var sys = system as BaseHearingSystem;
            sys.Lock(1000);
            ActionUpdateBaseProgram(system, baseProgram);
        });
    }

    void ActionUpdateBaseProgram(IHearingSystem system, IProgram baseProgram) { 
        LogUtils.SdkLog(this, $"*** CONTINUED AFTER LOCK {DateTime.UtcNow.Ticks}");
        // A program without a balance control keeps its current balance.
        if (baseProgram.BalanceVolume != null)
        {
            baseProgram.BalanceVolume.Value = BalanceVolume;
        }
        system.SideLookNarrowFocus = SpatialConfiguration.SideLookNarrowFocus;
        system.IntelliZoom = SpatialConfiguration.IntelliZoom;
        baseProgram.BassMiddleTrebleVolume.Update(
            BassMiddleTrebleVolume.Bass,
            BassMiddleTrebleVolume.Middle,
            BassMiddleTrebleVolume.Treble);
        // Only features the target program still offers are written. Snapshot entries for absent
        // features are ignored, and features missing from the snapshot keep their current value.
        foreach (var item in Features)
        {
            var feature = baseProgram.GetFeature(item.Key);
            if (feature != null)
            {
                feature.Value = item.Value.Value;
            }
        }
        system.LeftVolume = LeftVolume;
        system.RightVolume = RightVolume;
        system.StreamerLeftVolume = StreamerLeftVolume;
        system.StreamerRightVolume = StreamerRightVolume;
    }

}

public class ReadOnlySpatialConfiguration {

    [JsonConstructor]
    internal ReadOnlySpatialConfiguration() { }

    internal ReadOnlySpatialConfiguration(
        int intelliZoom, SideLookNarrowFocusHS sideLookNarrowFocus)
    {
        IntelliZoom = intelliZoom;
        SideLookNarrowFocus = sideLookNarrowFocus;
    }

    public int IntelliZoom { get; set; }

    public SideLookNarrowFocusHS SideLookNarrowFocus { get; set; }
}

public class ReadOnlyBassMiddleTrebleVolume {

    [JsonConstructor]
    internal ReadOnlyBassMiddleTrebleVolume() { }

    internal ReadOnlyBassMiddleTrebleVolume(BassMiddleTrebleVolume volume)
    {
        if (volume == null)
        {
            return;
        }
        Bass = volume.Bass;
        Middle = volume.Middle;
        Treble = volume.Treble;
    }

    public int Bass { get; set; }

    public int Middle { get; set; }

    public int Treble { get; set; }
}

public class ReadOnlyFeature {

    [JsonConstructor]
    internal ReadOnlyFeature() { }

    internal ReadOnlyFeature(IFeature value)
    {
        Value = value.Value;
    }

    public FeatureValue Value { get; set; }
}

public static class IProgramExtensions
{
    /// <summary>
    /// Only BaseProgram and PersonalProgram provide a clone; any other IProgram, or null, gives
    /// null.
    /// </summary>
    internal static ReadOnlyProgram GetClone(this IProgram program)
    {
        if (program is BaseProgram)
        {
            return (program as BaseProgram)?.Clone;
        }
        else if (program is PersonalProgram)
        {
            return (program as PersonalProgram)?.Clone;
        }
        return null;
    }
    /// <summary>
    /// Snapshots against whatever device is paired at call time. A null name keeps the program's
    /// own name, which is what the public overload below passes.
    /// </summary>
    internal static ReadOnlyProgram CreateSnapshot(this IProgram program, string name)
    {
        return new ReadOnlyProgram(BaseSDKManager.Instance.PairedDevice, program, name);
    }

    public static ReadOnlyProgram CreateSnapshot(this IProgram program)
    {
        return program.CreateSnapshot(null);
    }
}
}
