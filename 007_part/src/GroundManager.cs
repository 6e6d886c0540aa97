using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays a level's road pieces end to end from AssetManager's pools in the order of the level's
/// layout, keeps a few pieces ready ahead of the runner, and puts pieces back once the runner is
/// two pieces past them. The endless level goes round its layout again; other levels end with
/// their last piece. The runner's current piece is curGround.
/// </summary>
public class GroundManager : MonoBehaviour
{
    public static GroundManager instance;

    public static GroundManager Instance
    {
        get { return instance; }
    }

    [HideInInspector]
    public Ground curGround;
    /// <summary>
    /// The level's layout; InitLevelModel picks the child named Level&lt;levelId&gt;.
    /// </summary>
    public MapRandom mapRandom;
    public WinCamera winCamera;
    /// <summary>
    /// The spline of the piece being run along a spline.
    /// </summary>
    [HideInInspector]
    public Spline spline;
    [HideInInspector]
    public GroundType groundType = GroundType.Normal;
    [HideInInspector]
    public bool openBossAppear = true;
    /// <summary>
    /// Lane width of each theme, theme 1 first.
    /// </summary>
    public float[] roadWidth = new float[] { 10f, 10f, 10f, 10f };
    /// <summary>
    /// How many pieces are laid ahead of the current one.
    /// </summary>
    public int preloadCount = 3;
    [HideInInspector]
    public int SceneID = 1;

    private class Piece
    {
        public int theme;
        public MapContent content;
    }

    private List<Piece> m_pieces = new List<Piece>();
    private int m_nextPiece;
    private List<Ground> m_grounds = new List<Ground>();
    private bool m_isLoop;

    void Awake()
    {
        instance = this;
    }

    public void InitLevelModel(int levelId)
    {
        MapRandom[] maps = GetComponentsInChildren<MapRandom>(true);
        for (int i = 0; i < maps.Length; i++)
        {
            if (maps[i].name == "Level" + levelId)
            {
                mapRandom = maps[i];
                return;
            }
        }
        if (mapRandom == null && maps.Length > 0)
        {
            mapRandom = maps[0];
        }
    }

    /// <summary>
    /// Lays the first pieces and puts the player at the start of the first one; a tutorial run
    /// starts with the tutorial's pieces.
    /// </summary>
    public void Initialize(bool isTutorial)
    {
        groundType = isTutorial ? GroundType.Tutorial : GroundType.Normal;
        openBossAppear = true;
        m_isLoop = LevelModelManager.Instance != null && LevelModelManager.Instance.IsEndlessLevel();

        m_pieces.Clear();
        if (isTutorial && AssetManager.instance != null && AssetManager.instance.tutorialMapRandom != null)
        {
            AddPieces(AssetManager.instance.tutorialMapRandom);
            AssetManager.instance.tutorialRoadsNum = m_pieces.Count;
            AssetManager.instance.tutorialId = 0;
        }
        AddPieces(mapRandom);
        if (m_pieces.Count == 0)
        {
            ZPStudio.Logger.Error("GroundManager: the level has no road pieces");
            return;
        }

        RecycleAll(null);
        m_nextPiece = 0;
        curGround = LayNext(transform.position, transform.rotation);
        if (curGround == null)
        {
            return;
        }
        SceneID = curGround.SceneID;
        FillAhead();
        PlacePlayer();
    }

    /// <summary>
    /// Starts the layout again behind the current piece: everything else goes back to the pools
    /// and the level's pieces follow the current one anew.
    /// </summary>
    public void Reset()
    {
        groundType = GroundType.Normal;
        openBossAppear = true;
        if (curGround == null)
        {
            return;
        }
        RecycleAll(curGround);
        curGround.preGround = null;
        curGround.nextGround = null;
        curGround.isEndGround = false;
        m_nextPiece = 0;
        FillAhead();
    }

    void Update()
    {
        if (curGround == null || PlayerControl.Instance == null)
        {
            return;
        }
        if (curGround.nextGround != null && IsPassed(curGround, PlayerControl.Instance.trans.position))
        {
            Ground old = curGround;
            curGround = curGround.nextGround;
            SceneID = curGround.SceneID;
            if (AssetManager.instance != null && groundType == GroundType.Tutorial)
            {
                AssetManager.instance.tutorialId++;
            }
            if (old.preGround != null)
            {
                Recycle(old.preGround);
            }
            FillAhead();
            OnGroundChange(old);
        }
    }

    private void AddPieces(MapRandom map)
    {
        if (map == null || map.mapContentArrList == null)
        {
            return;
        }
        foreach (MapContentArr scene in map.mapContentArrList)
        {
            if (scene == null || scene.mapContents == null)
            {
                continue;
            }
            foreach (MapContent content in scene.mapContents)
            {
                Piece piece = new Piece();
                piece.theme = scene.SceneID;
                piece.content = content;
                m_pieces.Add(piece);
            }
        }
    }

    private void FillAhead()
    {
        Ground last = m_grounds.Count > 0 ? m_grounds[m_grounds.Count - 1] : curGround;
        int ahead = m_grounds.Count - 1 - m_grounds.IndexOf(curGround);
        while (last != null && ahead < preloadCount && !last.isEndGround)
        {
            Transform end = last.EndPoint;
            Ground next = LayNext(end.position, end.rotation);
            if (next == null)
            {
                break;
            }
            last.nextGround = next;
            next.preGround = last;
            last = next;
            ahead++;
        }
    }

    /// <summary>
    /// Lays the next piece of the layout with its first track node on position, facing rotation.
    /// </summary>
    private Ground LayNext(Vector3 position, Quaternion rotation)
    {
        if (m_nextPiece >= m_pieces.Count)
        {
            if (!m_isLoop || m_pieces.Count == 0)
            {
                return null;
            }
            m_nextPiece = 0;
        }
        Piece piece = m_pieces[m_nextPiece++];
        GameObject road = AssetManager.instance.GetRoad(piece.theme, piece.content.mapID);
        if (road == null)
        {
            return null;
        }
        Ground ground = road.GetComponent<Ground>();
        if (ground == null)
        {
            ZPStudio.Logger.Error("GroundManager: road " + road.name + " has no Ground");
            AssetManager.instance.addObject(road, true);
            return null;
        }
        ground.InitNodes();
        road.transform.parent = transform;
        road.SetActive(true);

        Transform first = ground.trackNode[0];
        Quaternion turn = rotation * Quaternion.Inverse(Quaternion.Inverse(road.transform.rotation) * first.rotation);
        road.transform.rotation = turn;
        road.transform.position += position - first.position;

        ground.preGround = null;
        ground.nextGround = null;
        ground.SceneID = piece.theme;
        ground.SceneMapId = piece.content.mapID;
        if (piece.theme >= 1 && piece.theme <= roadWidth.Length)
        {
            ground.roadWidth = roadWidth[piece.theme - 1];
        }
        ground.isEndGround = !m_isLoop && m_nextPiece >= m_pieces.Count;

        Obstacles obstacles = road.GetComponent<Obstacles>();
        if (obstacles != null)
        {
            obstacles.SetObstacleID(piece.content.obstacleID, piece.content.decorationID);
        }
        m_grounds.Add(ground);
        return ground;
    }

    private void Recycle(Ground ground)
    {
        m_grounds.Remove(ground);
        if (ground.nextGround != null && ground.nextGround.preGround == ground)
        {
            ground.nextGround.preGround = null;
        }
        ground.preGround = null;
        ground.nextGround = null;
        Obstacles obstacles = ground.GetComponent<Obstacles>();
        if (obstacles != null)
        {
            obstacles.OnDisableObstacle();
        }
        else
        {
            AssetManager.instance.addObject(ground.gameObject, true);
        }
    }

    private void RecycleAll(Ground keep)
    {
        for (int i = m_grounds.Count - 1; i >= 0; i--)
        {
            if (m_grounds[i] != keep)
            {
                Recycle(m_grounds[i]);
            }
        }
    }

    /// <summary>
    /// Whether the position is past the ground's end along the ground's last stretch.
    /// </summary>
    private bool IsPassed(Ground ground, Vector3 position)
    {
        Transform[] nodes = ground.trackNode;
        if (nodes == null || nodes.Length < 2)
        {
            return false;
        }
        Vector3 end = nodes[nodes.Length - 1].position;
        Vector3 dir = end - nodes[nodes.Length - 2].position;
        return Vector3.Dot(dir, position - end) > 0;
    }

    private void PlacePlayer()
    {
        PlayerControl player = PlayerControl.Instance;
        if (player == null)
        {
            return;
        }
        Transform start = curGround.start != null ? curGround.start : curGround.trackNode[0];
        player.trans.position = start.position;
        player.trans.rotation = start.rotation;
        player.currentSpeed = curGround.moveSpeed;
        if (player.character != null)
        {
            player.character.trackId = 0;
        }
        OnGroundChange(null);
    }

    /// <summary>
    /// A spline piece is run along its spline; leaving one goes back to running on the ground.
    /// </summary>
    private void OnGroundChange(Ground old)
    {
        PlayerControl player = PlayerControl.Instance;
        if (curGround.IsSpline() && player.splineRun != null)
        {
            spline = curGround.GetComponent<Spline>();
            GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(CharacterStateType.SplineRun, player));
        }
        else if (old != null && old.IsSpline())
        {
            GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(CharacterStateType.Running, player));
        }
    }
}
