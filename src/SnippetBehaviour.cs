/*
 * Builds a whole level from its XML: Load instantiates each slice prefab with its mirroring, theme
 * and obstacle, spawns items and decorations from stored hundredths, chains the slices end to end,
 * and takes its own anchors from the first and last slice. Awake creates the three group objects
 * that everything is parented under. Cleanup clears the lists and each group's children before
 * every load.
 */
using UnityEngine;
using System.Collections.Generic;
using Models;

public class SnippetBehaviour : SliceBehaviour
{
    public GameObject slice_group;
    public GameObject decoration_group;
    public GameObject item_group;

    /// <summary>
    /// Only Reposition fills these.
    /// </summary>
    protected float _width;
    protected float _height;

    public float width { get { return _width; } }
    public float height { get { return _height; } }

    public List<SliceBehaviour> slices = new List<SliceBehaviour>();
    public List<DecorationBehaviour> decorations = new List<DecorationBehaviour>();
    public List<ItemBehaviour> items = new List<ItemBehaviour>();

    public string theme_city_suffix = string.Empty;


    public virtual Level.eCity Load(string level_name)
    {
        // A null override means each slice keeps its own stored theme.
        return Load(level_name, null);
    }

    public virtual Level.eCity Load(string level_name, 
                                      string override_theme)
    {
        Level level = Level.load(level_name);

        // Concatenation uses the enum member name, so city LONDON gives _LONDON.
        theme_city_suffix = "_" + level.city;

        Cleanup();

        foreach (var s in level.slices)
        {
            var slice_instance = Resources.Load("Prefabs/" + s.mesh, typeof(GameObject)) as GameObject;

            Shuffle_.Assert(slice_instance != null, "could not load Prefabs/" + s.mesh);

            var actual_slice = Object.Instantiate(slice_instance) as GameObject;

            Shuffle_.Assert(actual_slice != null, "failed to load " + s.mesh);

            var slice_behaviour = actual_slice.GetComponent<SliceBehaviour>();

            Shuffle_.Assert(slice_behaviour != null, "slice does not have no slice behaviour" + s.mesh);

            // Outside play mode Awake does not run on instantiated prefabs, so anchors are looked
            // up here, before mirroring swaps them.
            if (!Application.isPlaying)
                slice_behaviour.Init();

            // Mirroring comes before Reposition reads the anchors, so the chaining uses the
            // swapped anchors.
            slice_behaviour.mirrored = s.mirrored;
            if(override_theme == null)
                slice_behaviour.theme = s.theme;
            else
                slice_behaviour.theme = override_theme;


            slices.Add(slice_behaviour);

            actual_slice.transform.parent = slice_group.transform;

            // load the obstacle
            if (s.obstacle_path != string.Empty && s.obstacle_path != null)
            {
                Platform.Instance.Log("Prefabs/" + s.obstacle_path);
                // Created without a parent; SetObstacle moves it under the slice's obstacle
                // anchor.
                var obstacle_instance = Object.Instantiate(Resources.Load("Prefabs/" + s.obstacle_path, typeof(GameObject))) as GameObject;
                slice_behaviour.SetObstacle(obstacle_instance);
            }
        }

        foreach (var s in slices)
        {
            // Every slice is freshly instantiated, so each visualisation is widened once per load;
            // an x scale of 2 becomes 2.02.
            s.visualisation.transform.localScale = new Vector3(1.01f * s.visualisation.transform.localScale.x,      // hack
                                                               s.visualisation.transform.localScale.y,
                                                               s.visualisation.transform.localScale.z);
        }

        // load items
        foreach (var i in level.items)
        {
            // With weather effects disabled, ambient snow and rain items are skipped entirely.
            if (Singleton<GlobalSettings>.Instance.disable_weather_effects)
                if (i.resource_path == "Items/AmbientSnow" ||
                        i.resource_path == "Items/AmbientRain")
                    continue;

            var item = Object.Instantiate(Resources.Load("Prefabs/" + i.resource_path, typeof(GameObject))) as GameObject;
            // Items ignore the stored z and sit at z 0, while decorations below keep theirs.
            item.transform.position = new Vector3(i.x / 100.0f, i.y / 100.0f, 0.0f);
            item.transform.parent = item_group.transform;

            items.Add(item.GetComponent<ItemBehaviour>());
        }

        // load decorations
        foreach (var i in level.decorations)
        {
            var decoration = Object.Instantiate(Resources.Load("Prefabs/" + i.resource_path, typeof(GameObject))) as GameObject;
            decoration.transform.position = new Vector3(i.x / 100.0f, i.y / 100.0f, i.z / 100.0f);
            decoration.transform.parent = decoration_group.transform;

            decorations.Add(decoration.GetComponent<DecorationBehaviour>());
        }


        // Must follow the slice loop, since it needs every slice loaded and mirrored.
        Reposition();

        // A level with no slices makes slices[0] throw here.
        Anchor_l = slices[0].Anchor_l;
        Anchor_r = slices[slices.Count - 1].Anchor_r;

        return level.city;
    }

    protected void Cleanup()
    {
        slices.Clear();
        items.Clear();
        decorations.Clear();

        UnityHelpers.DestroyAllChildren(slice_group);
        UnityHelpers.DestroyAllChildren(item_group);
        UnityHelpers.DestroyAllChildren(decoration_group);
    }

    protected void Reposition()
    {
        // Chaining starts at the snippet's own position, and the first slice's left anchor is
        // moved onto it.
        var last_anchor = gameObject;
        foreach (var s in slices)
        {

            // With the slice at the origin, its left anchor's world position equals its offset, so
            // subtracting that offset puts the anchor on the previous right anchor; an anchor at
            // (10,2,0) and an offset of (-1,0,0) place the slice at (11,2,0).
            s.transform.position = new Vector3(0, 0, 0);
            s.transform.parent = slice_group.transform;

            s.transform.position = last_anchor.transform.position - s.Anchor_l.transform.position;

            last_anchor = s.Anchor_r;
        }

        // World x and y of the last right anchor; with no slices these are the snippet's own
        // position.
        _width = last_anchor.transform.position.x;
        _height = last_anchor.transform.position.y;
    }

    /// <summary>
    /// Replaces the base Awake, so Init never runs for the snippet itself; its anchors come from
    /// Load.
    /// </summary>
    protected override void Awake()
    {
        // hierarchy holders
        slice_group = new GameObject("Slices");
        slice_group.transform.parent = transform;
        item_group = new GameObject("Items");
        item_group.transform.parent = transform;
        decoration_group = new GameObject("Decorations");
        decoration_group.transform.parent = transform;
    }
}
