using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Path built from a linked chain of SplineNode children under splineRoot; enumeration walks the
/// chain from FirstNode, not the _nodes list.
/// </summary>
public class SplinePath : Base, IEnumerable<SplineNode> {
    public enum OrientationMode {
        NODE,
        AUTO
    }

    public class SplinePathEnumerator : IEnumerator<SplineNode> {
        private SplinePath _path;
        private SplineNode _current;

        public SplinePathEnumerator(SplinePath path) {
            _path = path;
            _current = null;
        }

        #region IEnumerator Members

        /// <summary>
        /// The first call yields FirstNode; a path with no first node yields nothing.
        /// </summary>
        public bool MoveNext() {
            if (null == _current) {
                _current = _path.FirstNode;
                return null != _current;
            }

            _current = _current.Next;

            return null != _current;
        }

        public void Reset() {
            _current = null;
        }
        #endregion


        #region IEnumerator<SplineNode> Members

        
        public SplineNode Current {
            get { return _current; }
        }

        #endregion


        #region IDisposable Members

        void System.IDisposable.Dispose() {}
        #endregion

        #region IEnumerator Members

        object IEnumerator.Current {
            get { return Current; }
        }
        #endregion
    }

    /** The GameObject representing the spline root node*/
    public GameObject splineRoot;
    /** First node reference */
    [SerializeField]
    protected SplineNode _firstNode;
    /** It's a flag used to ensure we don't do useless calculations before reading the spline*/
    protected bool _initialized;
    /** It's the number of interpolations per node. More subrotation, better spline orientation */
    public int subRotations = 5;
    /** Default duration for the nodes */
    public float defaultNodeDuration = 5.0f;
    /** If true, then when building the path, if the last node is really close to the first one, we'll move it to the first one's position*/
    public bool autoClose = true;
    /** Orientation Mode: NODE - The spline is orientated as the node rotations; AUTO - The spline rotation is calculated based on the spline path */
    public OrientationMode orientationMode = OrientationMode.AUTO;
    /** Total time for this spline. Calculated when the path is read. */
    [SerializeField]
    protected float _totalTime;
    /** Reference to the spline nodes */
    [SerializeField]
    protected List<SplineNode> _nodes;

    protected override void Awake() {
        base.Awake();

        ReadNodes();
    }

    /// <summary>
    /// Delegates to the first node, so globalTime is measured from the start of the whole path.
    /// </summary>
    public Vector3 GetPosition(float globalTime) {
        var node = FirstNode;

        return node.GetPositionAhead(globalTime);
    }

    public Vector3 GetPosition(SplineNode node, float t) {
        // The last node has no segment after it, so it holds its own position for any t.
        if (!node.HasNext) return node.Position;
        return GetPosition(node.Position, node.Next.Position, node.Tangent, node.Next.Tangent, t);
    }

    /// <summary>
    /// Cubic Hermite blend of two points and two tangents; t is clamped, so t=0 gives position1 and
    /// t=1 gives position2. At t=0.5 the weights are a=0.5, b=0.5, c=0.125, d=-0.125.
    /// </summary>
    public static Vector3 GetPosition(Vector3 position1, Vector3 position2, Vector3 tangent1, Vector3 tangent2, float t) {
        t = Mathf.Clamp01(t);

        float t2 = t * t;
        float t3 = t2 * t;
        float a = 2 * t3 - 3 * t2 + 1;
        float b = -2 * t3 + 3 * t2;
        float c = t3 - 2 * t2 + t;
        float d = t3 - t2;

        return a * position1 + b * position2 + c * tangent1 + d * tangent2;
    }

    /// <summary>
    /// Squad interpolation between Q1 and Q2, with Q0 and Q3 shaping the curve; t is wrapped into
    /// 0..1, so t=2.3 acts as 0.3.
    /// </summary>
    public static Quaternion GetRotation(Quaternion Q0, Quaternion Q1, Quaternion Q2, Quaternion Q3, float t) {
        Quaternion p = MathUtils.GetSquadIntermediate(Q0, Q1, Q2);
        Quaternion q = MathUtils.GetSquadIntermediate(Q1, Q2, Q3);
        return MathUtils.GetQuatSquad(Mathf.Repeat(t, 1.0f), Q1, Q2, p, q);
    }

    public Quaternion GetRotation(float globalTime) {
        var node = FirstNode;
        return node.GetRotationAhead(globalTime);
    }

    /// <summary>
    /// t picks a subrotation slot: with 5 subrotations and t=0.5, rotation is 2.5, the blend runs
    /// between slots 2 and 3 at 0.5, using slots 1 and 4 as neighbours. Indices below 0 or past the
    /// count are passed to GetSubrotation as they are.
    /// </summary>
    public Quaternion GetRotation(SplineNode node, float t) {
        int subRotationsCount     = node.SubRotationCount;
        float rotation            = subRotationsCount * t;
        int subRotationIndex      = Mathf.FloorToInt(rotation);
        int next                  = subRotationIndex + 1;
        int nextNext              = next + 1;
        int previous              = subRotationIndex - 1;

        Quaternion first        = node.GetSubrotation(subRotationIndex);
        Quaternion second       = node.GetSubrotation(next);
        Quaternion préFirst     = node.GetSubrotation(previous);
        Quaternion secondSecond = node.GetSubrotation(nextNext);

        return GetRotation(préFirst, first, second, secondSecond, rotation);
    }

    /**
     * Reads the spline nodes and calculates the total time and also the tangents and subrotations
     */
    public void ReadNodes() {
        // Without a root the path stays uninitialized and keeps its previous node list and first
        // node.
        if (!splineRoot) {
            _initialized = false;
            return;
        }

        SplineNode[] nodesArray = splineRoot.GetComponentsInChildren<SplineNode>();

        _nodes = new List<SplineNode>();
        _nodes.AddRange(nodesArray);

        // The first node is the one without a previous link; if several qualify, the last one
        // found wins.
        foreach (var node in nodesArray) {
            if (!node.HasPrevious)
                _firstNode = node;

            node.splinePath = this;
            node.CalculateRotations();
        }

        // Tangents are computed only after every node has its rotations and path reference set.
        CalculateNodeTangents();

        _totalTime = 0;

        // Walks the linked chain from the first node, so nodes not reachable from it add nothing
        // to the total time.
        foreach (var node in this) {
            node.FixRotations();
            _totalTime += node.Duration;
        }

        _initialized = true;
    }

    /**
     * Calculates the node tangents
     */
    public void CalculateNodeTangents() {
        foreach (var node in this) {
            node.CalculateTangent();
        }
    }

    #region Header
    /**
     * Returns whether the spline is initialized or not
     */
    public bool Initialized {
        get { return _initialized; }
    }

    /**
     * Returns the first spline node
     */
    public SplineNode FirstNode {
        get { return _firstNode; }
    }

    /**
     * Returns total time of this spline
     */
    public float TotalTime {
        get { return _totalTime; }
    }
    #endregion

    /** Returns reference to node list. Useful for editing */
    public List<SplineNode> Nodes {
        get { return _nodes; }
    }

    /// <summary>
    /// Returns the node whose time span holds globalTime; times before zero return the first node
    /// and times past the end return the last node.
    /// </summary>
    public SplineNode GetNodeAtTime(float globalTime) {
        float prevTime = 0;
        SplineNode retNode = FirstNode;

        foreach (var node in this) {
            if (globalTime < node.Duration + prevTime) {
                return node;
            }

            prevTime += node.Duration;
            retNode = node;
        }

        return retNode;
    }

    /** Helper method for for node-writing user interfaces... */
    public SplineNode InsertEmptyNodeAfter(SplineNode prev) {
        GameObject newGo = new GameObject("Spline Node");
        // A null prev means inserting at the front, before the current first node.
        SplineNode prevNodeReference = prev != null ? prev.next : FirstNode;

        newGo.transform.parent = splineRoot.transform;
        // After a node with a predecessor, the new node is placed one previous-segment length
        // along prev's tangent; otherwise at prev's segment midpoint. At the front it goes one
        // tangent ahead of the old first node, or onto the root on a path with no nodes.
        newGo.transform.position = prev != null ?
            prev.HasPrevious ? prev.GetPosition(0.0f, true) + prev.Tangent.normalized * Vector3.Distance(prev.previous.Position, prev.Position) : prev.GetPosition(0.5f, true) :
            prevNodeReference ? prevNodeReference.Position + prevNodeReference.Tangent : splineRoot.transform.position;
        newGo.transform.rotation = prev != null ? prev.GetRotation(0.5f, true) : prevNodeReference ? prevNodeReference.GetRotation(0.0f, false) : splineRoot.transform.rotation;

        SplineNode newNode = newGo.AddComponent<SplineNode>();

        InsertNodeAfter(newNode, prev);

        return newNode;
    }

    /// <summary>
    /// Relinks the chain, then rereads the whole path so the first node, tangents and total time
    /// match the new chain.
    /// </summary>
    public void InsertNodeAfter(SplineNode newNode, SplineNode prev) {
        SplineNode oNext = prev != null ? prev.next : FirstNode;

        newNode.previous = prev;
        newNode.next = oNext;
        newNode.splinePath = this;

        if (oNext != null) {
            oNext.previous = newNode;
        }
        if (prev != null) {
            prev.next = newNode;
        }

        ReadNodes();
    }

    #region IEnumerable<SplineNode> Members

    public IEnumerator<SplineNode> GetEnumerator() {
        return new SplinePathEnumerator(this);
    }

    #endregion

    #region IEnumerable Members


    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
    #endregion
}
