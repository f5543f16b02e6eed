/*
 * Builds a 2D rope when the object wakes by chaining spring-jointed rigidbody nodes from a start
 * body to an end body, then draws the rope each frame with a LineRenderer on the same object.
 * Awake creates mNodeCount-1 child nodes and links each node's joint to the body before it. The
 * end point's own joint then closes the chain. Update reads every child in sibling order into the
 * line, so the line follows the order Awake created them in.
 */
using UnityEngine;


#region Rope2DCtrlBase32
    /// <summary>
    /// 2D绳子Rigidbody版本
    /// </summary>
    public class Rope2DCtrlBase32 : MonoBehaviour
    {

    [Header("节点数量:绳子段数-1,需>2才有效")]
    public int mNodeCount;

    [Header("绳子总长度:-1、不限制")]
    public float mMaxLength = -1;
        
        [Header("阻力比，控制绳子震动")]
    public float mDampingRatio = -1;

        [Header("频率，用于控制震动")]
    public float mFrequency = -1;

    [Header("起点对象")]
    public Rigidbody2D mStartPoint;

    [Header("尾点对象")]
    public Rigidbody2D mEndPoint;

    [Header("绳子重力")]
    public float mGravity = 0.01f;

    [Header("尾点偏移Y")]
    public float mEndDisY;

    private LineRenderer mLineRender;

    /// <summary>
    /// Set in Awake so the first Update snaps the nodes to this object's origin before drawing
    /// them.
    /// </summary>
    private bool mNeedRefreshPos;
    void Awake()
        {
            mNeedRefreshPos = true;

            mLineRender = transform.GetComponent<LineRenderer>();

            if (mNodeCount <= 2)
            {
                return;
            }

            mLineRender.positionCount = mNodeCount;

        SpringJoint2D lastSpringJoint = null;
        Rigidbody2D preRigibody = mStartPoint;
        // Example: mMaxLength 10 with mNodeCount 5 gives 2.5 per joint; with -1 the quotient is
        // negative, but InitJoint never applies it.
        float maxLength = mMaxLength / (mNodeCount - 1);
        for (int i = 0; i<mNodeCount - 1; i++)
            {
                GameObject pawnObj = new GameObject("Node_" + i);
                pawnObj.transform.SetParent(transform);
                lastSpringJoint = pawnObj.AddComponent<SpringJoint2D>();
                InitJoint(lastSpringJoint, preRigibody, maxLength);
                // Adding a SpringJoint2D also adds the Rigidbody2D it requires, which is fetched
                // here to anchor the next joint.
                preRigibody = pawnObj.GetComponent<Rigidbody2D>();
            preRigibody.gravityScale = mGravity;
            preRigibody.drag = 1;
            }

            // The end point must already carry a SpringJoint2D, and that joint is tied to the last
            // created node.
            lastSpringJoint = mEndPoint.GetComponent<SpringJoint2D>();
            InitJoint(lastSpringJoint, preRigibody, maxLength);
        }

        void Start()
        {

        }

    void InitJoint(SpringJoint2D joint, Rigidbody2D preRigibody, float partMaxLength)
    {
        // With auto-configuration off, Unity does not replace the distance with the bodies'
        // starting spacing.
        joint.autoConfigureDistance = false;
        joint.connectedBody = preRigibody;

        joint.dampingRatio = mDampingRatio;
        joint.frequency = mFrequency;

        if (mMaxLength >= 0)
        {
            joint.distance = partMaxLength;
        }
    }

    public Rigidbody2D GetLastPointRb() {
        return mEndPoint.transform.GetComponent<Rigidbody2D>();
    }
    public SpringJoint2D GetLastPointSpringJoint() {
        return mEndPoint.transform.GetComponent<SpringJoint2D>();
    }

    void Update()
        {
            if (mNodeCount <= 1)
            {
                return;
            }
            Transform subNode = null;
        mLineRender.SetPosition(0, mStartPoint.position);
        Vector3 targetPos = Vector3.zero;

        if (mNeedRefreshPos)
        {
            // Zeroing localPosition stacks every node on this transform before the joints pull
            // them apart.
            for (int i = 0; i < transform.childCount; ++i)
            {
                subNode = transform.GetChild(i);
                subNode.localPosition = targetPos;
                mLineRender.SetPosition(i + 1, subNode.position);

            }
            mNeedRefreshPos = false;
        } 
        else 
        {

            for (int i = 0; i < transform.childCount; ++i)
            {
                subNode = transform.GetChild(i);
                mLineRender.SetPosition(i + 1, subNode.position);

            }
        }


        targetPos = mEndPoint.transform.position;
        targetPos.y += mEndDisY;
        // Example with mNodeCount 5: slots 1 to 4 hold nodes 0 to 3, then slot 3 becomes the end
        // position raised by mEndDisY and slot 4 the end position itself.
        mLineRender.SetPosition(mNodeCount - 2, targetPos);
        targetPos = mEndPoint.transform.position;
        mLineRender.SetPosition(mNodeCount - 1, targetPos);
    }
}
#endregion
