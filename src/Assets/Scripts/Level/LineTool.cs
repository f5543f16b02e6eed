using UnityEngine;

public class LineTool : MonoBehaviour
{
    private int nowPeopleCount;

    public Transform[] linePoint;
    public LineRenderer line;
    public Transform lineEnd;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The LineRenderer needs at least linePoint.Length + 1 positions, because the last vertex
        // is always lineEnd.
        for (int i = 0; i < linePoint.Length; i++)
        {
            line.SetPosition(i, linePoint[i].position);
        }
        line.SetPosition(linePoint.Length, lineEnd.position);
    }
}
