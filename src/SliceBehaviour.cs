/*
 * One piece of track that joins its neighbours through a left and a right anchor child. It can be
 * mirrored, textured by theme, carry an obstacle and test points against its item zone mesh. Init
 * finds and hides the anchors, and SnippetBehaviour chains slices end to end through them.
 */
using UnityEngine;

public class SliceBehaviour : MonoBehaviour
{
    public GameObject Anchor_l;
    public GameObject Anchor_r;
    public GameObject Anchor_obstacle;
    public GameObject collide;
    public GameObject visualisation;
    public GameObject item_zone;

    public ObstacleBehaviour obstacle;

    private bool mirrored_ = false;
    /// <summary>
    /// Acts only on a change: it swaps the anchors and negates the x scale so the left and right
    /// anchors stay at the left and right ends after the flip; setting the same value again does
    /// nothing.
    /// </summary>
    public bool mirrored
    {
        get
        {
            return mirrored_;
        }
        set
        {
            if (mirrored_ != value)
            {
                GameObject tmp = Anchor_r;
                Anchor_r = Anchor_l;
                Anchor_l = tmp;

                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

                mirrored_ = value;
            }
        }
    }

    /// <summary>
    /// The lookup ignores mirroring, so running Init after mirrored becomes true restores the
    /// unswapped anchors while the scale stays flipped.
    /// </summary>
    public void Init()
    {
        transform.position = new Vector3(0, 0, 0);

        for (int i = 0; i < transform.GetChildCount(); i += 1)
        {
            var child = transform.GetChild(i).gameObject;

            // Names must match exactly, including the capital O in Anchor_Obstacle; other children
            // are ignored.
            if (child.name == "Anchor_l")
                Anchor_l = child;
            else if (child.name == "Anchor_r")
                Anchor_r = child;
            else if (child.name == "Anchor_Obstacle")
                Anchor_obstacle = child;
        }

        Shuffle_.Assert(Anchor_l != null, "failed to lookup anchor in " + gameObject.name);
        Shuffle_.Assert(Anchor_r != null, "failed to lookup anchor in " + gameObject.name);

        // Anchors only mark positions, so they are deactivated; the obstacle anchor is optional.
        if (Anchor_l)
            Anchor_l.active = false;
        if (Anchor_r)
            Anchor_r.active = false;
        if (Anchor_obstacle)
            Anchor_obstacle.active = false;


        Platform.Instance.Log("Slice::Init");
    }

    protected virtual void Awake()
    {
        Init();
    }

    void Start()
    {
    }

    private string theme_;
    public string theme
    {
        get
        {
            return theme_;
        }
        set
        {
            theme_ = value;

            // An empty or null theme is stored but leaves the current textures in place.
            if (theme == string.Empty || theme == null)
                return;

            var vis = GetComponentsInChildren<VisualisationBehaviour>();
            foreach (var v in vis)
            {
                var mr = v.GetComponent<MeshRenderer>();

                // Resources.Load returns null for a missing texture, which clears mainTexture;
                // reading renderer.material gives each renderer its own material instance.
                mr.material.mainTexture = Resources.Load("Prefabs/Slices/Materials/" + theme_, typeof(Texture)) as Texture;
            }
        }
    }

    public void SetObstacle(GameObject obstacle)
    {
        Shuffle_.Assert(Anchor_obstacle != null,
                              "This slice does not have an obstacle anchor");
        // The previous obstacle's object is destroyed before the new one is attached; passing null
        // just clears it.
        if (this.obstacle != null)
            Destroy(this.obstacle.gameObject);

        if (obstacle)
        {
            obstacle.transform.parent = Anchor_obstacle.transform;
            obstacle.transform.localPosition = new Vector3(0, 0.01f, 0);

            this.obstacle = obstacle.GetComponent<ObstacleBehaviour>();
        }
        else
            this.obstacle = null;
    }

    bool PointOnSameSide(Vector3 P1, Vector3 P2, Vector3 A, Vector3 B)
    {
        // Both cross products share the edge AB; their dot product is non-negative when P1 and P2
        // lie on the same side of the line through A and B, or when either lies on that line.
        Vector3 t1 = Vector3.Cross(B - A, P1 - A);
        Vector3 t2 = Vector3.Cross(B - A, P2 - A);
        if (Vector3.Dot(t1, t2) >= 0)
            return true;
        else
            return false;
    }

    bool PointIsInTriangle(Vector3 P, Vector3 A, Vector3 B, Vector3 C)
    {
        // P counts as inside when it is on the same side of each edge as the opposite corner, so
        // points on an edge count as inside.
        if (PointOnSameSide(P, A, B, C) && PointOnSameSide(P, B, A, C) && PointOnSameSide(P, C, A, B))
            return true;
        else
            return false;
    }

    public bool ItemZoneContains(Vector3 P)
    {
        // Without an item zone, no point is inside.
        if (item_zone == null)
            return false;
        var mesh = item_zone.GetComponent<MeshFilter>().mesh;
        // The point is moved into the zone's local space because mesh vertices are local;
        // triangles are read three indices at a time.
        P = item_zone.transform.InverseTransformPoint(P);

        for (int tri = 0; tri < mesh.triangles.Length; tri += 3)
        {
            Vector3 A = mesh.vertices[mesh.triangles[tri]];
            Vector3 B = mesh.vertices[mesh.triangles[tri + 1]];
            Vector3 C = mesh.vertices[mesh.triangles[tri + 2]];

            if (PointIsInTriangle(P, A, B, C))
                return true;
        }

        return false;
    }

    public void Update()
    {
    }
}
