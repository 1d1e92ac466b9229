/*
 * Replays a recorded ghost run along a spline. Start parses the current replay's path string into
 * static CarPath points, turns them into positions and per-point angles, hides SplineRoot and
 * registers itself in I. FollowSpline then feeds those points to the SplineInterpolator at fixed
 * time steps, and when interpolation finishes, Finish spawns a smoke effect and destroys the
 * object. FollowSpline relies on Start having found a replay path, since mPos is only built there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[AddComponentMenu("Splines/Spline Controller")]
[RequireComponent(typeof(SplineInterpolator))]
/// <summary>
/// Controls the execution of its attached spline.
/// </summary>
public class SplineController : MonoBehaviour
{
    /// <summary>
    /// Time, in seconds, to execute the spline.
    /// </summary>
    public float Duration = 10;
    /// <summary>
    /// Smooth at the rate of, in times per second.
    /// </summary>
    public static float smooth = 5;
    /// <summary>
    /// Parent Game Object that claims all child objects to follow the spline.
    /// This makes it easy to make many objects follow the same path.
    /// </summary>
    public GameObject SplineRoot;

    public eOrientationMode OrientationMode;
    public eWrapMode WrapMode;

    public bool AutoStart;
    public bool AutoClose;

    /// <summary>
    /// Whether to hide the target Game Object or not.
    /// </summary>
    /// <remarks>
    /// All the child Game Objects will be hidden as well.
    /// </remarks>
    public bool HideOnExecute = true;

    public static SplineController I;
    /// <summary>
    /// Static, so the parsed points are shared across instances; the list is cleared on each replay
    /// load.
    /// </summary>
    public static List<CarPath> path = new List<CarPath>();
    public static List<CarPath> path_recording = new List<CarPath>();
    private SplineInterpolator mSplineInterp;
    private Vector3[] mPos;
    private short[] angles;

    void Start()
    {
        if (ReplayController.current_replay != null && ReplayController.current_replay.path != null && ReplayController.current_replay.path != string.Empty)
        {
            mSplineInterp = GetComponent(typeof(SplineInterpolator)) as SplineInterpolator;

            try
            {
                path.Clear();

                // The path string holds 'i'-separated triples of y, z and angle, parsed with the
                // invariant culture: 1.5i20i-30i2i22.5i-25 gives two points. Strings whose piece
                // count is not a multiple of three are ignored.
                string[] s = ReplayController.current_replay.path.Split(new char[]{'i'});
                if(s.Length > 0 && s.Length % 3 == 0)
                {
                    for(int i = 0; i < s.Length; i++)
                    {
                        if(i % 3 == 0)
                        {
                            CarPath tmp_path = new CarPath();
                            tmp_path.y = float.Parse(s[i], System.Globalization.CultureInfo.InvariantCulture);
                            tmp_path.z = float.Parse(s[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                            tmp_path.a = short.Parse(s[i + 2], System.Globalization.CultureInfo.InvariantCulture);

                            path.Add(tmp_path);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A bad number stops parsing, but the points added before it stay in path.
                Main.DebugLogError("Error with Deserialize current_replay.path: " + e.Message);
            }

            if (path.Count == 0)
                Main.DebugLogError("error replay!");

            // Built even when path is empty, which gives a zero-length array that makes
            // FollowSpline do nothing.
            mPos = GetVectors();

            if (HideOnExecute)
                DisableTransforms();

            I = this;

            Main.DebugLog("Ghost play. Count points = " + path.Count + ", mPos.Length: " + mPos.Length);
        }
        else
        {
            Main.DebugLogError("Error replay - no path!");
        }
    }

    void SetupSplineInterpolator(SplineInterpolator interp, Vector3[] pos)
    {
        interp.Reset();

        // Each node comes one step of 1/smooth seconds after the previous one, so with smooth 5,
        // node i is reached at 0.2 * i s.
        float duraStep = 1.0f / smooth;
        int i = 0;
        for (; i < pos.Length; ++i)
        {
            if (OrientationMode == eOrientationMode.NODE_Y)
            {
                // NODE_Y uses the recorded angle as the rotation about the X axis; GetVectors must
                // have filled angles first.
                interp.AddPoint(pos[i], Quaternion.Euler(angles[i], 0f, 0f), duraStep * i, new Vector2(0f, 1f));
            }
            else if (OrientationMode == eOrientationMode.TANGENT)
            {
                // TANGENT faces each node toward the next one. The last node faces back to the
                // first when AutoClose is set and gets no rotation otherwise.
                Quaternion rot = i == pos.Length - 1 ?
                (AutoClose ?
                 Quaternion.LookRotation(pos[0] - pos[i], Vector3.up) : Quaternion.identity) :
                    Quaternion.LookRotation(pos[i + 1] - pos[i], Vector3.up);

                interp.AddPoint(pos[i], rot, duraStep * i, new Vector2(0f, 1f));
            }
        }
        if (AutoClose)
        {
            // The closing segment ends one step after the last node.
            interp.SetAutoCloseMode(duraStep * i);
        }
    }

    Vector3[] GetVectors()
    {
        Vector3[] re = new Vector3[path.Count];
        angles = new short[path.Count];

        for (int i = 0; i < re.Length; i++)
        {
            // Points lie in the x = 0 plane; only height and forward distance are recorded.
            re[i] = new Vector3(0f, path[i].y, path[i].z);
            angles[i] = path[i].a;
        }
        return re;
    }

    void DisableTransforms()
    {
        if (SplineRoot != null)
        {
            SplineRoot.SetActive(false);
        }
    }

    public void FollowSpline()
    {
        if( mPos.Length > 0)
        {
            SetupSplineInterpolator(mSplineInterp, mPos);
            mSplineInterp.StartInterpolation(Finish, true, WrapMode);
        }
    }

    /// <summary>
    /// Passed to StartInterpolation as the completion callback.
    /// </summary>
    public void Finish()
    {
        GameObject.Instantiate(Main.I.smoke_for_ghost, transform.position, Quaternion.identity);
        GameObject.Destroy(gameObject);
    }
}
