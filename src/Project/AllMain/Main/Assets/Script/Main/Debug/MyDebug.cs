/*
 * Scene-view drawing and console logging helpers over UnityEngine.Debug, switched off when IsDebug
 * is Disable. The box, circle and line helpers work out corner or rim points from a centre and
 * half-sizes and pass each edge to drawLine. The oriented variants first map every point through
 * HKTools.GetForwardDisPos with the given transform. The print helpers run messages through
 * AddStackStr, which prefixes caller file, method and line from a stack trace. PrintWarning and
 * PrintErr can bypass the switch with AbsPrint, while DrawRay, SetFPS and GetStack never check it.
 */
using UnityEngine;

public static class MyDebug
{
  /// <summary>
  /// AddStackStr builds its StackTrace itself, so frame 0 is AddStackStr and frame 1 is the Print,
  /// PrintWarning or PrintErr wrapper. Frame 2 is the code that asked to log.
  /// </summary>
  private const int StartStackNum = 2;

  /// <summary>
  /// Default lifetime in seconds passed to Debug.DrawLine.
  /// </summary>
  private const float RectLiveSec = 0.1f;

  //圆圈线条数
  public const int CircleLineNum = 72;

  /// <summary>
  /// Only the Disable value is tested in this class.
  /// </summary>
  public static DebugType IsDebug = DebugType.DebugRelease;

  /// <summary>
  /// Draws a hexagonal prism: 6 vertical edges plus 6 top and 6 bottom edges. The hexagon's corners
  /// lie at (x, z ± halfZ) and (x ± halfX, z ± halfZ / 2). The method walks the corners in order,
  /// reusing the previous end point as the next start.
  /// </summary>
  public static void drawBox6(Transform obj, Vector3 center, Vector3 size,
    Color color, float duration)
  {
    if (IsDebug == DebugType.Disable)
    {
      return;
    }

    //绕Y轴的变化
    float x = center.x;
    float y = center.y;
    float z = center.z;
    //为了方便计算长方体边长
    float halfX = size.x / 2;
    float halfY = size.y / 2;
    float halfZ = size.z / 2;
    float minY = y - halfY;
    float maxY = y + halfY;
    // Starts at the corner (x - halfX, z - halfZ / 2). Its vertical edge is drawn first, then the
    // top and bottom edges toward (x, z - halfZ).
    Vector3 s = new Vector3(x - halfX, maxY, z - halfZ / 2);
    Vector3 e = new Vector3(x - halfX, minY, z - halfZ / 2);
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    e.x = x;
    e.y = s.y;
    e.z = z - halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.y = minY;
    e.y = minY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s = e;
    s.y = maxY;
    e.y = minY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    // The first two assignments are overwritten at once. The corner actually used is (x + halfX, z
    // - halfZ / 2).
    s.x = x - halfX;
    s.z = z - halfZ / 2;
    s.x = x + halfX;
    s.z = z - halfZ / 2;
    e = s;
    e.y = minY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.y = maxY;
    s.x = x;
    s.z = z - halfZ;
    e.y = maxY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.y = minY;
    e.y = minY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s = e;
    s.y = maxY;
    e.z = z + halfZ / 2;
    e.y = maxY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.y = minY;
    e.y = minY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s = e;
    s.y = maxY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.y = maxY;
    s.x = x;
    s.z = z + halfZ;
    e = s;
    e.y = minY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.y = maxY;
    s.x = x + halfX;
    s.z = z + halfZ / 2;
    e.y = maxY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.y = minY;
    e.y = minY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.y = maxY;
    s.x = x;
    s.z = z + halfZ;
    e.x = x - halfX;
    e.z = z + halfZ / 2;
    e.y = maxY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.y = minY;
    e.y = minY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.x = x - halfX;
    s.z = z + halfZ / 2;
    s.y = maxY;
    e = s;
    e.y = minY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    // Closes the ring by joining the last corner back to the first on both the top and bottom
    // faces.
    e.z = z - halfZ / 2;
    e.y = maxY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.y = minY;
    e.y = minY;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
  }

  /// <summary>
  ///   立体没有转向
  /// </summary>
  /// <param name="center"></param>
  /// <param name="size"></param>
  /// <param name="color"></param>
  /// <param name="duration"></param>
  public static void drawBox(Vector3 center, Vector3 size, Color color,
    float duration = RectLiveSec)
  {
    if (IsDebug == DebugType.Disable)
    {
      return;
    }

    //绕Y轴的变化
    float x = center.x;
    float y = center.y;
    float z = center.z;
    //为了方便计算长方体边长
    float halfX = size.x / 2;
    float halfY = size.y / 2;
    float halfZ = size.z / 2;
    // s and e are reused, and only the coordinates that change are rewritten between edges. The
    // first four lines trace the bottom rectangle at y - halfY.
    Vector3 s = new Vector3(x - halfX, y - halfY, z - halfZ);
    Vector3 e = new Vector3(x + halfX, y - halfY, z - halfZ);
    drawLine(s, e, color, duration);
    e.x = x - halfX;
    e.z = z + halfZ;
    drawLine(s, e, color, duration);
    s.x = x + halfX;
    s.z = z + halfZ;
    drawLine(s, e, color, duration);
    e.x = x + halfX;
    e.z = z - halfZ;
    drawLine(s, e, color, duration);
    s.x = x - halfX;
    s.y = y + halfY;
    s.z = z - halfZ;
    e.x = x + halfX;
    e.y = y + halfY;
    e.z = z - halfZ;
    drawLine(s, e, color, duration);
    e.x = x - halfX;
    e.z = z + halfZ;
    drawLine(s, e, color, duration);
    s.x = x + halfX;
    s.z = z + halfZ;
    drawLine(s, e, color, duration);
    e.x = x + halfX;
    e.z = z - halfZ;
    drawLine(s, e, color, duration);
    s.x = x - halfX;
    s.y = y - halfY;
    s.z = z - halfZ;
    e.x = x - halfX;
    e.y = y + halfY;
    e.z = z - halfZ;
    drawLine(s, e, color, duration);
    s.x = x - halfX;
    s.y = y - halfY;
    s.z = z + halfZ;
    e.x = x - halfX;
    e.y = y + halfY;
    e.z = z + halfZ;
    drawLine(s, e, color, duration);
    s.x = x + halfX;
    s.y = y - halfY;
    s.z = z - halfZ;
    e.x = x + halfX;
    e.y = y + halfY;
    e.z = z - halfZ;
    drawLine(s, e, color, duration);
    s.x = x + halfX;
    s.y = y - halfY;
    s.z = z + halfZ;
    e.x = x + halfX;
    e.y = y + halfY;
    e.z = z + halfZ;
    drawLine(s, e, color, duration);
  }

  /// <summary>
  ///   跟着物体转向
  /// </summary>
  /// <param name="obj"></param>
  /// <param name="center"></param>
  /// <param name="size"></param>
  /// <param name="color"></param>
  /// <param name="duration"></param>
  public static void drawBox(Transform obj, Vector3 center, Vector3 size,
    Color color, float duration)
  {
    if (IsDebug == DebugType.Disable)
    {
      return;
    }

    //绕Y轴的变化
    float x = center.x;
    float y = center.y;
    float z = center.z;
    //为了方便计算长方体边长
    float halfX = size.x / 2;
    float halfY = size.y / 2;
    float halfZ = size.z / 2;
    Vector3 s = new Vector3(x - halfX, y - halfY, z - halfZ);
    Vector3 e = new Vector3(x + halfX, y - halfY, z - halfZ);
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    e.x = x - halfX;
    e.z = z + halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);

    s.x = x + halfX;
    s.z = z + halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    e.x = x + halfX;
    e.z = z - halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);

    // A zero height draws only the bottom rectangle, avoiding duplicate top and vertical edges.
    if (HKTools.IsZero(size.y))
    {
      return;
    }

    s.x = x - halfX;
    s.y = y + halfY;
    s.z = z - halfZ;
    e.x = x + halfX;
    e.y = y + halfY;
    e.z = z - halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    e.x = x - halfX;
    e.z = z + halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.x = x + halfX;
    s.z = z + halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    e.x = x + halfX;
    e.z = z - halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.x = x - halfX;
    s.y = y - halfY;
    s.z = z - halfZ;
    e.x = x - halfX;
    e.y = y + halfY;
    e.z = z - halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.x = x - halfX;
    s.y = y - halfY;
    s.z = z + halfZ;
    e.x = x - halfX;
    e.y = y + halfY;
    e.z = z + halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.x = x + halfX;
    s.y = y - halfY;
    s.z = z - halfZ;
    e.x = x + halfX;
    e.y = y + halfY;
    e.z = z - halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
    s.x = x + halfX;
    s.y = y - halfY;
    s.z = z + halfZ;
    e.x = x + halfX;
    e.y = y + halfY;
    e.z = z + halfZ;
    drawLine(HKTools.GetForwardDisPos(obj, s, false),
      HKTools.GetForwardDisPos(obj, e, false), color, duration);
  }

  public static void drawCircleStay(Vector3 center, float radius, Color color)
  {
    // A 1e6-second lifetime keeps the circle on screen for the rest of any normal session.
    drawCircle(center, radius, color, CircleLineNum, 1e6f);
  }

  public static void drawCircle(Vector3 center, float radius, Color color,
    int partNum = CircleLineNum, float sec = RectLiveSec)
  {
    if (IsDebug == DebugType.Disable)
    {
      return;
    }

    // With the default 72 segments, per is 5 degrees.
    float per = 360 / partNum;
    float start = 0;
    Vector3 startVec3 = center;
    Vector3 endVec3 = center;
    // Points lie in the XZ plane at the centre's height. The angle is measured from +Z (sin gives
    // x, cos gives z), and 0.017453292 converts degrees to radians. The first point has no
    // predecessor, so no line is drawn from the centre. With 72 segments, angles 5 through 365
    // give 72 chords around the full circle.
    for (int i = 0; i <= partNum; i++)
    {
      start += per;
      float x = Mathf.Sin(0.017453292f * start) * radius;
      float z = radius * Mathf.Cos(0.017453292f * start);
      x += center.x;
      z += center.z;
      endVec3.x = x;
      endVec3.z = z;
      if (startVec3 != center)
      {
        drawLine(startVec3, endVec3, color, sec);
      }

      startVec3 = endVec3;
    }

    drawLine(startVec3, endVec3, color, sec);
  }

  public static void drawLine(Vector3 start, Vector3 end, float sec = RectLiveSec)
  {
    // Convenience overload that draws in green.
    Color color = Color.green;
    drawLine(start, end, color, sec);
  }

  public static void drawLine(Vector3 start, Vector3 end, Color color, float sec = RectLiveSec)
  {
    if (IsDebug == DebugType.Disable)
    {
      return;
    }

    // Lines drawn this way appear in the Scene view and last sec seconds.
    Debug.DrawLine(start, end, color, sec);
  }

  public static void DrawRay(this Transform source, Vector3 directionV3, Color color, float sec = RectLiveSec)
  {
    // The ray starts at the transform's world position, and the length of directionV3 sets the
    // ray's length.
    Debug.DrawRay(source.position, directionV3, color, 1f);
  }

  /// <summary>
  ///   得到最直接调用的函数
  /// </summary>
  /// <param name="msg"></param>
  public static void Print(object msg, PrintStackType stackType = PrintStackType.OnlyLastFun)
  {
    if (IsDebug == DebugType.Disable)
    {
      return;
    }

    // After the stack prefix is added, the text is split on "/" and only the last piece is logged.
    // A message "a/b" therefore logs "b", and any prefix before a slash is dropped.
    msg = AddStackStr(msg.ToString(), stackType);
    string[] data = msg.ToString().Split("/");
    Debug.Log(data[data.Length - 1]);
  }

  public static void PrintWarning(object msg, PrintStackType stackType = PrintStackType.OnlyLastFun,
    bool AbsPrint = false)
  {
    // AbsPrint forces the warning out even when debugging is disabled.
    if (IsDebug == DebugType.Disable && !AbsPrint)
    {
      return;
    }

    Debug.LogWarning(AddStackStr(msg.ToString(), stackType));
  }

  public static void PrintErr(object msg, PrintStackType stackType = PrintStackType.OnlyLastFun,
    bool AbsPrint = false)
  {
    // AbsPrint forces the error out even when debugging is disabled.
    if (IsDebug == DebugType.Disable && !AbsPrint)
    {
      return;
    }

    Debug.LogError(AddStackStr(msg.ToString(), stackType));
  }

  private static string AddStackStr(string source, PrintStackType stackType)
  {
    if (stackType == PrintStackType.None)
    {
      return source;
    }

    string lastCallName = null;
    var stackTrace = new System.Diagnostics.StackTrace(true);
    var callNum = stackTrace.FrameCount;
    // OnlyLastFun stops after frame 2, so only the immediate caller is named. Other non-None types
    // walk every frame from 2 to the end of the stack.
    if (stackType == PrintStackType.OnlyLastFun)
    {
      callNum = 3;
    }

    for (int i = StartStackNum; i < callNum; i++)
    {
      System.Diagnostics.StackFrame val = stackTrace.GetFrame(i);
      System.Reflection.MethodBase method = val.GetMethod();
      int lineNumber = val.GetFileLineNumber();
      string fileName = val.GetFileName();
      // File names come back only when debug symbols are available. Frames without one are skipped
      // entirely.
      if (fileName != null)
      {
        fileName = HKTools.GetFileNameWithoutDirAndSuffix(fileName);
        lastCallName = string.Format("{0}.{1} {2}行: ", fileName, method.Name, lineNumber);
        // The first named frame goes in front of the message as "File.Method N行: ". Later frames
        // are appended after it, separated by "\r\n", so a full trace reads "caller
        // msg\r\nnext\r\nnext".
        if (i == StartStackNum)
        {
          source = lastCallName + source;
        }
        else
        {
          source += lastCallName;
        }

        if (i < callNum - 1)
        {
          source += "\r\n";
        }
      }
    }

    return source;
  }

  /// <summary>
  ///   设置帧率。-1为最高
  /// </summary>
  /// <param name="fps"></param>
  public static void SetFPS(int fps)
  {
    // Writes straight to Application.targetFrameRate.
    Application.targetFrameRate = fps;
  }

  /// <summary>
  ///   终端获得堆栈信息
  /// </summary>
  public static System.Diagnostics.StackTrace GetStack()
  {
    // The parameterless StackTrace constructor does not capture file names or line numbers.
    System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace();
    return st;
  }
}
