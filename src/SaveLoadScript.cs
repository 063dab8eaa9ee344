/*
 * Keeps the current game's data in the static Nodes field and moves it to and from storage through
 * a SaveLoad_Data instance. NewGame resets Nodes for a fresh run. Load replaces the object
 * wholesale, so references held to the old one no longer see current data.
 */
using System;
using UnityEngine;

public class SaveLoadScript : MonoBehaviour
{
    public static NodesV1 Nodes;
    static SaveLoad_Data _LoadNodes;
    static string savePath;

    private void Awake()
    {
    }
    private void Start()
    {
        // Save and Load depend on _LoadNodes, which is created only here.
        Nodes = new NodesV1();
        _LoadNodes = new SaveLoad_Data();
    }
    public static void NewGame()
    {
        // Only TrainingNum, 10 skill flags and 15 animal values are set; the other arrays stay
        // null.
        Nodes = new NodesV1();
        Nodes.TrainingNum = 0;
        Nodes.Skills = new bool[10];
        Nodes.Animals = new int[15];

    }
    public static void Save()
    {
        _LoadNodes.SaveMobile(Nodes);
    }
    public static void Load()
    {
        Nodes = _LoadNodes.LoadMobile();
    }
    public static bool SaveExists()
    {
        return PlayerPrefs.HasKey("DruidPosX");
    }
}

[Serializable]
public class NodesV1
{
    public float DruidPosX;
    public float DruidPosZ;

    public int[] Pits;
    public int[] PuzzlePillars;
    public int[] PuzzleFlowers;
    public int[] Animals;
    public int TrainingNum;

    public bool[] Skills;
    public bool[] DeadPlants;
    public bool[] AltarWithRunes;
    public bool[] Apples;
    public bool[] Mushrooms;
    public bool[] Berries;
    public bool[] Woods;
    public bool[] BigRocks;
    public bool[] Campfire;
    public bool[] CaveTorch;
    public bool[] Flowers;
    public bool[] HoleNuts;
    public bool[] HoleWorms;
    public bool[] MagicMushrooms;
    public bool[] Rabbits;
    public bool[] Trash;
    public bool[] PuzzleElements;
    public bool[] Fireplace;
    public bool PuzzleAltar;
    public bool PuzzlePillarGates;
    public bool PuzzleFlowerGates;
}
