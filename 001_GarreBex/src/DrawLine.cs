/*
 * Draws one screen-space Bezier curve with Vectrosity between startP and endP, with a four-point
 * control line holding the curve's anchors and handles. NewLine must run first, as it creates both
 * lines and an anchorPoint marker that follows endP. After that, Update calls RefreshPos every
 * frame: it projects the endpoints to screen pixels, derives both handles from angle and rate,
 * then rebuilds and redraws the curve. DestroyLine drops the curve and markers, which stops the
 * refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class DrawLine : MonoBehaviour
{
    public Texture lineTexture;
    public Texture dottedLineTexture;
    public GameObject anchorPoint;
    public GameObject controlPoint;
    public bool newLineOnAwake;
    private VectorLine line, controlLine;
    public Color lineColor = Color.white;
    public Color dottedLineColor = Color.yellow;
    private int pointIndex;
    private int oldWidth;
    public bool useDottedLine;
    private int oldSegments;
    private int segments = 60;
    private List<GameObject> anchorObjects = new List<GameObject>();
    /// <summary>
    /// Static, so they refer to the last DrawLine to run Start.
    /// </summary>
    public static DrawLine use;
    public static Camera cam;

    //贝塞尔曲线的数据
    public Transform startP;
    public Transform endP;
    Vector2 startPScreen;
    Vector2 startCScreen;
    Vector2 endPScreen;
    Vector2 endCScreen;

    public Transform canvas;
    /// <summary>
    /// angle is the turn in degrees applied to the start-to-end vector to make the handles; rate is
    /// the fraction of that vector's length they reach.
    /// </summary>
    public float angle=15;
    public float rate=0.3f;

    void Start()
    {
        use = this;
        cam = Camera.main;
        oldWidth = Screen.width;
        oldSegments = segments;
        if (newLineOnAwake)
        {
            NewLine();
            RefreshPos();
        }
    }
    void RefreshPos()
    {
        if (startP == null)
        {
            // An unset endpoint falls back to a quarter of the screen in from a corner: on
            // 1920x1080, start is (480, 270) and end is (1440, 810).
            startPScreen = new Vector2(Screen.width * 0.25f, Screen.height * 0.25f);
        }
        else
        {
            startPScreen = GetScreenPos(startP);
        }

        if (endP == null)
        {
            endPScreen = new Vector2(Screen.width - Screen.width * 0.25f, Screen.height - Screen.height * 0.25f);
        }
        else
        {
            endPScreen = GetScreenPos(endP);
        }
        //计算控制点
        Vector2 distanceVector = new Vector2(endPScreen.x - startPScreen.x, endPScreen.y - startPScreen.y);
        // Turns the start-to-end vector counterclockwise by angle degrees and scales it by rate.
        // The start handle adds it and the end handle subtracts it, bending the ends to opposite
        // sides. Start (0, 0), end (100, 0), angle 15 and rate 0.3 give (28.98, 7.76), so the
        // handles are (28.98, 7.76) and (71.02, -7.76).
        Vector2 vectorAfterAngle = new Vector2(distanceVector.x * Mathf.Cos(Mathf.PI / 180 * angle) - distanceVector.y * Mathf.Sin(Mathf.PI / 180 * angle),
               distanceVector.x * Mathf.Sin(Mathf.PI / 180 * angle) + distanceVector.y * Mathf.Cos(Mathf.PI / 180 * angle));

        vectorAfterAngle *= rate;

        startCScreen = startPScreen + vectorAfterAngle;
        endCScreen = endPScreen - vectorAfterAngle;

        controlLine.points2[0] = startPScreen;
        controlLine.points2[1] = startCScreen;
        controlLine.points2[2] = endPScreen;
        controlLine.points2[3] = endCScreen;

        UpdateLine(0, startPScreen);
        UpdateLine(1, startCScreen);
        UpdateLine(2, endPScreen);
        UpdateLine(3, endCScreen);
    }
    void SetLine()
    {
        if (useDottedLine)
        {
            // The dotted texture tiles along the line at textureScale 1; the solid one uses 0, so
            // it is not tiled.
            line.texture = dottedLineTexture;
            line.color = dottedLineColor;
            line.lineWidth = 8f;
            line.textureScale = 1f;
        }
        else
        {
            line.texture = lineTexture;
            line.color = lineColor;
            line.lineWidth = 5f;
            line.textureScale = 0f;
        }
    }
    Vector2 GetScreenPos(Transform go)
    {
        Vector2 screenPoint;
        // Objects on the UI layer have their position taken directly as screen pixels; others are
        // projected by the main camera.
        if (go.gameObject.layer == LayerMask.NameToLayer("UI"))
        {
            screenPoint = go.position;
        }
        else
        {
            screenPoint = Camera.main.WorldToScreenPoint(go.position);
        }
        return screenPoint;
    }
    void AddControlObjects(Transform pivot)
    {
        GameObject go = Instantiate(anchorPoint, controlLine.points2[pointIndex], Quaternion.identity, canvas);
        // Tracked in anchorObjects so DestroyLine removes the marker along with the curve.
        go.GetComponent<LineControlPoint>().fllowTarget = pivot;
        anchorObjects.Add(go);
    }
    public void UpdateLine(int objectNumber, Vector2 pos)
    {
        if (line == null) return;
        Vector2 oldPos = controlLine.points2[objectNumber];
        controlLine.points2[objectNumber] = pos;

        // Each curve owns four control points and segments + 1 curve points, so with the four
        // points used here curveNumber is 0 and the curve fills indices 0 to 60.
        int curveNumber = objectNumber / 4;
        int startIndex = curveNumber * 4;
        line.MakeCurve(controlLine.points2[startIndex], controlLine.points2[startIndex + 1], controlLine.points2[startIndex + 2], controlLine.points2[startIndex + 3],
            segments, curveNumber * (segments + 1));

        line.Draw();
    }
    // Update is called once per frame
    void Update()
    {
        if (line != null)
        {
            RefreshPos();
        }
    }
    public void DestroyLine()
    {
        // Vectrosity's Destroy takes the field by ref and leaves it null, which stops Update's
        // refresh.
        VectorLine.Destroy(ref line);
        foreach (GameObject go in anchorObjects)
        {
            Destroy(go);
        }
        anchorObjects.Clear();
    }
    //创建线条
    public void NewLine()
    {
        List<Vector2> pointList = new List<Vector2>();
        pointList.Add(startPScreen);
        pointList.Add(startCScreen);
        pointList.Add(endPScreen);
        pointList.Add(endCScreen);

        controlLine = new VectorLine("Control Line", pointList, 2f);
        controlLine.color = new Color(0f, 0.75f, 0.1f, 0.6f);

        line = new VectorLine("Line", new List<Vector2>(segments + 1), lineTexture, 5.0f, LineType.Continuous, Joins.None);
        line.MakeCurve(pointList[0], pointList[1], pointList[2], pointList[3], segments);
        line.Draw();
        SetLine();
        AddControlObjects(endP);
    }
}
