/*
 * Streams an endless road along +z as a queue of segment prefabs, each placed terrainLength ahead
 * of the newest one and picked from a table of allowed successors. Awake loads the prefabs, builds
 * the table and registers OnFork with TerrainFork, and Start then calls StartTerrain to lay the
 * first segments around a spawn segment. Update runs its checks about ten times a second. It drops
 * the oldest segment as the player passes each terrainLength and calls UpdatePlayerPosition when
 * the player's segment index changes, which adds segments while the road is straight. After a fork
 * segment the road stops growing by itself until a TerrainFork trigger reports the chosen branch
 * through OnFork.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets._Common.Scripts;

public class InfiniteTerrain : MonoBehaviour
{
    /// <summary>
    /// Growth in UpdatePlayerPosition stops at this many queued segments, and Update removes the
    /// oldest only once the queue holds this many; StartTerrain, OnFork and the follow-up enqueue
    /// after a fork don't check it.
    /// </summary>
    private const int _queueLimit = 5;

    /// <summary>
    /// Set in Awake, so the last InfiniteTerrain to wake is the one held here.
    /// </summary>
    public static InfiniteTerrain Instance;

    public float boundaryFactor = 0.2f;
    /// <summary>
    /// Row count for _segments; the base fillSegments writes rows 0 to 63, so a smaller value makes
    /// Awake throw.
    /// </summary>
    public int segCount = 64;
    /// <summary>
    /// Candidates for the first segment when predefinedSegments is empty; one is chosen at random.
    /// </summary>
    public int[] startingSegments = new int[1];
    /// <summary>
    /// Fixed sequence handed out in order by getNextRandomSegment before any random choice,
    /// including the first segment in StartTerrain.
    /// </summary>
    public int[] predefinedSegments = new int[0];

    /// <summary>
    /// Indexed by segment number; Awake replaces any inspector value with the prefabs loaded from
    /// tracksFolderName.
    /// </summary>
    public GameObject[] TerrainPrefabs;
    /// <summary>
    /// Extra geometry per segment number, added under each segment by AddGeometry.
    /// </summary>
    public GameObject[] trackSegments;
    /// <summary>
    /// Anchor for the first segment, which is placed terrainLength further along z.
    /// </summary>
    public GameObject initialPoint;
    public float terrainLength = 300f;
    public string tracksFolderName;

    /// <summary>
    /// Holds live segments oldest first; BackSegment peeks the oldest and FrontSegment returns the
    /// newest.
    /// </summary>
    private Queue<GameObject> _segmentsQueue;

    /// <summary>
    /// Row i lists the segment numbers that may follow segment i; read forward by
    /// getNextRandomSegment and isFutureSegmentValid and backward by getPreviousRandomSegment.
    /// </summary>
    protected int[][] _segments;
    /// <summary>
    /// Enqueuing one of these puts the road into Fork state, and getPreviousRandomSegment never
    /// returns one of them.
    /// </summary>
    protected int[] _forkSegments;
    /// <summary>
    /// Number and object of the newest segment; _lastEnqued starts as initialPoint, so the first
    /// enqueue is positioned from it.
    /// </summary>
    private int _lastEnquedIndex;
    private GameObject _lastEnqued;
    /// <summary>
    /// Fork from the moment a fork segment is enqueued until a non-fork one is; while Fork,
    /// UpdatePlayerPosition adds nothing and growth waits for OnFork.
    /// </summary>
    private RoadState _state;
    public GameObjectPool trafficPool;
    
    public Transform terrainParent;
    enum RoadState
    {
        Straight,
        Fork
    }

    /// <summary>
    /// Gets the current segment.
    /// </summary>
    /// <value>
    /// The current segment.
    /// </value>
    public GameObject currentSegment
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the index of the current segment.
    /// </summary>
    /// <value>
    /// The index of the current segment.
    /// </value>
    public int currentSegmentIndex
    {
        get;
        private set;
    }

    /// <summary>
    /// Methods yeils segment player is located at
    /// </summary>
    /// <returns></returns>
    private int PositionToSegmentIndex(float zpos)
    {
        // Casts before dividing, so 150 is added, the sum truncated to int, then integer-divided:
        // z 460 gives 610 / 300 = 2, and z -200 gives -50 / 300 = 0 because integer division
        // truncates toward zero.
        return (int)(150f + zpos) / 300;
    }

    /// <summary>
    /// Terrains the empty.
    /// </summary>
    /// <returns></returns>
    public bool TerrainEmpty()
    {
        return _segmentsQueue.Count == 0;
    }

    /// <summary>
    /// Injecting back segment
    /// </summary>
    /// <returns></returns>
    public GameObject BackSegment()
    {
        // Queue.Peek throws InvalidOperationException when the queue is empty.
        return this._segmentsQueue.Peek();
    }

    /// <summary>
    /// Injecting front segment
    /// </summary>
    /// <returns></returns>
    public GameObject FrontSegment()
    {
        return this._lastEnqued;
    }
    
    /// <summary>
    /// Gets the spawn segment.
    /// </summary>
    /// <value>
    /// The spawn segment.
    /// </value>
    public GameObject SpawnSegment
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;

        // Must be set before StartTerrain, whose UpdatePlayerPosition call tests segment bounds
        // with it.
        halfOfTerrain = 0.5f * terrainLength;

        if (trafficPool == null)
        {
            // Falls back to a scene object named Traffic Pool when none is assigned.
            GameObject poolObject = GameObject.Find("Traffic Pool");
            if (poolObject != null)
            {
                trafficPool = poolObject.GetComponent<GameObjectPool>();
            }
        }
        
        
        if (trafficPool != null)
        {
            // Shared statically with every TrackAIDriverController.
            TrackAIDriverController.trafficPool = trafficPool;
        }
        else
        {
            Debug.LogError("Traffic pool wasn't specified");
        }

        // Segment numbers index this array, so its order must match the numbering used in
        // _segments.
        TerrainPrefabs = CollectionUtils.ToArray(CollectionUtils.LoadList<GameObject>(tracksFolderName));

        // Fill segments
        fillSegments();

        // _segments is built before any segment is chosen, and the queue exists before
        // StartTerrain runs in Start.
        this._segmentsQueue = new Queue<GameObject>(_queueLimit);
        this._lastEnqued = initialPoint;

        // Assigning the static field replaces any earlier handler, so only this instance receives
        // fork choices.
        TerrainFork.onFork = OnFork;
    }

    public void StartTerrain()
    {
        // Does nothing once segments exist, so a second call can't duplicate the road.
        if (!TerrainEmpty())
        {
            return;
        }

        if (terrainParent == null)
        {
            terrainParent = new GameObject("Terrain").transform;
        }

        // Choose first segment
        int nextSegment;
        if (predefinedSegments.Length > 0)
        {
            // With predefinedIndex still 0 this returns predefinedSegments[0].
            nextSegment = this.getNextRandomSegment(0);
        }
        else if (this.startingSegments != null)
        {
            // The int overload of Random.Range excludes its upper bound, so every entry can be
            // picked.
            nextSegment = this.startingSegments[UnityEngine.Random.Range(0, this.startingSegments.Length)];
        }
        else
        {
            nextSegment = 0;
        }

        // Walks the table backwards twice so the segments laid before nextSegment form a legal
        // chain, each listed in the row of the one before it, unless no predecessor exists and 0
        // is used.
        int secondSegment = this.getPreviousRandomSegment(nextSegment);
        this.EnqueueSegment(this.getPreviousRandomSegment(secondSegment));

        this.EnqueueSegment(secondSegment);
        this.EnqueueSegment(nextSegment);

        // Taken from _lastEnqued, which is nextSegment's object unless nextSegment is a fork, in
        // which case EnqueueSegment has already added a follower.
        this.SpawnSegment = this._lastEnqued;

        // One segment ahead is always added; a second only if the first left the road Straight,
        // since a fork's branch comes from OnFork.
        this.EnqueueSegment(getNextRandomSegment(this._lastEnquedIndex));

        if (_state == RoadState.Straight)
        {
            this.EnqueueSegment(getNextRandomSegment(this._lastEnquedIndex));
        }

        // Both trackers start at the spawn segment's z, so cleanup begins once the player passes
        // it and UpdatePlayerPosition grows the road from there.
        this.furthestSegment = nextCleanUp = this.SpawnSegment.transform.position.z;
        this.UpdatePlayerPosition();
        // Resets the shared traffic count for the new road.
        TrackAIDriverController.carsCount = 0;
    }
    void OnDestroy()
    {
        // Destroys queued segments at once, along with their children such as geometry added by
        // AddGeometry.
        foreach (GameObject segment in this._segmentsQueue)
        {
            DestroyImmediate(segment);
        }
        this._segmentsQueue = null;
        this.TerrainPrefabs = null;
        this.trackSegments = null;
    }

    /// <summary>
    /// Updates the player position.
    /// </summary>
    private void UpdatePlayerPosition()
    {
        // Ends up holding the z of the last segment examined: the matching one, or the newest if
        // none contains the player, and 0 for an empty queue.
        float position = 0;
        float playerPosition = PlayerCar.currentTransform.position.z;

        // Both stay null and -1 if the player is outside every queued segment, and listeners
        // receive those values.
        currentSegment = null;
        currentSegmentIndex = -1;

        // Find current segment
        foreach (GameObject segment in this._segmentsQueue)
        {
            position = segment.transform.position.z;

            // Half-open range, so a z exactly on a boundary belongs to the later segment: with
            // terrainLength 300, a segment at z 600 covers 450 up to but not including 750.
            if (position - halfOfTerrain <= playerPosition && playerPosition < position + halfOfTerrain)
            {
                currentSegment = segment;             
                // The index comes from the player's z, not from the segment's place in the queue.
                currentSegmentIndex = PositionToSegmentIndex(playerPosition);

                break;
            }
        }

        // Set next segment while road is straight
        if( furthestSegment <= position && _state == RoadState.Straight && _segmentsQueue.Count < _queueLimit)
        {
            // Adds one segment when the found segment is at or beyond the last growth point, the
            // road is Straight and the queue has room; the oldest segment's cars are then removed.
            EnqueueSegment(this.getNextRandomSegment(this._lastEnquedIndex)); 
            BackSegment().GetComponent<TrackAIDriverController>().DestroyAllCars();
            // Growth happens at most once per newly reached segment position, since
            // furthestSegment now equals it.
            furthestSegment = position;
        }

        if (onSegmentChange != null)
        {
            onSegmentChange(currentSegmentIndex, currentSegment);
        }
    }
        
    /// <summary>
    /// Virtual so a subclass can supply its own graph; an override must fill _segments with
    /// segCount rows and set _forkSegments.
    /// </summary>
    protected virtual void fillSegments()
    {
        this._segments = new int[segCount][];
        // Each row is a list of allowed successors; a row that contains its own number lets the
        // same segment repeat.
        this._segments[0] = new int[]{1, 2, 3, 4, 5};

        this._segments[1] = new int[]{1, 2, 3, 4, 5};
        this._segments[2] = new int[]{1, 2, 3, 4, 5};
        this._segments[3] = new int[]{17, 18, 21, 25, 27, 28, 30, 31, 33};
        this._segments[4] = new int[]{7, 8, 9, 10};
        this._segments[5] = new int[]{12, 13, 14, 15, 16};
        this._segments[6] = new int[]{8, 9, 10};
        this._segments[7] = new int[]{40, 41, 44, 45, 47, 48, 50};
        this._segments[8] = new int[]{1, 2, 3, 4, 5};
        this._segments[9] = new int[]{12, 13, 14, 15, 16};
        this._segments[10] = new int[]{12, 13, 14, 15, 16};
        this._segments[11] = new int[]{13, 14, 15, 16};
        this._segments[12] = new int[]{55, 56, 59};
        this._segments[13] = new int[]{1, 2, 3, 4, 5};
        this._segments[14] = new int[]{1, 2, 3, 4, 5};
        this._segments[15] = new int[]{7, 8, 9, 10};
        this._segments[16] = new int[]{7, 8, 9, 10};
        this._segments[17] = new int[]{0, 17, 18, 21, 22, 25, 27, 28, 30, 31, 33, 36};
        this._segments[18] = new int[]{19, 20, 26, 29, 32, 34, 35};
        this._segments[19] = new int[]{19, 20, 26, 29, 32, 34, 35};
        this._segments[20] = new int[]{0, 17, 21, 22, 25, 27, 28, 30, 31, 33, 36};
        this._segments[21] = new int[]{0, 17, 22, 25, 27, 28, 30, 31, 33, 36};
        this._segments[22] = new int[]{23};
        this._segments[23] = new int[]{24};
        this._segments[24] = new int[]{0, 17, 18, 21, 25, 27, 28, 30, 31, 33, 36};
        this._segments[25] = new int[]{6, 40, 41, 44, 45, 47, 50, 51};
        this._segments[26] = new int[]{6, 40, 41, 44, 45, 47, 50, 51};
        this._segments[27] = new int[]{6, 40, 41, 44, 45, 47, 50, 51};
        this._segments[28] = new int[]{11, 55, 56, 59, 62, 63};
        this._segments[29] = new int[]{11, 55, 56, 59, 62, 63};
        this._segments[30] = new int[]{11, 55, 56, 59, 62, 63};
        this._segments[31] = new int[]{0, 17, 18, 21, 22, 25, 27, 28, 30, 36};
        this._segments[32] = new int[]{19, 20, 26, 29};
        this._segments[33] = new int[]{0, 17, 18, 21, 22, 25, 27, 28, 30, 36};
        this._segments[34] = new int[]{19, 20, 26, 29};
        this._segments[35] = new int[]{0, 17, 18, 21, 22, 25, 27, 28, 30, 36};
        this._segments[36] = new int[]{37};
        this._segments[37] = new int[]{38, 39};
        this._segments[38] = new int[]{0, 17, 18, 21, 22, 25, 27, 28, 30, 31, 33};
        this._segments[39] = new int[]{6, 40, 41, 44, 45, 47, 50, 51};
        this._segments[40] = new int[]{6, 40, 41, 44, 45, 47, 50, 51};
        this._segments[41] = new int[]{42, 43, 46, 49};
        this._segments[42] = new int[]{42, 43, 46, 49};
        this._segments[43] = new int[]{6, 40, 41, 44, 45, 47, 50, 51};
        this._segments[44] = new int[]{6, 40, 41, 44, 45, 47, 50};
        this._segments[45] = new int[]{0, 17, 18, 21, 22, 25, 27, 28, 30, 31, 33, 36};
        this._segments[46] = new int[]{0, 17, 18, 21, 22, 25, 27, 28, 30, 31, 33, 36};
        this._segments[47] = new int[]{0, 17, 18, 21, 22, 25, 27, 28, 30, 31, 33, 36};
        this._segments[48] = new int[]{11, 55, 56, 59, 62, 63};
        this._segments[49] = new int[]{11, 55, 56, 59, 62, 63};
        this._segments[50] = new int[]{6, 40, 41, 44, 45, 47, 50, 51};
        this._segments[51] = new int[]{52};
        this._segments[52] = new int[]{53, 54};
        this._segments[53] = new int[]{0, 17, 18, 21, 22, 25, 27, 28, 30, 31, 33};
        this._segments[54] = new int[]{11, 55, 56, 59, 62, 63};
        this._segments[55] = new int[]{11, 55, 56, 59, 62, 63};
        this._segments[56] = new int[]{57, 58, 60, 61};
        this._segments[57] = new int[]{57, 58, 60, 61};
        this._segments[58] = new int[]{11, 55, 56, 59, 62, 63};
        this._segments[59] = new int[]{0, 17, 18, 21, 22, 25, 27, 28, 30, 31, 33, 36};
        this._segments[60] = new int[]{0, 17, 18, 21, 22, 25, 27, 28, 30, 31, 33, 36};
        this._segments[61] = new int[]{6, 40, 41, 44, 45, 47, 50, 51};
        this._segments[62] = new int[]{11, 55, 56, 59, 62, 63};
        this._segments[63] = new int[]{11, 55, 56, 59, 62, 63};

        // These four switch the road to Fork state; row 36 holds only 37 and row 51 only 52, so
        // each of those forks is followed by another fork segment.
        this._forkSegments = new int[]{36, 37, 51, 52};
    }

    // Use this for initialization
    void Start()
    {
        this.StartTerrain();
    }

    /// <summary>
    /// Seconds since the last check; Update does its work only after 0.1 s has built up.
    /// </summary>
    private float terrainCheck = 0f;
    private float halfOfTerrain;
    /// <summary>
    /// z of the segment at which the road last grew.
    /// </summary>
    private float furthestSegment;
    /// <summary>
    /// z the player must reach before the next removal of the oldest segment; advances by
    /// terrainLength each time.
    /// </summary>
    private float nextCleanUp;

    // Update is called once per frame
    void Update()
    {
        terrainCheck += Time.deltaTime;

        // Throttles the body to about ten runs a second; time beyond 0.1 s is dropped when the
        // timer resets.
        if( terrainCheck < 0.1f ) 
        {
            return;
        }
        terrainCheck = 0f;

        // Next cleanup progress
        if (PlayerCar.currentTransform.position.z >= nextCleanUp)
        {
            // Removal needs a full queue, but nextCleanUp advances either way, so a pass made with
            // a short queue is not made up later.
            if (this._segmentsQueue.Count >= _queueLimit)
            {
                this.DequeueSegment();
            }
            nextCleanUp += terrainLength;
        }

        // Update player position
        if (this.PositionToSegmentIndex(PlayerCar.currentTransform.position.z) != this.currentSegmentIndex)
        {
            // Runs only when the player crosses into a new index, so segment search, growth and
            // onSegmentChange happen once per crossing.
            this.UpdatePlayerPosition();
        }
    }

    // Callback from fork
    public void OnFork(int segment, TerrainFork fork)
    {
        // Checks the branch against the row of the newest segment, which after a fork is the
        // fork's follower; bindFlag decides whether the branch is linked to it for traffic.
        if( isFutureSegmentValid(_lastEnquedIndex, segment))
        {
            EnqueueSegment(segment, fork.bindFlag);
        }
        else
        {
            Debug.LogError("NOT VALID");
        }
    }

    private int getNextRandomSegment(int current)
    {   
        // predefinedIndex only grows, so each predefined entry is used once, in order, whatever
        // current is.
        if (this.predefinedSegments != null && predefinedIndex < predefinedSegments.Length)
        {
            return this.predefinedSegments[predefinedIndex++];
        }
        // Random pick from current's row; in the base table row 22 holds only 23, so 23 always
        // follows 22.
        return this._segments[current][UnityEngine.Random.Range(0, this._segments[current].Length)];
    }

    int predefinedIndex = 0;

    private int getPreviousRandomSegment(int current)
    {   
        List<int> segmentValues = new List<int>();

        // Scans every row for segments that list current as a successor, leaving out forks so the
        // scan never returns one.
        for (int i = 0; i < this._segments.Length; i++)
        {
            if (!this._forkSegments.Contains(i) && this._segments[i].Contains(current))
            {
                segmentValues.Add(i);
            }
        }

        // Falls back to 0 when nothing qualifies; in the base table 23 appears only in row 22, so
        // getPreviousRandomSegment(23) returns 22.
        return segmentValues.Count > 0 ? segmentValues[UnityEngine.Random.Range(0, segmentValues.Count)] : 0;
    }

    private IEnumerator AddGeometry(Transform segment, int segmentNum)
    {
        // Waits three frames before instantiating the geometry; the coroutine runs on this
        // component, so it stops if this object is destroyed or deactivated first.
        yield return null;
        yield return null;
        yield return null;
        UnityEngine.GameObject geom = (UnityEngine.GameObject)Instantiate(trackSegments[segmentNum], segment.position, Quaternion.identity);
        // Parented to the segment, so it moves and is destroyed with it.
        geom.transform.parent = segment;
    }

    /// <summary>
    /// Enqueues the segment.
    /// </summary>
    /// <param name="segmentNum">The segment num.</param>
    private void EnqueueSegment(int segmentNum, bool forceBind = false)
    {
        if (segmentNum < 0 || segmentNum >= this.TerrainPrefabs.Length)
        {
            Debug.LogError("Road segment number is out of range!");
        }

        // Captured before _lastEnqued changes so it refers to the previous segment; it is null for
        // initialPoint unless that object carries a controller.
        TrackAIDriverController prevCtrl = _lastEnqued.GetComponent<TrackAIDriverController>();

        // Placed terrainLength ahead of the newest segment on z, at its x and at height 0.
        UnityEngine.GameObject instance = (UnityEngine.GameObject)Instantiate(this.TerrainPrefabs[segmentNum], new Vector3(_lastEnqued.transform.position.x, 0, _lastEnqued.transform.position.z + terrainLength), Quaternion.identity);
        Transform instanceTransform = instance.transform;
        instanceTransform.parent = terrainParent;
        StartCoroutine(AddGeometry(instanceTransform, segmentNum));
        // The segment prefab must carry TrackSetup, which is told its segment number.
        instance.GetComponent<TrackSetup>().Initialize(segmentNum);

        // Updated before checkFork and the recursive enqueue, which both build on this segment.
        _lastEnquedIndex = segmentNum;
        _segmentsQueue.Enqueue(instance);
        _lastEnqued = instance;

        TrackAIDriverController currentCtrl = _lastEnqued.GetComponent<TrackAIDriverController>();

        // Used to detect next segment after simgle road segment
        bool isStraight = _state == RoadState.Straight;

        // Check for forks
        this.checkFork(segmentNum);

        // Enqueue next segment
        if( isStraight && _state == RoadState.Fork)
        {
            // Entering a fork from Straight at once adds one follower from the fork's row, bound
            // to it through forceBind; the follower's onNewSegment fires before this segment's. In
            // the base table 36 brings 37, and 51 brings 52.
            EnqueueSegment(getNextRandomSegment(this._lastEnquedIndex), true);
        }

        // Bind predator and new route if Straight or if flag is on
        if( isStraight || forceBind)
        {
            if( prevCtrl != null)
            {
                // Links the previous and new segment controllers in both directions; a segment
                // enqueued while the road is in Fork state is linked only when forceBind is set,
                // as with OnFork's bindFlag.
                prevCtrl.nextCtrl = currentCtrl;
            }
            if( currentCtrl != null)
            {
                currentCtrl.prevCtrl = prevCtrl; 
            }
        }

        if (onNewSegment != null)
        {
            onNewSegment(instance);
        }
    }

    /// <summary>
    /// Dequeues the segment.
    /// </summary>
    private void DequeueSegment()
    {
        // Removes the oldest segment; its controller, if present, handles its destruction through
        // DestroySelf.
        GameObject go = this._segmentsQueue.Dequeue();
        TrackAIDriverController ctrl = go.GetComponent<TrackAIDriverController>();

        if( ctrl == null)
        {
            Destroy(go);
        }
        else
        {
            ctrl.DestroySelf();
        }
    }

    private void checkFork(int segmentNum)
    {
        // Any non-fork segment returns the state to Straight.
        if (Array.IndexOf(this._forkSegments, segmentNum) >= 0)
        {
            this._state = RoadState.Fork;
        }
        else
        {
            this._state = RoadState.Straight;
        }
    }

    private bool isFutureSegmentValid(int current, int next)
    {
        return Array.IndexOf(this._segments[current], next) >= 0;
    }

    #region Events
    public delegate void OnNewSegment(GameObject segment);
    public delegate void OnSegmentChange(int index, GameObject segment);

    /// <summary>
    /// Occurs when new segment appears
    /// </summary>
    public event OnNewSegment onNewSegment;

    /// <summary>
    /// Occurs when current segment changed.
    /// </summary>
    public event OnSegmentChange onSegmentChange;

    #endregion
}
