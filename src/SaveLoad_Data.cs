/*
 * Saves and loads game progress in two forms. One is a binary file: four bytes carry a version
 * number, followed by a BinaryFormatter payload. The other is a flat set of PlayerPrefs keys. Save
 * and Load share the file layout, and Load only rebuilds a NodesV1 when the version is 1.
 * SaveMobile and LoadMobile share key names built as a field prefix plus an array index, so both
 * must agree on prefixes and array sizes. ClassBinder is set on the formatter on both binary paths
 * and limits which types the deserializer may create.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveLoad_Data
{
    /// <summary>
    /// Shared formatter used only by Load; Save builds a fresh formatter on each call.
    /// </summary>
    BinaryFormatter bformatter = new BinaryFormatter();
    /// <summary>
    /// Set by Save from the saved object's type; Load declares a local of the same name and never
    /// reads this field.
    /// </summary>
    private int Version;

    /// <summary>
    /// Save the object into the file to the specific filepath.
    /// The version named will adopt the current namespace program that
    /// it was build at. In this case, <see cref="NodesV1"/> would
    /// contains all version 1 protocol save.
    /// File layout is a 4-byte version followed by the BinaryFormatter payload. For example, a
    /// 100-byte payload gives a 104-byte file whose first 4 bytes hold 1.
    /// </summary>
    /// <param name="data"> The data that we want to save </param>
    /// <param name="filepath"> The path that the file go save under. </param>
    public void Save(object data, string filepath)
    {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new ClassBinder();

        MemoryStream streamer = new MemoryStream();
        
        // Pop all data into serializer and then pop them into the file
        bf.Serialize(streamer, data);
        // Takes the version from the runtime type name: a NodesV1 object gives "NodesV1", which
        // becomes "1" and then 1. If removing "NodesV" leaves non-digit text, Convert.ToInt32
        // throws after serialization has run and before anything is written.
        Version = Convert.ToInt32(data.GetType().ToString().Replace("NodesV",""));
        byte[] bytes = streamer.ToArray();
        // BitConverter writes the int in the machine's byte order, and Load reads it back with
        // BitConverter.ToInt32 in that same order.
        byte[] version = BitConverter.GetBytes(Version);
        byte[] bytesPluseVersion = new byte[bytes.Length + sizeof(int)];

        // The payload goes after a 4-byte gap, then the version fills that gap; the two copies do
        // not overlap, so their order does not matter.
        Array.Copy(bytes, 0, bytesPluseVersion, sizeof(int), bytes.Length);
        Array.Copy(version, 0, bytesPluseVersion, 0, version.Length);

        // WriteAllBytes creates or replaces the whole file in one step.
        File.WriteAllBytes(filepath, bytesPluseVersion);

        streamer.Close();
    }

    /// <summary>
    /// Load the object from file.
    /// </summary>
    /// <param name="filepath"> The path that the file go to. </param>
    /// <returns></returns>
    public object Load(string filepath)
    {
        int Version;

        // The file must hold at least 4 bytes; with fewer, reading the version or sizing the
        // payload array throws.
        byte[] file = File.ReadAllBytes(filepath);
        /// Transforming file[0 to 3] byte into Version value
        Version = BitConverter.ToInt32(file, 0);
        //Converting everything else in Version instead of first 4 bytes
        byte[] bytes = new byte[file.Length - sizeof(int)];

        // For example, a 104-byte file yields a 100-byte payload that starts at file offset 4.
        Array.Copy(file, sizeof(int), bytes, 0, file.Length - sizeof(int));
        
        Stream stream = new MemoryStream(bytes);

        // The binder is set before Deserialize so each type named in the payload is checked by
        // ClassBinder.BindToType.
        bformatter.Binder = new ClassBinder();
        
        // Handling in different version. 
        if (Version == 1)
        {
            // The cast holds only when the payload's root object is a NodesV1; otherwise it throws
            // InvalidCastException.
            NodesV1 data = (NodesV1)bformatter.Deserialize(stream);
            /// Close the stream after it done use.
            stream.Close();
            /// return it.
            return data;
        }

        // Any version other than 1 yields null without deserializing the payload.
        return null;
    }

    /// <summary>
    /// Switch both the desktop save to Mobile Save.
    /// </summary>
    /// <param name="save"> The save object. </param>
    public void SaveMobile(object save)
    {
        /// Transfer all saving data from desktop to mobile version.
        NodesV1 s = (NodesV1)save;
        // The cast above throws unless save is a NodesV1. Each value gets its own key, and arrays
        // use a prefix plus index: Woods[2] is stored under "Woods2".
        PlayerPrefs.SetFloat("DruidPosX", s.DruidPosX);
        PlayerPrefs.SetFloat("DruidPosZ", s.DruidPosZ);

        for (int i = 0; i < s.Skills.Length; i++)
        {
            // Skills uses the prefix "Skill", and LoadMobile reads that same prefix. Bools are
            // stored as 1 or 0 because PlayerPrefs has no bool type.
            PlayerPrefs.SetInt("Skill" + i, s.Skills[i] ? 1 : 0);
        }

        PlayerPrefs.SetInt("TrainingNum", s.TrainingNum);

        for (int i = 0; i < s.DeadPlants.Length; i++)
        {
            PlayerPrefs.SetInt("DeadPlants" + i, s.DeadPlants[i] ? 1 : 0);
        }

        for (int i = 0; i < s.AltarWithRunes.Length; i++)
        {
            PlayerPrefs.SetInt("AltarWithRunes" + i, s.AltarWithRunes[i] ? 1 : 0);
        }

        for (int i = 0; i < s.Woods.Length; i++)
        {
            PlayerPrefs.SetInt("Woods" + i, s.Woods[i] ? 1 : 0);
        }

        for (int i = 0; i < s.Mushrooms.Length; i++)
        {
            PlayerPrefs.SetInt("Mushrooms" + i, s.Mushrooms[i] ? 1 : 0);
        }

        for (int i = 0; i < s.Berries.Length; i++)
        {
            PlayerPrefs.SetInt("Berries" + i, s.Berries[i] ? 1 : 0);
        }

        for (int i = 0; i < s.Apples.Length; i++)
        {
            PlayerPrefs.SetInt("Apples" + i, s.Apples[i] ? 1 : 0);
        }

        for (int i = 0; i < s.BigRocks.Length; i++)
        {
            PlayerPrefs.SetInt("BigRocks" + i, s.BigRocks[i] ? 1 : 0);
        }

        for (int i = 0; i < s.Campfire.Length; i++)
        {
            PlayerPrefs.SetInt("Campfire" + i, s.Campfire[i] ? 1 : 0);
        }

        for (int i = 0; i < s.CaveTorch.Length; i++)
        {
            PlayerPrefs.SetInt("CaveTorch" + i, s.CaveTorch[i] ? 1 : 0);
        }

        for (int i = 0; i < s.Flowers.Length; i++)
        {
            PlayerPrefs.SetInt("Flowers" + i, s.Flowers[i] ? 1 : 0);
        }

        for (int i = 0; i < s.HoleNuts.Length; i++)
        {
            PlayerPrefs.SetInt("HoleNuts" + i, s.HoleNuts[i] ? 1 : 0);
        }

        for (int i = 0; i < s.HoleWorms.Length; i++)
        {
            PlayerPrefs.SetInt("HoleWorms" + i, s.HoleWorms[i] ? 1 : 0);
        }

        for (int i = 0; i < s.MagicMushrooms.Length; i++)
        {
            PlayerPrefs.SetInt("MagicMushrooms" + i, s.MagicMushrooms[i] ? 1 : 0);
        }

        for (int i = 0; i < s.Pits.Length; i++)
        {
            // Pits, PuzzlePillars, PuzzleFlowers and Animals are int arrays, so their values are
            // stored as they are rather than as 1 or 0.
            PlayerPrefs.SetInt("Pits" + i, s.Pits[i]);
        }

        for (int i = 0; i < s.Rabbits.Length; i++)
        {
            PlayerPrefs.SetInt("Rabbits" + i, s.Rabbits[i] ? 1 : 0);
        }

        for (int i = 0; i < s.Trash.Length; i++)
        {
            PlayerPrefs.SetInt("Trash" + i, s.Trash[i] ? 1 : 0);
        }

        // PuzzleAltar and the two gate flags are single bools, so their keys carry no index.
        PlayerPrefs.SetInt("PuzzleAltar", s.PuzzleAltar ? 1 : 0);

        for (int i = 0; i < s.PuzzleElements.Length; i++)
        {
            PlayerPrefs.SetInt("PuzzleElements" + i, s.PuzzleElements[i] ? 1 : 0);
        }

        PlayerPrefs.SetInt("PuzzlePillarGates", s.PuzzlePillarGates ? 1 : 0);

        for (int i = 0; i < s.PuzzlePillars.Length; i++)
        {
            PlayerPrefs.SetInt("PuzzlePillars" + i, s.PuzzlePillars[i]);
        }

        PlayerPrefs.SetInt("PuzzleFlowerGates", s.PuzzleFlowerGates ? 1 : 0);

        for (int i = 0; i < s.PuzzleFlowers.Length; i++)
        {
            PlayerPrefs.SetInt("PuzzleFlowers" + i, s.PuzzleFlowers[i]);
        }

        for (int i = 0; i < s.Animals.Length; i++)
        {
            PlayerPrefs.SetInt("Animals" + i, s.Animals[i]);
        }

        for (int i = 0; i < s.Fireplace.Length; i++)
        {
            PlayerPrefs.SetInt("Fireplace" + i, s.Fireplace[i] ? 1 : 0);
        }

        // Writes the pending PlayerPrefs changes to storage now instead of waiting for the
        // application to quit.
        PlayerPrefs.Save();
        
    }

    /// <summary>
    /// Load the mobile's save from <see cref="PlayerPrefs"/> to <see cref="NodesV1"/> save.
    /// </summary>
    /// <returns></returns>
    public NodesV1 LoadMobile()
    {
        NodesV1 save = new NodesV1();
        // This make sure that it not go null error.
        save.AltarWithRunes = new bool[5];
        // These lengths decide how many indexed keys are read back. For example, MagicMushrooms
        // reads MagicMushrooms0 to MagicMushrooms19. Saved entries past these lengths are ignored,
        // and unsaved indexes keep their default.
        save.Animals = new int[15];
        save.Apples = new bool[3];
        save.Berries = new bool[3];
        save.BigRocks = new bool[3];
        save.Campfire = new bool[10];
        save.CaveTorch = new bool[8];
        save.DeadPlants = new bool[7];
        save.Fireplace = new bool[2];
        save.Flowers = new bool[3];
        save.HoleNuts = new bool[3];
        save.HoleWorms = new bool[3];
        save.MagicMushrooms = new bool[20];
        save.Mushrooms = new bool[3];
        save.Pits = new int[3];
        save.PuzzleElements = new bool[4];
        save.PuzzleFlowers = new int[7];
        save.PuzzlePillars = new int[4];
        save.Rabbits = new bool[7];
        save.Skills = new bool[10];
        save.Trash = new bool[3];
        save.Woods = new bool[6];

        /// Mobile to Desktop version
        save.DruidPosX = PlayerPrefs.GetFloat("DruidPosX");
        // PlayerPrefs.GetFloat returns 0 for a missing key, so with no mobile save the position
        // comes back as X 0, Z 0.
        save.DruidPosZ = PlayerPrefs.GetFloat("DruidPosZ");

        for (int i = 0; i < save.Skills.Length; i++)
        {
            // A missing key reads as 0 and so becomes false; only a stored 1 gives true.
            save.Skills[i] = (PlayerPrefs.GetInt("Skill" + i) == 1 ? true : false);
        }

        save.TrainingNum = PlayerPrefs.GetInt("TrainingNum");

        for (int i = 0; i < save.DeadPlants.Length; i++)
        {
            save.DeadPlants[i] = (PlayerPrefs.GetInt("DeadPlants" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.AltarWithRunes.Length; i++)
        {
            save.AltarWithRunes[i] = (PlayerPrefs.GetInt("AltarWithRunes" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.Woods.Length; i++)
        {
            save.Woods[i] = (PlayerPrefs.GetInt("Woods" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.Mushrooms.Length; i++)
        {
            save.Mushrooms[i] = (PlayerPrefs.GetInt("Mushrooms" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.Berries.Length; i++)
        {
            save.Berries[i] = (PlayerPrefs.GetInt("Berries" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.Apples.Length; i++)
        {
            save.Apples[i] = (PlayerPrefs.GetInt("Apples" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.BigRocks.Length; i++)
        {
            save.BigRocks[i] = (PlayerPrefs.GetInt("BigRocks" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.Campfire.Length; i++)
        {
            save.Campfire[i] = (PlayerPrefs.GetInt("Campfire" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.CaveTorch.Length; i++)
        {
            save.CaveTorch[i] = (PlayerPrefs.GetInt("CaveTorch" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.Flowers.Length; i++)
        {
            save.Flowers[i] = (PlayerPrefs.GetInt("Flowers" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.HoleNuts.Length; i++)
        {
            save.HoleNuts[i] = (PlayerPrefs.GetInt("HoleNuts" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.HoleWorms.Length; i++)
        {
            save.HoleWorms[i] = (PlayerPrefs.GetInt("HoleWorms" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.MagicMushrooms.Length; i++)
        {
            save.MagicMushrooms[i] = (PlayerPrefs.GetInt("MagicMushrooms" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.Pits.Length; i++)
        {
            // Int arrays take the stored value as it is, or 0 when the key is missing.
            save.Pits[i] = PlayerPrefs.GetInt("Pits" + i);
        }

        for (int i = 0; i < save.Rabbits.Length; i++)
        {
            save.Rabbits[i] = (PlayerPrefs.GetInt("Rabbits" + i) == 1 ? true : false);
        }

        for (int i = 0; i < save.Trash.Length; i++)
        {
            save.Trash[i] = (PlayerPrefs.GetInt("Trash" + i) == 1 ? true : false);
        }

        save.PuzzleAltar = (PlayerPrefs.GetInt("PuzzleAltar") == 1 ? true : false);

        for (int i = 0; i < save.PuzzleElements.Length; i++)
        {
            save.PuzzleElements[i] = (PlayerPrefs.GetInt("PuzzleElements" + i) == 1 ? true : false);
        }

        save.PuzzlePillarGates = (PlayerPrefs.GetInt("PuzzlePillarGates") == 1 ? true : false);

        for (int i = 0; i < save.PuzzlePillars.Length; i++)
        {
            save.PuzzlePillars[i] = PlayerPrefs.GetInt("PuzzlePillars" + i);
        }

        save.PuzzleFlowerGates = (PlayerPrefs.GetInt("PuzzleFlowerGates") == 1 ? true : false);

        for (int i = 0; i < save.PuzzleFlowers.Length; i++)
        {
            save.PuzzleFlowers[i] = PlayerPrefs.GetInt("PuzzleFlowers" + i);
        }

        for (int i = 0; i < save.Animals.Length; i++)
        {
            save.Animals[i] = PlayerPrefs.GetInt("Animals" + i);
        }

        for (int i = 0; i < save.Fireplace.Length; i++)
        {
            save.Fireplace[i] = (PlayerPrefs.GetInt("Fireplace" + i) == 1 ? true : false);
        }
    
        // Every array in the returned object is allocated, even when no keys were found.
        return save;
    }
}

/// <summary>
/// Binder that lets deserialization create only serializable types resolved in the executing
/// assembly, or primitive, string and decimal types and arrays of them from the core library; any
/// other type throws.
/// </summary>
public sealed class ClassBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        // An empty assembly or type name skips both lookups and falls through to the exception.
        if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
        {
            // The recorded assembly name is replaced, so a game type such as NodesV1 resolves in
            // the running assembly whatever assembly the stream names.
            assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;

            Type gameType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            if (gameType != null && gameType.IsSerializable)
            {
                return gameType;
            }

            // typeof(int).Assembly is the core library, so this finds types like System.Int32 that
            // the lookup tied to the game assembly does not.
            Type coreType = typeof(int).Assembly.GetType(typeName);
            if (coreType != null && IsPlainData(coreType))
            {
                return coreType;
            }
        }

        throw new SerializationException("Unexpected type in save data: " + typeName);
    }

    private static bool IsPlainData(Type type)
    {
        // Strips array ranks down to the element type, so int[][] is judged as int and bool[] as
        // bool.
        while (type.IsArray)
        {
            type = type.GetElementType();
        }

        // Only primitives, string and decimal pass; other core types, such as DateTime or
        // collection classes, are refused.
        return type.IsPrimitive || type == typeof(string) || type == typeof(decimal);
    }
}
