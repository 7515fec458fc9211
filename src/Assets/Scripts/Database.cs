/*
 * Loads every game data table from JSON text assets under a Resources/JSON folder on first use and
 * serves lookups from static dictionaries. Every public getter calls Initialize first, so callers
 * need no setup step, and the first call parses all thirteen files in one go. Each file is
 * deserialized with JsonUtility into a wrapper class holding one array, then indexed by id or
 * name. Monsters get Init and items, barriers and moves get CreateTags during loading, so their
 * parsed lists are filled before any getter returns them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class Database {
	private static Dictionary<int, MonsterBaseData> monsters;
	private static Dictionary<string, MapBaseData> maps;
	private static Dictionary<int, EncounterBaseData> encounters;
	private static Dictionary<string, FloorBaseData> floors;
	private static Dictionary<int, RecipeBaseData> recipes;
	private static Dictionary<int, ItemBaseData> items;
	private static Dictionary<int, GatherBaseData> gathers;
	/// <summary>
	/// Groups the learnable-move rows by monster id, each group kept in ascending level order.
	/// </summary>
	private static Dictionary<int, List<MonsterMovesBaseData>> monstermoves;
	private static Dictionary<int, ElementBaseData> elements;
	private static Dictionary<int, StatusBaseData> statuses;
	private static Dictionary<int, MoveBaseData> moves;
	private static Dictionary<int, SignBaseData> signs;
	private static Dictionary<int, BarrierBaseData> barriers;

	/// <summary>
	/// Parses all tables in one pass; the order of the blocks is free because no table reads
	/// another while loading.
	/// </summary>
	private static void Initialize() {
		// The monsters dictionary doubles as the loaded marker, so later calls return at once.
		if (monsters != null) {
			return;
		}

		// Resources.Load takes a path relative to a Resources folder with no file extension.
		MonstersBaseData monstersBaseData = JsonUtility.FromJson<MonstersBaseData>(Resources.Load<TextAsset>("JSON/monsters").ToString());
		monsters = new Dictionary<int, MonsterBaseData>();
		for (int i = 0; i < monstersBaseData.monsters.Length; i++) {
			// Init splits the loved and hated strings before the record is stored, so Loved_Foods
			// and Hated_Foods are filled for every lookup.
			monstersBaseData.monsters[i].Init();

			// Dictionary.Add throws on a repeated key, so each id in the JSON must be distinct;
			// the same holds for every table below.
			monsters.Add(monstersBaseData.monsters[i].id, monstersBaseData.monsters[i]);
		}

		MapsBaseData mapsBaseData = JsonUtility.FromJson<MapsBaseData>(Resources.Load<TextAsset>("JSON/maps").ToString());
		maps = new Dictionary<string, MapBaseData>();
		for (int i = 0; i < mapsBaseData.maps.Length; i++) {
			// Maps are keyed by their name field, not their key field, so GetMapBaseData expects
			// the name.
			maps.Add(mapsBaseData.maps[i].name, mapsBaseData.maps[i]);
		}

		FloorsBaseData floorsBaseData = JsonUtility.FromJson<FloorsBaseData>(Resources.Load<TextAsset>("JSON/floors").ToString());
		floors = new Dictionary<string, FloorBaseData>();
		for (int i = 0; i < floorsBaseData.floors.Length; i++) {
			floors.Add(floorsBaseData.floors[i].name, floorsBaseData.floors[i]);
		}

		EncountersBaseData encountersBaseData = JsonUtility.FromJson<EncountersBaseData>(Resources.Load<TextAsset>("JSON/encounters").ToString());
		encounters = new Dictionary<int, EncounterBaseData>();
		for (int i = 0; i < encountersBaseData.encounters.Length; i++) {
			encounters.Add(encountersBaseData.encounters[i].id, encountersBaseData.encounters[i]);
		}

		ItemsBaseData itemsBaseData = JsonUtility.FromJson<ItemsBaseData>(Resources.Load<TextAsset>("JSON/items").ToString());
		items = new Dictionary<int, ItemBaseData>();
		for (int i = 0; i < itemsBaseData.items.Length; i++) {
			items.Add(itemsBaseData.items[i].id, itemsBaseData.items[i]);
			// CreateTags must run before ContainsTag, ContainsValueTag or GetTagValue are used on
			// the record.
			items[itemsBaseData.items[i].id].CreateTags();
		}

		BarriersBaseData barriersBaseData = JsonUtility.FromJson<BarriersBaseData>(Resources.Load<TextAsset>("JSON/barriers").ToString());
		barriers = new Dictionary<int, BarrierBaseData>();
		for (int i = 0; i < barriersBaseData.barriers.Length; i++) {
			barriers.Add(barriersBaseData.barriers[i].id, barriersBaseData.barriers[i]);
			barriers[barriersBaseData.barriers[i].id].CreateTags();
		}

		GathersBaseData gathersBaseData = JsonUtility.FromJson<GathersBaseData>(Resources.Load<TextAsset>("JSON/gathers").ToString());
		gathers = new Dictionary<int, GatherBaseData>();
		for (int i = 0; i < gathersBaseData.gathers.Length; i++) {
			gathers.Add(gathersBaseData.gathers[i].id, gathersBaseData.gathers[i]);
		}

		RecipesBaseData recipesBaseData = JsonUtility.FromJson<RecipesBaseData>(Resources.Load<TextAsset>("JSON/recipes").ToString());
		recipes = new Dictionary<int, RecipeBaseData>();
		for (int i = 0; i < recipesBaseData.recipes.Length; i++) {
			recipes.Add(recipesBaseData.recipes[i].id, recipesBaseData.recipes[i]);
		}

		MonstersMovesBaseData monstersMovesBaseData = JsonUtility.FromJson<MonstersMovesBaseData>(Resources.Load<TextAsset>("JSON/monstermoves").ToString());
		monstermoves = new Dictionary<int, List<MonsterMovesBaseData>>();

		for (int i = 0; i < monstersMovesBaseData.monstermoves.Length; i++) {
			// The first row for a monster creates its list; later rows append to it.
			if (!monstermoves.ContainsKey(monstersMovesBaseData.monstermoves[i].monster)) {
				monstermoves.Add(monstersMovesBaseData.monstermoves[i].monster, new List<MonsterMovesBaseData>());
			}

			monstermoves[monstersMovesBaseData.monstermoves[i].monster].Add(monstersMovesBaseData.monstermoves[i]);
			// Re-sorting after each append leaves every list ordered by level; rows added at
			// levels 5, 1, 3 end as 1, 3, 5. List.Sort is not stable, so rows with equal levels
			// keep no set order.
			monstermoves[monstersMovesBaseData.monstermoves[i].monster].Sort((x, y) => { return x.level.CompareTo(y.level); });
		}

		ElementsBaseData elementsBaseData = JsonUtility.FromJson<ElementsBaseData>(Resources.Load<TextAsset>("JSON/elements").ToString());
		elements = new Dictionary<int, ElementBaseData>();
		for (int i = 0; i < elementsBaseData.elements.Length; i++) {
			elements.Add(elementsBaseData.elements[i].id, elementsBaseData.elements[i]);
		}

		MovesBaseData movesBaseData = JsonUtility.FromJson<MovesBaseData>(Resources.Load<TextAsset>("JSON/moves").ToString());
		moves = new Dictionary<int, MoveBaseData>();
		for (int i = 0; i < movesBaseData.moves.Length; i++) {
			moves.Add(movesBaseData.moves[i].id, movesBaseData.moves[i]);
			moves[movesBaseData.moves[i].id].CreateTags();

		}

		StatusesBaseData statusesBaseData = JsonUtility.FromJson<StatusesBaseData>(Resources.Load<TextAsset>("JSON/statuses").ToString());
		statuses = new Dictionary<int, StatusBaseData>();
		for (int i = 0; i < statusesBaseData.statuses.Length; i++) {
			statuses.Add(statusesBaseData.statuses[i].id, statusesBaseData.statuses[i]);
		}

		SignsBaseData signsBaseData = JsonUtility.FromJson<SignsBaseData>(Resources.Load<TextAsset>("JSON/signs").ToString());
		signs = new Dictionary<int, SignBaseData>();
		for (int i = 0; i < signsBaseData.signs.Length; i++) {
			signs.Add(signsBaseData.signs[i].id, signsBaseData.signs[i]);
		}
	}

	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException for an unknown id, as in most getters
	/// below.
	/// </summary>
	public static MonsterBaseData GetMonsterBaseData(int id) {
		Initialize();
		return Database.monsters[id];
	}

	public static MapBaseData GetMapBaseData(string key) {
		Initialize();
		return Database.maps[key];
	}

	/// <summary>
	/// Returns a new list, so callers can change it without touching the cache.
	/// </summary>
	public static List<int> GetMonsterKeys() {
		Initialize();
		List<int> keys = new List<int>();
		foreach (int k in Database.monsters.Keys) {
			keys.Add(k);
		}

		return keys;
	}

	/// <summary>
	/// Logs each map and returns the map dictionary's keys, which are the map names.
	/// </summary>
	public static List<string> GetMapKeysAndNames() {
		var keyNames = new Dictionary<string, string>();
		Initialize();
		foreach (string key in Database.maps.Keys) {
			Debug.Log("Adding key " + key + " for map " + Database.maps[key].name);
			keyNames.Add(key, Database.maps[key].name);
		}
		return Database.maps.Keys.ToList();
	}

	public static FloorBaseData GetFloorBaseData(string key) {
		Initialize();
		return Database.floors[key];
	}

	public static EncounterBaseData GetEncounterBaseData(int key) {
		Initialize();
		return Database.encounters[key];
	}

	public static RecipeBaseData GetRecipeBaseData(int key) {
		Initialize();
		return Database.recipes[key];
	}

	public static List<int> GetRecipeKeys() {
		Initialize();
		return Database.recipes.Keys.ToList<int>();
	}

	public static GatherBaseData GetGatherBaseData(int key) {
		Initialize();
		return Database.gathers[key];
	}

	public static List<int> GetGatherKeys() {
		Initialize();
		return Database.gathers.Keys.ToList<int>();
	}

	/// <summary>
	/// Throws for a species that has no rows in the monstermoves file; the list returned is the
	/// cached one.
	/// </summary>
	public static List<MonsterMovesBaseData> GetMonsterMovesBaseData(int speciesID) {
		Initialize();
		return Database.monstermoves[speciesID];
	}

	public static MoveBaseData GetMoveBaseData(int moveID) {
		Initialize();
		return Database.moves[moveID];
	}

	public static ItemBaseData GetItemBaseData(int key) {
		Initialize();
		// Unlike most getters, an unknown item id gives null instead of an exception.
		if (!Database.items.ContainsKey(key)) {
			return null;
		}
		return Database.items[key];
	}

	public static ElementBaseData GetElementBaseData(int key) {
		Initialize();
		return Database.elements[key];
	}

	public static BarrierBaseData GetBarrierBaseData(int key) {
		Initialize();
		return Database.barriers[key];
	}

	public static StatusBaseData GetStatusBaseData(int key) {
		Initialize();
		return Database.statuses[key];
	}

	public static SignBaseData GetSignBaseData(int key) {
		Initialize();
		// An unknown sign id also gives null rather than throwing.
		if (!Database.signs.ContainsKey(key)) {
			return null;
		}

		return Database.signs[key];
	}

	/// <summary>
	/// Returns every item record in a new list.
	/// </summary>
	public static List<ItemBaseData> GetItemBaseData() {
		Initialize();
		var out_items = new List<ItemBaseData>();
		foreach (var pair in Database.items) {
			out_items.Add(pair.Value);
		}

		return out_items;
	}

	/// <summary>
	/// Collects every recipe whose components array includes the item; a recipe with components 3,
	/// 5, 5 is added once for item 5, since the check runs once per recipe.
	/// </summary>
	public static List<RecipeBaseData> GetRecipesThatUse(int itemID) {
		Initialize();
		var recipe_list = new List<RecipeBaseData>();
		foreach (var recipe in Database.recipes.Values) {
			if (recipe.components.Contains(itemID)) {
				recipe_list.Add(recipe);
			}
		}

		return recipe_list;
	}
}
