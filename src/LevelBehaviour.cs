/*
 * Runs the level for editing and play on top of SnippetBehaviour. It lists level files from
 * resources and the write path, loads and saves levels, and edits the slice chain by inserting or
 * removing slices while shifting the decorations and items to their right. Items and decorations
 * are picked by nearest xy distance under half a unit, and teleporter pairs are deleted together
 * through list adjacency. Survival mode fills a hidden pool with up to 16 random snippets. Each
 * LateUpdate then recycles slices the player has passed and keeps at least four in play while a
 * timer counts down.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Models;

public class LevelBehaviour : SnippetBehaviour
{
	public string level_name = "test_level";
	public int generateNRandomTiles = 5;
	/// <summary>
	/// Set in the constructor and cleared in OnDestroy, so it points at the most recently
	/// constructed level.
	/// </summary>
	public static LevelBehaviour instance = null;
	
	
	private TimerBehaviour timer;
	private GameObject snipped_pool_group;
	/// <summary>
	/// Snippets parked under the pool group, ready to be appended in survival mode; LateUpdate
	/// takes index 0 after shuffling and returns recycled slices here.
	/// </summary>
	private List<SnippetBehaviour> snippet_pool = new List<SnippetBehaviour>();

	private bool is_in_survival_mode = false;
	private bool SurvivalModeDone = false;
	/// <summary>
	/// Last whole second shown in the countdown notice; it stays -1 until the first notice, which
	/// also keeps LateUpdate from ending survival before any countdown was shown.
	/// </summary>
	private int last_seconds_announced = -1;

	/// <summary>
	/// Set at the end of Initialize, so a later call, such as the one from Awake after an explicit
	/// call, does nothing.
	/// </summary>
	private bool initialized = false;
	public LevelBehaviour() : base() {
		instance = this;
	}
	/// <summary>
	/// Loads every chapter in turn and returns the first entry whose path equals level_name, or
	/// null when no chapter lists it.
	/// </summary>
	public Chapter.Level level_meta_data {
		get {
			foreach (var chapter in Story.Instance.chapters) {
				foreach (var level in Chapter.Load(chapter.major).levels) {
					if (level.path==level_name) 
						return level;
				}
			}
			return null;
		}
	} 
	/// <summary>
	/// Loads all GameObject assets under the Resources folder Prefabs/ plus the given subpath; an
	/// empty folder yields an empty list.
	/// </summary>
	public List<GameObject> findPrefabs(string what) {
		List<GameObject> objects = new List<GameObject>(); 		
		foreach (var go in Resources.LoadAll("Prefabs/"+what, typeof(GameObject))) {
			objects.Add(go as GameObject);
		}
		return objects;
	}	
	public List<GameObject> findSlices() {
		return findPrefabs("Slices/Meshes");
	}

	public List<GameObject> findObstacles() {
		return findPrefabs("Obstacles");
	}
	public List<GameObject> findItems() {
		return findPrefabs("Items");
	}

	public List<GameObject> findDecorations() {
		return findPrefabs("Decorations");
	}
	
	/// <summary>
	/// Clones the picked prefab and places it right after the selected slice, or at the front when
	/// none is selected. It copies theme and mirroring from the prefab and lays out the chain
	/// again. Decorations and items right of the new left anchor then shift by the anchor span: a
	/// slice from x=10 to x=14 rising 1 unit moves an item at x=12 to (16, y+1).
	/// </summary>
	public SliceBehaviour InsertSliceAfter(SliceBehaviour selected_slice, GameObject picked_object)
	{	
		GameObject go = Instantiate(picked_object) as GameObject;
		// Puts the clone and all its children on layer 0.
		UnityHelpers.SetLayerRecursive(go, 0);
		SliceBehaviour sb = go.GetComponent<SliceBehaviour>();
		sb.transform.localScale = Vector3.one;
		if (selected_slice != null) {
			// FindIndex returns -1 for a slice not in the list, which makes the insert land at
			// index 0.
			int index = slices.FindIndex(x => x == selected_slice);
			slices.Insert(index+1, sb);
		} else {
			slices.Insert(0, sb);
		}
		sb.transform.parent = slice_group.transform;
		sb.theme = picked_object.GetComponent<SliceBehaviour>().theme;
		sb.mirrored = picked_object.GetComponent<SliceBehaviour>().mirrored;
		// The shift below reads the new slice's anchors after Reposition has placed it.
		this.Reposition();

		foreach (var decoration in decorations) {
			if (decoration.transform.position.x > sb.Anchor_l.transform.position.x) {
				decoration.transform.position = new Vector3(
					decoration.transform.position.x + (sb.Anchor_r.transform.position.x - sb.Anchor_l.transform.position.x),
					decoration.transform.position.y + (sb.Anchor_r.transform.position.y - sb.Anchor_l.transform.position.y),
					decoration.transform.position.z
				);
			}
		}
		foreach (var item in items) {
			if (item.transform.position.x > sb.Anchor_l.transform.position.x) {
				item.transform.position = new Vector3(
					item.transform.position.x + (sb.Anchor_r.transform.position.x - sb.Anchor_l.transform.position.x),
					item.transform.position.y + (sb.Anchor_r.transform.position.y - sb.Anchor_l.transform.position.y),
					item.transform.position.z
				);
			}
		}
		
		return sb;
	}
	
	/// <summary>
	/// Takes the slice out of the chain and drops decorations and items lying strictly between its
	/// anchors. Everything right of its left anchor shifts back by the anchor span, then the slice
	/// is destroyed and the chain laid out again.
	/// </summary>
	public void RemoveSlice(SliceBehaviour selected_slice)
	{
		slices.Remove(selected_slice);
		// Removals are collected and applied after the loops, since a list cannot change while it
		// is being enumerated.
		List<DecorationBehaviour> decorations_to_remove = new List<DecorationBehaviour>();
		foreach (var decoration in decorations) {
			// between
			if (decoration.transform.position.x > selected_slice.Anchor_l.transform.position.x) {
				if (decoration.transform.position.x < selected_slice.Anchor_r.transform.position.x) {
					decorations_to_remove.Add(decoration);
					Destroy(decoration.gameObject);
				}
				// after
				decoration.transform.position = new Vector3(
					decoration.transform.position.x - (selected_slice.Anchor_r.transform.position.x - selected_slice.Anchor_l.transform.position.x),
					decoration.transform.position.y - (selected_slice.Anchor_r.transform.position.y - selected_slice.Anchor_l.transform.position.y),
					decoration.transform.position.z
				);
			}
		}
		
		List<ItemBehaviour> items_to_remove = new List<ItemBehaviour>();
		foreach (var item in items) {
			// between
			if (item.transform.position.x > selected_slice.Anchor_l.transform.position.x) {
				if (item.transform.position.x < selected_slice.Anchor_r.transform.position.x) {
					items_to_remove.Add(item);
					Destroy(item.gameObject);
				}
				// after
				item.transform.position = new Vector3(
					item.transform.position.x - (selected_slice.Anchor_r.transform.position.x - selected_slice.Anchor_l.transform.position.x),
					item.transform.position.y - (selected_slice.Anchor_r.transform.position.y - selected_slice.Anchor_l.transform.position.y),
					item.transform.position.z
				);
			}
		}

		foreach (var decoration in decorations_to_remove) {
			decorations.Remove(decoration);
		}
		foreach (var item in items_to_remove) {
			items.Remove(item);
		}
		
		Destroy(selected_slice.gameObject);
		
		// Runs after the slice has left the list, so the layout covers only the remaining slices.
		this.Reposition();
	}
	/// <summary>
	/// Clones the prefab under the decoration group and registers its DecorationBehaviour; the
	/// clone keeps the prefab's world position.
	/// </summary>
	public void AddDecoration(GameObject go) 
	{
		GameObject o = Instantiate(go) as GameObject;
		o.transform.parent = this.decoration_group.transform;
		this.decorations.Add(o.GetComponent<DecorationBehaviour>());
	}
	/// <summary>
	/// Only candidates closer than 0.5 units in the xy plane count, ignoring depth. Each closer hit
	/// lowers the limit, so the final pick is the nearest, and nothing happens when none is in
	/// range.
	/// </summary>
	public void RemoveDecoration(Vector3 position) 
	{
		// Get nearest decoration
		DecorationBehaviour closest = null;
		var minimun_distance = 0.5f;
		foreach (var candidate in decorations) {
			var distance = (UnityHelpers.xy(candidate.transform.position) - UnityHelpers.xy(position)).magnitude;
			if (distance < minimun_distance) {
				closest = candidate;
				minimun_distance = distance;
			}
		}
		
		// destroy it
		if (closest) {
			decorations.Remove(closest);
			Destroy(closest.gameObject);
		}
	}
	public GameObject AddItem(GameObject go) 
	{
		GameObject o = Instantiate(go) as GameObject;
		o.transform.parent = this.item_group.transform;
		// Items are flattened to z = 0, whatever z the prefab had.
		o.transform.position = new Vector3(o.transform.position.x, o.transform.position.y, 0); 
		this.items.Add(o.GetComponent<ItemBehaviour>());
		return o;
	}
	/// <summary>
	/// Deletes and returns the item nearest to position within 0.5 units in xy, or returns null.
	/// Teleporters pair by list order: a teleporter's target is the next item and a target's
	/// teleporter is the previous one. The partner goes through a recursive call at its position.
	/// </summary>
	public ItemBehaviour RemoveItem(Vector3 position) 
	{
		// Get nearest item
		ItemBehaviour closest = null;
		var minimun_distance = 0.5f;
		foreach (var candidate in items) {
			var distance = (UnityHelpers.xy(candidate.transform.position) - UnityHelpers.xy(position)).magnitude;
			if (distance < minimun_distance) {
				closest = candidate;
				minimun_distance = distance;
			}
		}
		
		// destroy it
		if (closest) {
			if (closest.GetComponent<TeleporterItemBehaviour>()) {
				Platform.Instance.Log("you deleted a teleporter, deleting its target too.");
				// its a teleporter
				var index = items.FindIndex(x => x == closest);
				if (index >= 0 && index < items.Count-1) {
					var candidate = items[index+1] as TeleporterTargetItemBehaviour;
					if (candidate) {
						Platform.Instance.Log("found it, yeah!");
						// Taking this item out of the list before recursing keeps the partner's
						// own check from finding it again and calling back endlessly.
						items.Remove(closest);
						RemoveItem(candidate.transform.position);
					} else {
						Platform.Instance.Log("failed to find it ;(");
					}
				} else {
					Platform.Instance.Log("failed to find it ;(");
				}
			}	
			
			if (closest.GetComponent<TeleporterTargetItemBehaviour>()) {
				Platform.Instance.Log("you deleted a teleporter target, deleting its teleporter too.");
				// its a teleporter target
				var index = items.FindIndex(x => x == closest);
				if (index >= 1 && index < items.Count) {
					var candidate = items[index-1] as TeleporterItemBehaviour;
					if (candidate) {
						Platform.Instance.Log("found it, yeah!");
						items.Remove(closest);
						RemoveItem(candidate.transform.position);
					} else {
						Platform.Instance.Log("failed to find it ;(");
					}
				} else {
					Platform.Instance.Log("failed to find it ;(");
				}
			}	
			
			// List.Remove just returns false if a pairing branch already took the item out; the
			// object is destroyed either way.
			items.Remove(closest);
			Destroy(closest.gameObject);
		}
		return closest;
	}
	
	/// <summary>
	/// Finds the first slice whose obstacle anchor lies within 0.01 units of position. It gives
	/// that slice a fresh clone of prefab, or clears its obstacle when prefab is null; nothing
	/// happens without a match.
	/// </summary>
	public void SetObstacle(GameObject prefab, Vector3 position)
	{
		foreach (var slice in slices) {
			if (slice.Anchor_obstacle != null) {
				if ((slice.Anchor_obstacle.transform.position - position).magnitude<0.01f) {
					if (prefab) {
						GameObject new_obstacle = Instantiate(prefab) as GameObject;
						slice.SetObstacle(new_obstacle);
					} else {
						slice.SetObstacle(null);
					}
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns directory/name for each TextAsset under Resources xml/levels/&lt;directory&gt;, e.g.
	/// "custom/bridge" for an asset named bridge.
	/// </summary>
	public static List<string> GetLevelsFromResourceBoundle(string directory) 
	{
		List<string> paths = new List<string>();
		Object[] levels = Resources.LoadAll("xml/levels/"+directory, typeof(TextAsset));
		foreach (Object level in levels) {
			paths.Add(directory+"/"+(level as TextAsset).name);
		}		
		return paths;
	}
	public static string GetLevelDirectory() {
		return Path.Combine(Platform.Instance.writePath , "xml/levels/"); 
	}
	public static List<string> GetLevelsFromWritePath() {
		return GetLevelsFromWritePath(GetLevelDirectory());
	}
	/// <summary>
	/// Walks root recursively and returns each .xml file relative to the level directory, without
	/// extension; &lt;write path&gt;/xml/levels/story/a.xml becomes "story/a".
	/// </summary>
	public static List<string> GetLevelsFromWritePath(string root) 
	{
		List<string> res = new List<string>();
		foreach (string directory in Directory.GetDirectories(root)) {
			res.AddRange(GetLevelsFromWritePath(Path.Combine(root, Path.GetFileName(directory))));
		}
		foreach (string filename in Directory.GetFiles(root, "*.xml")) {
			var name = Path.GetDirectoryName(filename) + "/" + Path.GetFileNameWithoutExtension(filename);
			// Both sides use forward slashes, so the prefix is stripped whichever separators the
			// platform gives back.
			res.Add(name.Replace("\\", "/").Replace(GetLevelDirectory().Replace("\\", "/"), string.Empty));
		}
		return res;
	}
	
	public static List<string> GetAvailableLevels() {
		return GetAvailableLevels(false);
	}
	/// <summary>
	/// Merges custom resources, snippets on request, story resources in non-release or editor
	/// builds, and the write path, where a missing directory is only logged. Slashes are
	/// normalised, duplicates removed and the list sorted, so a saved level named like a bundled
	/// one appears once.
	/// </summary>
	public static List<string> GetAvailableLevels(bool include_snippets) {
		List<string> paths = GetLevelsFromResourceBoundle("custom");
		if (include_snippets) {
			paths.AddRange(GetLevelsFromResourceBoundle("snippets"));
		}
		if (!GlobalSettings.Instance.is_release_build || Application.isEditor) {
			foreach (string name in System.Enum.GetNames(typeof(Level.eCity))) {
				paths.AddRange(GetLevelsFromResourceBoundle("story/"+name));
			}
		}
		try {
			paths.AddRange(GetLevelsFromWritePath());
		}  catch (DirectoryNotFoundException e) {
			Platform.Instance.Log(e);
		}
		return paths.Select(s => s.Replace("\\", "/")).Distinct().OrderBy(x => x).ToList();
	}
	
	
	/// <summary>
	/// Respawns the player at the leftmost respawn point after the base load and picks the song
	/// numbered one above the city's enum value; setting city also swaps the background.
	/// </summary>
	public override Level.eCity Load(string level_name)
	{
		is_in_survival_mode = false;
		this.level_name = level_name;
		city = base.Load(level_name);
		Player.instance.FindLeftmostRespawnPoint();
		Player.instance.Respawn();
		MusicPlayerBehaviour.instance.CurrentSong = ((int) city) + 1;
		return city;
	}
	/// <summary>
	/// Saves under the current level_name; the attribute exposes it in the Inspector context menu.
	/// </summary>
	[ContextMenu("Save to 'name'")]
	public void Save() 
	{
		Models.Level data = new Models.Level(this);
		data.save(level_name);
	}	
	/// <summary>
	/// Renames the level before saving, so later calls to Save() use the new name too.
	/// </summary>
	public void Save(string name)
	{
		level_name = name;
		Models.Level data = new Models.Level(this);
		data.save(level_name);
	}
	public bool IsInSurvivalMode() {
		return is_in_survival_mode;
	}
	
	/// <summary>
	/// Loads up to 16 shuffled snippet levels with one random theme, parents them at the hidden
	/// pool's origin, respawns the player and switches survival mode on under a fixed level name.
	/// </summary>
	public void SetupSurvivalMode()
	{
		SurvivalModeDone = false;
		List<string> available_snippets = LevelBehaviour.GetAvailableLevels(true).Where(x => x.StartsWith("snippets")).ToList();
		available_snippets.Shuffle<string>();
		available_snippets = available_snippets.Take(16).ToList();
		
		// change theme
		string theme = "city";
		// Random.Range with int arguments excludes the upper bound, so 0 to 3 each pick a theme
		// and "city" is never kept.
		switch (Random.Range(0, 4)) {
		case 0: theme = "cliff"; break;
		case 1: theme = "forrest"; break;
		case 2: theme = "beach"; break;
		case 3: theme = "tunnel"; break;
		}
		
		foreach (string name in available_snippets) {
			var go = new GameObject("Snippet"+name);
			var snippet = go.AddComponent<SnippetBehaviour>();
			snippet.Load(name, theme);
			snippet_pool.Add(go.GetComponent<SnippetBehaviour>());
			go.transform.parent = snipped_pool_group.transform;
			go.transform.localPosition = Vector3.zero;
		}
		
		// Set very large because survival slices keep being appended.
		_width = 10000000.0f;
		Player.instance.FindLeftmostRespawnPoint();
		Player.instance.Respawn();
		is_in_survival_mode  = true;
		level_name = "__survival_level__";
	}
	
	/// <summary>
	/// Does nothing outside survival mode. Slices whose right anchor lies more than 15 units behind
	/// the player go back to the pool. With fewer than four slices left, a pooled snippet is
	/// appended with its items re-enabled.
	/// </summary>
	void LateUpdate()
	{
		if (!is_in_survival_mode)
			return;
		
		List<SliceBehaviour> removeable_slices = new List<SliceBehaviour>();
		foreach (var slice in slices) {
			// Player at x=40 and a slice ending at x=24 gives 16 > 15, so the slice is recycled.
			if (Player.instance.transform.position.x - slice.Anchor_r.transform.position.x > 15.0f) {
				removeable_slices.Add(slice);
			}
		}
		foreach (var slice in removeable_slices) {
			slice.transform.parent = snipped_pool_group.transform;
			slice.transform.localPosition = Vector3.zero;
			slices.Remove(slice);
			snippet_pool.Add(slice.gameObject.GetComponent<SnippetBehaviour>());
			Platform.Instance.Log(" => removing snippet " + slice.name);
			
			// adjust levels offset
			transform.position = slices[0].transform.position;
			// The level origin has just moved to the first remaining slice; the respawn point sits
			// one unit right of it and two above.
			Player.instance.lastRespawnPoint = transform.position + new Vector3(1,2,0);
		}
		
		if (slices.Count < 4) {
			// add one
			snippet_pool.Shuffle<SnippetBehaviour>();
			// Shuffling first makes index 0 a random pick.
			var candidate = snippet_pool[0];
			// reenable items
			foreach (var item in candidate.items) {
				item.gameObject.SetActiveRecursively(true);
			}
			slices.Add(candidate);
			snippet_pool.RemoveAt(0);
			Reposition();
		}
		
		// The run ends only after some countdown notice has gone out, and SurvivalModeDone makes
		// the respawn happen once.
		if (timer.Expired() && !SurvivalModeDone && last_seconds_announced != -1) {
			Player.instance.Respawn();
			SurvivalModeDone = true;
		}
		
		// Each whole second below 6 is announced once, e.g. 5, 4, 3, because the value is compared
		// with the last one shown.
		if (timer.GetTimeInSeconds() < 6 && timer.GetTimeInSeconds() != last_seconds_announced) {
			last_seconds_announced = timer.GetTimeInSeconds();
			NotifyUserBehaviour.Notify("" + last_seconds_announced + "s left");
		}		
		
	}

	/// <summary>
	/// Runs the base Awake, takes the shared timer and parks a new snippet pool group at (0, -1000,
	/// 1000) before loading level_name. An empty name starts survival mode instead.
	/// </summary>
	public void Initialize() {
		if (initialized) {
			return;
		}
		base.Awake();
		timer = TimerBehaviour.instance;
		
		snipped_pool_group = new GameObject("Snippet Pool");
		snipped_pool_group.transform.parent = transform;
		snipped_pool_group.transform.position = new Vector3(0, -1000, 1000);
		if (level_name != string.Empty) {
			Load(level_name);
		} else {
			SetupSurvivalMode();
		}
		initialized = true;
	}
	protected override void Awake()
	{
		Initialize();
	}
	private void OnDestroy() {
		instance = null;
	}	

	/// <summary>
	/// Clears the level and starts over from the first slice prefab found, shifted by its left
	/// anchor's position. The width comes from that slice's right anchor x.
	/// </summary>
	public void CreateNew(string level_name, Level.eCity city) {
		Cleanup();
		Platform.Instance.Log("LevelBehaviour::CreateNew( '"+level_name+"', '"+city+"')");
		var prefab = findSlices()[0];
		GameObject go = Instantiate(prefab) as GameObject;
		SliceBehaviour sb = go.GetComponent<SliceBehaviour>();
		go.transform.position = transform.position - sb.Anchor_l.transform.position;
		sb.theme = "city";
		sb.transform.parent = slice_group.transform;
		slices.Add(sb);
		_width = sb.Anchor_r.transform.position.x;
		this.city = city;
		this.level_name = level_name;
	}
	/// <summary>
	/// Setting it replaces every child of the scene object named BG-Camera with background and
	/// midground prefabs loaded by the city's enum name, e.g. Prefabs/Backgrounds/LONDON.
	/// </summary>
	public Level.eCity city {
		get { return _city;}
		set {
			_city = value;
			GameObject BG = GameObject.Find("BG-Camera");
			Shuffle_.Assert(BG != null, "failed to lookup BG-Camera");

			// clear
			UnityHelpers.DestroyAllChildren(BG);
			
			
			// add new
			var go = Instantiate(Resources.Load("Prefabs/Backgrounds/"+value, typeof(GameObject))) as GameObject;
			go.transform.parent = BG.transform;
			
			var mg_go = Instantiate(Resources.Load("Prefabs/Midgrounds/"+value, typeof(GameObject))) as GameObject;
			mg_go.transform.parent = BG.transform;
		}
	}
	/// <summary>
	/// Backing field for city; assigning it directly skips the background swap.
	/// </summary>
	public Level.eCity _city = Level.eCity.LONDON;
}
