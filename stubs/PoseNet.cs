// Stand-in for the webcam and its PoseNet pose model, which can't run on these machines. It holds the
// keypoints that the model would find in this frame, read from the pose: token of the frame's input
// line: x,y,score for nose, leftElbow, rightElbow, leftWrist and rightWrist, in image pixels (y grows
// downwards) and scores from 0 to 1. A frame with no pose: token sees nobody.
using System.Globalization;
using System.Linq;
using UnityEngine;

public class PoseNet : MonoBehaviour
{
    public struct Keypoint
    {
        public Vector2 position;
        public float score;
    }

    private static Keypoint[] seen = new Keypoint[5];

    public Keypoint nose => seen[0];
    public Keypoint leftElbow => seen[1];
    public Keypoint rightElbow => seen[2];
    public Keypoint leftWrist => seen[3];
    public Keypoint rightWrist => seen[4];

    internal static void See(string numbers)
    {
        seen = new Keypoint[5];
        if (numbers == null) return;
        float[] v = numbers.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
        for (int i = 0; i < seen.Length; i++)
            seen[i] = new Keypoint { position = new Vector2(v[3 * i], v[3 * i + 1]), score = v[3 * i + 2] };
    }
}
