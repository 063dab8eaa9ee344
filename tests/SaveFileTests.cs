/*
 * Checks how a save is written and read back. A sample save is built from empty preferences and
 * changed in every kind of field, then saved as a desktop file and read back, and saved to
 * PlayerPrefs and reloaded. The desktop file is a version Int32 followed by the binary payload.
 * Load returns null on an unknown version and throws on a foreign type. PlayerPrefs is static and
 * shared, so test parallelization is turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveFileTests
{
    /// <summary>A save read from empty preferences, then changed in every kind of field.</summary>
    static NodesV1 Sample()
    {
        // A fresh temp file gives LoadMobile empty preferences, so every field not changed below
        // keeps its default.
        PlayerPrefs.path = Path.GetTempFileName();
        PlayerPrefs.Reload();
        var save = new SaveLoad_Data().LoadMobile();
        save.DruidPosX = 12.5f;
        save.DruidPosZ = -3;
        save.TrainingNum = 4;
        save.Skills[1] = save.Skills[9] = true;
        save.Pits[2] = 2;
        save.Animals[14] = 3;
        save.MagicMushrooms[19] = save.Fireplace[1] = save.PuzzleAltar = save.PuzzleFlowerGates = true;
        save.PuzzleFlowers[6] = 5;
        save.PuzzlePillars[0] = 2;
        return save;
    }

    [Fact]
    public void DesktopFileHoldsVersionThenPayloadAndReadsBack()
    {
        string path = Path.GetTempFileName();
        new SaveLoad_Data().Save(Sample(), path);
        byte[] file = File.ReadAllBytes(path);
        Assert.Equal(1, BitConverter.ToInt32(file, 0));

        var back = (NodesV1)new SaveLoad_Data().Load(path);
        Assert.Equal(12.5f, back.DruidPosX);
        Assert.Equal(new[] { false, true, false, false, false, false, false, false, false, true }, back.Skills);
        Assert.Equal(2, back.Pits[2]);
        Assert.True(back.PuzzleAltar);

        // Setting the version byte to 2 makes Load return null instead of a save.
        file[0] = 2;
        File.WriteAllBytes(path, file);
        Assert.Null(new SaveLoad_Data().Load(path));
    }

    [Fact]
    public void BinderRefusesTypesThatAreNeitherTheGamesNorPlainData()
    {
        var stream = new MemoryStream();
        new BinaryFormatter().Serialize(stream, new List<int> { 1 });
        string path = Path.GetTempFileName();
        // The version 1 header lets the read get past the version check to the binder, which must
        // refuse the List<int> payload.
        File.WriteAllBytes(path, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(new byte[] { 1, 0, 0, 0 }, stream.ToArray())));
        Assert.Throws<SerializationException>(() => new SaveLoad_Data().Load(path));
    }

    [Fact]
    public void MobileSaveGivesBackEveryField()
    {
        NodesV1 saved = Sample();
        new SaveLoad_Data().SaveMobile(saved);
        // Reload rereads the file, so the loaded values come from storage and not from memory.
        PlayerPrefs.Reload();
        NodesV1 loaded = new SaveLoad_Data().LoadMobile();
        foreach (var field in typeof(NodesV1).GetFields())
        {
            Assert.Equal(field.GetValue(saved), field.GetValue(loaded));
        }
    }
}
