/*
 * Drives the level editor through the same clicks, typing and frame steps a player would use, then
 * checks the LevelBehaviour instance and the drawn texts. The tests cover naming a new level,
 * inserting and removing slices, placing and removing obstacles, items and decorations, saving and
 * reloading, and switching between editing and playing. NewLevel is the shared entry point, and
 * most tests start from its one-slice level. World clicks go through Game, which sends a left
 * click to place and a right click to remove. Each test ends with NoExceptions where it checks
 * that nothing threw along the way.
 */
using System.IO;
using System.Linq;
using Models;
using UnityEngine;
using Xunit;

public class EditorTests
{
	/// <summary>
	/// Goes from the title to the editor through the new-level dialog, types the name, confirms,
	/// and runs 60 frames so the editor scene is up before the caller looks at
	/// LevelBehaviour.instance.
	/// </summary>
	static Play NewLevel(string name = "Demo Park")
	{
		var play = new Play();
		play.Do("click levelEditorButton", "click newLevelButton", "type " + name, "click okButton", "frames 60");
		return play;
	}

	[Fact]
	public void A_new_level_opens_in_the_editor_in_slice_mode_with_one_slice_of_the_chosen_city()
	{
		var play = new Play();
		// Two clicks on PrevButton step the city choice back twice, and the test expects that to
		// land on PARIS.
		play.Do("click levelEditorButton", "click newLevelButton", "type Demo Park", "click PrevButton", "click PrevButton", "click okButton", "frames 60");
		Assert.Equal("Editor", play.Scene);
		Assert.Equal("Demo Park", LevelBehaviour.instance.level_name);
		Assert.Equal(Level.eCity.PARIS, LevelBehaviour.instance.city);
		Assert.Single(LevelBehaviour.instance.slices);
		Assert.NotNull(Object.FindObjectOfType(typeof(LevelSliceEditorBehaviour)));
		play.NoExceptions();
	}

	[Fact]
	public void The_name_is_checked_for_being_empty_or_taken_and_is_cut_and_cleaned()
	{
		var play = new Play();
		// A file named Taken.xml under the data folder's xml/levels makes the name "Taken" count
		// as already taken.
		Directory.CreateDirectory(Path.Combine(play.data, "xml/levels"));
		File.WriteAllText(Path.Combine(play.data, "xml/levels/Taken.xml"), "<Level />");
		play.Do("click levelEditorButton", "click newLevelButton", "type ", "click okButton");
		Assert.Contains("Enter a name for your level!", play.Drawn());
		play.Do("type Taken", "click okButton");
		Assert.Contains("Level already exists!", play.Drawn());
		Assert.Equal("Title", play.Scene);
		// The '-' and '!' are dropped and the 30 characters left are cut to 22, so "Ab-c!d
		// 0123456789012345678901234" shows as "Abcd 01234567890123456".
		play.Do("type Ab-c!d 0123456789012345678901234");
		Assert.Contains("Abcd 01234567890123456", play.Drawn());
	}

	[Fact]
	public void Slices_are_inserted_after_the_selection_selected_removed_but_never_the_last_and_the_palette_themed_and_mirrored()
	{
		var play = NewLevel();
		LevelBehaviour level = LevelBehaviour.instance;
		play.ClickPalette("Slice_02_up");
		play.ClickPalette("Slice_03_down");
		// Each palette click inserts after the current selection, so the order follows the clicks
		// after the starting flat slice.
		Assert.Equal(new[] { "Slice_01_flat", "Slice_02_up", "Slice_03_down" }, level.slices.Select(s => s.GetComponent<ResourcePathHolder>().resource_path.Split('/').Last()));
		Assert.Equal(new Vector3(8, 1, 0), level.slices[2].Anchor_l.transform.position);

		play.Do("frames 60");
		// The first left click selects slice 0, and the right click that follows removes it. The
		// next slice then moves to the origin, which the anchor check after it confirms.
		play.ClickOn(level.slices[0].gameObject);
		play.Do("frames 60");
		play.ClickOn(level.slices[0].gameObject, right: true);
		Assert.Equal(2, level.slices.Count);
		Assert.Equal(Vector3.zero, level.slices[0].Anchor_l.transform.position);
		play.Do("frames 60");
		// Two more right clicks on the only remaining slices leave one slice, because the last
		// slice is never removed.
		play.ClickOn(level.slices[0].gameObject, right: true);
		play.Do("frames 60");
		play.ClickOn(level.slices[0].gameObject, right: true);
		Assert.Single(level.slices);

		var palette = GameObject.Find("Prefab Visualisations").GetComponentsInChildren<SliceBehaviour>();
		play.Do("click woodTab", "click mirrorTab");
		// Only the direct children of "Prefab Visualisations" are checked. After the wood and
		// mirror tabs they must all carry the "tunnel" theme and be mirrored.
		Assert.All(palette.Where(s => s.transform.parent.name == "Prefab Visualisations"), s => { Assert.Equal("tunnel", s.theme); Assert.True(s.mirrored); });
		play.NoExceptions();
	}

	[Fact]
	public void Obstacles_items_with_a_teleporter_pair_and_decorations_are_placed_and_removed()
	{
		var play = NewLevel();
		LevelBehaviour level = LevelBehaviour.instance;
		play.ClickPalette("Slice_01_flat");
		play.Do("click obstaclesTab");
		// The obstacles tab hides the beach theme tab.
		Assert.DoesNotContain("beachTab", play.Drawn());
		play.ClickPalette("Oil");
		// The obstacle is placed by clicking the new slice's obstacle anchor and removed by
		// right-clicking the same place.
		Vector3 anchor = level.slices[1].Anchor_obstacle.transform.position;
		Game(anchor, false);
		Assert.Equal("Obstacles/Oil", level.slices[1].obstacle.GetComponent<ResourcePathHolder>().resource_path);
		Game(anchor, true);
		Assert.Null(level.slices[1].obstacle);

		play.Do("click itemsTab");
		play.ClickPalette("Teleporter");
		// A teleporter takes two clicks, the first for the teleporter and the second for its
		// target, and both go into level.items.
		Game(new Vector3(1, 1.5f, 0), false);
		Game(new Vector3(6, 1.5f, 0), false);
		play.ClickPalette("Boost");
		Game(new Vector3(3, 1.5f, 0), false);
		// This second Boost click at (3, 6) adds no item, since only three paths are expected and
		// the Boost stays at (3, 1.5).
		Game(new Vector3(3, 6, 0), false);
		Assert.Equal(new[] { "Items/Teleporter", "Items/TeleporterTarget", "Items/Boost" }, level.items.Select(i => i.GetComponent<ResourcePathHolder>().resource_path));
		Assert.Equal(new Vector3(3, 1.5f, 0), level.items[2].transform.position);
		// Right-clicking the teleporter target removes both the target and its teleporter, which
		// leaves only the Boost.
		Game(new Vector3(6, 1.5f, 0), true);
		Assert.Equal(new[] { "Items/Boost" }, level.items.Select(i => i.GetComponent<ResourcePathHolder>().resource_path));

		play.Do("click decorationTab");
		play.ClickPalette("Tree");
		Game(new Vector3(2, 3, 0), false);
		Assert.Single(level.decorations);
		play.Do("frames 2");
		Game(new Vector3(2, 3, 0), true);
		Assert.Empty(level.decorations);
		play.NoExceptions();
	}

	/// <summary>
	/// Left clicks place the chosen palette piece at world x, y, and right clicks remove what is
	/// there.
	/// </summary>
	static void Game(Vector3 p, bool right) { Host.Game.ClickWorld(p.x, p.y, right); }

	[Fact]
	public void A_saved_level_comes_back_the_same_through_load_level()
	{
		var play = NewLevel();
		play.ClickPalette("Slice_02_up");
		play.Do("click itemsTab");
		play.ClickPalette("SpawnPoint");
		Game(new Vector3(1, 1.5f, 0), false);
		play.Do("click saveTab");
		Assert.Contains("Level saved!", play.Drawn());
		Assert.True(File.Exists(Path.Combine(play.data, "xml/levels/Demo Park.xml")));

		play.Do("click returnTab", "click okButton", "click levelEditorButton", "click loadLevelButton");
		// The load list starts with the shipped "custom/Skatepark", followed by the level saved
		// above.
		Assert.Equal(new[] { "custom/Skatepark", "Demo Park" }, play.Drawn().Take(2));
		play.Do("click Demo Park", "frames 2");
		Assert.Equal("Editor", play.Scene);
		LevelBehaviour level = LevelBehaviour.instance;
		Assert.Equal(new[] { "Slices/Meshes/Slice_01_flat", "Slices/Meshes/Slice_02_up" }, level.slices.Select(s => s.GetComponent<ResourcePathHolder>().resource_path));
		// The spawn point comes back at y 1.5, checked to one decimal place.
		Assert.Equal(1.5f, level.items.Single().transform.position.y, 1);
		play.NoExceptions();
	}

	[Fact]
	public void Play_drops_the_player_at_the_editing_place_and_stop_brings_the_editor_back()
	{
		var play = NewLevel();
		play.Do("click playTab", "click stopTab", "click playTab");
		Assert.True(Player.instance.enabled);
		LevelEditor editor = Object.FindObjectOfType(typeof(LevelEditor)) as LevelEditor;
		// Play drops the player two units above the editor's level_x, level_y, at z -0.5.
		Assert.Equal(new Vector3(editor.level_x, editor.level_y + 2, -0.5f), Player.instance.transform.position);
		Assert.Contains("stopTab", play.Drawn());
		play.Do("click stopTab");
		Assert.False(Player.instance.enabled);
		// Stop parks the player far behind the scene, at z -1000, and disables it.
		Assert.Equal(-1000, Player.instance.transform.position.z);
		Assert.Contains("saveTab", play.Drawn());
		play.Do("click rewind_playTab");
		// Rewind-play sets the respawn point to (2, 2.5, -0.5).
		Assert.Equal(new Vector3(2, 2.5f, -0.5f), Player.instance.lastRespawnPoint);
		play.Do("click stopTab", "click returnTab");
		// Leaving asks for confirmation, and backButton cancels it so the editor scene stays open.
		Assert.Contains("Leave the editor? Unsaved changes are lost.", play.Drawn());
		play.Do("click backButton");
		Assert.Equal("Editor", play.Scene);
		play.Do("click returnTab", "click okButton");
		Assert.Equal("Title", play.Scene);
		play.NoExceptions();
	}

	[Fact]
	public void The_play_level_list_plays_a_shipped_level()
	{
		var play = new Play();
		play.Do("click levelEditorButton", "click playLevelButton", "click custom/Skatepark");
		Assert.Equal("Level", play.Scene);
		Assert.Equal("custom/Skatepark", LevelBehaviour.instance.level_name);
		Assert.Equal(24, LevelBehaviour.instance.slices.Count);
		play.NoExceptions();
	}
}
