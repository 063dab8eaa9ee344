using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
///  Контроллер игровой логики.
/// </summary>
public class GameController : MonoBehaviour {

	/// <summary>
	/// Персонаж для сохранения.
	/// </summary>
	public GameObject Druid;

	/// <summary>
	/// Растения, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] DeadPlants;

	public SearchObjectScript[] AltarWithRunes;

	/// <summary>
	/// Яблоки, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] Apples;

	/// <summary>
	/// Грибы, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] Mushrooms;

	/// <summary>
	/// Ягоды, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] Berries;

	/// <summary>
	/// Ветки, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] Woods;

	/// <summary>
	/// Камни, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] BigRocks;

	/// <summary>
	/// Цветы, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] Flowers;

	/// <summary>
	/// Ростки, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] HoleNuts;

	/// <summary>
	/// Черви, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] HoleWorms;

	/// <summary>
	/// Грибы, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] MagicMushrooms;

	/// <summary>
	/// Кролики, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] Rabbits;

	/// <summary>
	/// Кострища, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript[] Fireplace;

	/// <summary>
	/// Алтарь, которые нужно сохранять.
	/// </summary>
	public SearchObjectScript PuzzleAltar;

	/// <summary>
	/// Барьеры (столбы), которые нужно сохранять.
	/// </summary>
	public PuzzleGatesScript PuzzlePillarGates;

	/// <summary>
	/// Барьеры (цветы), которые нужно сохранять.
	/// </summary>
	public PuzzleGatesFlowersScript PuzzleFlowerGates;

	/// <summary>
	/// Кострища, которые нужно сохранять.
	/// </summary>
	public FireScript[] Campfire;

	/// <summary>
	/// Факелы, которые нужно сохранять.
	/// </summary>
	public FireScript[] CaveTorch;

	public FireScript[] Trash;

	/// <summary>
	/// Камни ям, которые нужно сохранять.
	/// </summary>
	public StateScript[] Pits;

	/// <summary>
	/// Жертвенные камни, которые нужно сохранять.
	/// </summary>
	public AltarScript[] PuzzleElements;

	/// <summary>
	/// Столбы, которые нужно сохранять.
	/// </summary>
	public PillarScript[] PuzzlePillars;

	/// <summary>
	/// Цветы, которые нужно сохранять.
	/// </summary>
	public PuzzleFlowerScript[] PuzzleFlowers;

	/// <summary>
	/// Статуи животных, которые нужно сохранять.
	/// </summary>
	public AnimalQuestScript[] Animals;

	public GameObject[] Hole;
	public GameObject[] Abyss;
	public GameObject[] Mountain;

	/// <summary>
	/// Registers this instance as the shared controller so other scripts, such as
	/// DemoThanksScript.Exit, can save through it. If several controllers exist, the last one to
	/// wake wins.
	/// </summary>
	void Awake()
	{
		GameManager.GameController = this;
	}

	/// <summary>
	/// Сохранение.
	/// </summary>
	public void Save(bool Master)
	{
		//ОСНОВНОЕ
		if (!Master)
		{
			
			// Only X and Z are stored. The height is never saved, so whatever restores the
			// position has to work out Y itself.
			SaveLoadScript.Nodes.DruidPosX = Druid.transform.position.x;
			SaveLoadScript.Nodes.DruidPosZ = Druid.transform.position.z;
		}
		else
		{
			// With Master set, the hero's real position is ignored and the fixed point (13, -235)
			// is stored instead.
			SaveLoadScript.Nodes.DruidPosX = 13;
			SaveLoadScript.Nodes.DruidPosZ = -235;
		}

		//РАСТЕНИЯ
		SaveLoadScript.Nodes.DeadPlants = new bool[DeadPlants.Length];
		// Each saved array is rebuilt at the current inspector length, and index i holds element
		// i. Reordering or inserting objects in the inspector shifts which saved flag belongs to
		// which object. A null entry throws here, and the save call at the end is then never
		// reached.
		for (int i = 0; i < DeadPlants.Length; i++)
		{
			SaveLoadScript.Nodes.DeadPlants[i] = DeadPlants[i].Searched;
		}
		SaveLoadScript.Nodes.AltarWithRunes = new bool[AltarWithRunes.Length];
		for (int i = 0; i < AltarWithRunes.Length; i++)
		{
			SaveLoadScript.Nodes.AltarWithRunes[i] = AltarWithRunes[i].Searched;
		}
		SaveLoadScript.Nodes.Woods = new bool[Woods.Length];
		for (int i = 0; i < Woods.Length; i++)
		{
			SaveLoadScript.Nodes.Woods[i] = Woods[i].Searched;
		}
		SaveLoadScript.Nodes.Mushrooms = new bool[Mushrooms.Length];
		for (int i = 0; i < Mushrooms.Length; i++)
		{
			SaveLoadScript.Nodes.Mushrooms[i] = Mushrooms[i].Searched;
		}
		SaveLoadScript.Nodes.Berries = new bool[Berries.Length];
		for (int i = 0; i < Berries.Length; i++)
		{
			SaveLoadScript.Nodes.Berries[i] = Berries[i].Searched;
		}
		SaveLoadScript.Nodes.Apples = new bool[Apples.Length];
		for (int i = 0; i < Apples.Length; i++)
		{
			SaveLoadScript.Nodes.Apples[i] = Apples[i].Searched;
		}
		SaveLoadScript.Nodes.BigRocks = new bool[BigRocks.Length];
		for (int i = 0; i < BigRocks.Length; i++)
		{
			SaveLoadScript.Nodes.BigRocks[i] = BigRocks[i].Searched;
		}
		SaveLoadScript.Nodes.Campfire = new bool[Campfire.Length];
		for (int i = 0; i < Campfire.Length; i++)
		{
			// Campfire, CaveTorch and Trash store their Fire flag, not Searched.
			SaveLoadScript.Nodes.Campfire[i] = Campfire[i].Fire;
		}

		SaveLoadScript.Nodes.CaveTorch = new bool[CaveTorch.Length];
		for (int i = 0; i < CaveTorch.Length; i++)
		{
			SaveLoadScript.Nodes.CaveTorch[i] = CaveTorch[i].Fire;
		}

		SaveLoadScript.Nodes.Flowers = new bool[Flowers.Length];
		for (int i = 0; i < Flowers.Length; i++)
		{
			SaveLoadScript.Nodes.Flowers[i] = Flowers[i].Searched;
		}

		SaveLoadScript.Nodes.HoleNuts = new bool[HoleNuts.Length];
		for (int i = 0; i < HoleNuts.Length; i++)
		{
			SaveLoadScript.Nodes.HoleNuts[i] = HoleNuts[i].Searched;
		}
		SaveLoadScript.Nodes.HoleWorms = new bool[HoleWorms.Length];
		for (int i = 0; i < HoleWorms.Length; i++)
		{
			SaveLoadScript.Nodes.HoleWorms[i] = HoleWorms[i].Searched;
		}

		SaveLoadScript.Nodes.MagicMushrooms = new bool[MagicMushrooms.Length];
		for (int i = 0; i < MagicMushrooms.Length; i++)
		{
			SaveLoadScript.Nodes.MagicMushrooms[i] = MagicMushrooms[i].Searched;
		}

		SaveLoadScript.Nodes.Pits = new int[Pits.Length];
		for (int i = 0; i < Pits.Length; i++)
		{
			// Pits keep an int Num rather than a flag.
			SaveLoadScript.Nodes.Pits[i] = Pits[i].Num;
		}
		SaveLoadScript.Nodes.Rabbits = new bool[Rabbits.Length];
		for (int i = 0; i < Rabbits.Length; i++)
		{
			SaveLoadScript.Nodes.Rabbits[i] = Rabbits[i].Searched;
		}

		SaveLoadScript.Nodes.Trash = new bool[Trash.Length];
		for (int i = 0; i < Trash.Length; i++)
		{
			SaveLoadScript.Nodes.Trash[i] = Trash[i].Fire;
		}



		//ГОЛОВОЛОМКА
		SaveLoadScript.Nodes.PuzzleAltar = PuzzleAltar.Searched;
		SaveLoadScript.Nodes.PuzzleElements = new bool[PuzzleElements.Length];
		for (int i = 0; i < PuzzleElements.Length; i++)
		{
			SaveLoadScript.Nodes.PuzzleElements[i] = PuzzleElements[i].Active;
		}

		// The two gates and PuzzleAltar are single references and must be assigned, or the save
		// stops here.
		SaveLoadScript.Nodes.PuzzlePillarGates = PuzzlePillarGates.Open;
		SaveLoadScript.Nodes.PuzzlePillars = new int[PuzzlePillars.Length];
		for (int i = 0; i < PuzzlePillars.Length; i++)
		{
			// Pillar and flower positions are stored as ints.
			SaveLoadScript.Nodes.PuzzlePillars[i] = PuzzlePillars[i].Position;
		}

		SaveLoadScript.Nodes.PuzzleFlowerGates = PuzzleFlowerGates.Open;
		SaveLoadScript.Nodes.PuzzleFlowers = new int[PuzzleFlowers.Length];
		for (int i = 0; i < PuzzleFlowers.Length; i++)
		{
			SaveLoadScript.Nodes.PuzzleFlowers[i] = PuzzleFlowers[i].Position;
		}

		SaveLoadScript.Nodes.Fireplace = new bool[Fireplace.Length];
		for (int i = 0; i < Fireplace.Length; i++)
		{
			// Fireplace holds SearchObjectScript, so it stores Searched even though it is
			// commented like Campfire.
			SaveLoadScript.Nodes.Fireplace[i] = Fireplace[i].Searched;
		}

		// Runs only after every field above is filled. SaveLoadScript.Nodes must already exist,
		// which is why DemoThanksScript.Exit checks it before saving.
		SaveLoadScript.Save();
	}
}
