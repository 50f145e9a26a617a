// Stand-in for the Spline path asset (SuperSplines not on this machine): a Catmull-Rom path through its child transforms.
using System;
using UnityEngine;

/// A path whose nodes are its child transforms in order; positions and orientations by fraction of its length.
public class Spline : MonoBehaviour
{
	/// When the length table is rebuilt: DontUpdate builds it once, the others whenever the frame's time has moved on.
	public enum UpdateMode { DontUpdate, EveryFrame, EveryXFrames, EveryXSeconds }

	/// How often the length table is rebuilt.
	public UpdateMode updateMode = UpdateMode.EveryFrame;
	/// Length samples per segment (at least 1): more follows the curve's length more closely.
	public int interpolationAccuracy = 5;

	/// Cumulative length at each sample (segment * samples + k); not copied, a copy builds its own.
	[NonSerialized] float[] lengths;
	[NonSerialized] int tableSamples;
	[NonSerialized] float tableTime = -1f;
	/// The node transforms; read when the spline wakes, and again on each use unless DontUpdate, so
	/// planes parented under a DontUpdate path later are not taken for nodes.
	[NonSerialized] Transform[] nodes;

	void Awake() { ReadNodes(); }

	void ReadNodes()
	{
		nodes = new Transform[transform.childCount];
		for (int i = 0; i < nodes.Length; i++) nodes[i] = transform.GetChild(i);
	}

	int NodeCount()
	{
		if (nodes == null || updateMode != UpdateMode.DontUpdate) ReadNodes();
		return nodes.Length;
	}

	/// The point at fraction t (0..1) of the path's length.
	public Vector3 GetPositionOnSpline(float t)
	{
		int n = NodeCount();
		if (n == 0) return transform.position;
		if (n == 1) return Node(0);
		if (n == 2) return Vector3.Lerp(Node(0), Node(1), Mathf.Clamp01(t));
		int seg; float u;
		Locate(t, out seg, out u);
		return Point(seg, u);
	}

	/// The rotation facing along the path at fraction t (0..1) of its length.
	public Quaternion GetOrientationOnSpline(float t)
	{
		int n = NodeCount();
		if (n < 2) return transform.rotation;
		Vector3 tangent;
		if (n == 2) tangent = Node(1) - Node(0);
		else
		{
			int seg; float u;
			Locate(t, out seg, out u);
			tangent = Tangent(seg, u);
			if (tangent.sqrMagnitude < 1e-12f) tangent = Node(seg + 1) - Node(seg);
		}
		return tangent.sqrMagnitude < 1e-12f ? transform.rotation : Quaternion.LookRotation(tangent);
	}

	Vector3 Node(int i) { return nodes[Mathf.Clamp(i, 0, nodes.Length - 1)].position; }

	/// Uniform Catmull-Rom on segment seg (node seg to seg+1), end nodes doubled.
	Vector3 Point(int seg, float u)
	{
		Vector3 p0 = Node(seg - 1), p1 = Node(seg), p2 = Node(seg + 1), p3 = Node(seg + 2);
		float u2 = u * u, u3 = u2 * u;
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
	}

	/// Derivative of Point by u.
	Vector3 Tangent(int seg, float u)
	{
		Vector3 p0 = Node(seg - 1), p1 = Node(seg), p2 = Node(seg + 1), p3 = Node(seg + 2);
		return 0.5f * ((p2 - p0) + 2f * u * (2f * p0 - 5f * p1 + 4f * p2 - p3) + 3f * u * u * (3f * p1 - p0 - 3f * p2 + p3));
	}

	/// Finds the segment and its parameter where fraction t of the length lies.
	void Locate(float t, out int seg, out float u)
	{
		int segments = nodes.Length - 1;
		int samples = Math.Max(1, interpolationAccuracy);
		BuildTable(segments, samples);
		float target = Mathf.Clamp01(t) * lengths[lengths.Length - 1];
		int i = 1;
		while (i < lengths.Length - 1 && lengths[i] < target) i++;
		float span = lengths[i] - lengths[i - 1];
		float f = span > 0f ? (target - lengths[i - 1]) / span : 0f;
		float s = (i - 1 + f) / samples;
		seg = Math.Min((int)s, segments - 1);
		u = Mathf.Clamp01(s - seg);
	}

	/// Builds the cumulative length table when missing, resized, or (unless DontUpdate) stale for this frame.
	void BuildTable(int segments, int samples)
	{
		int count = segments * samples + 1;
		bool fresh = lengths != null && lengths.Length == count && tableSamples == samples
			&& (updateMode == UpdateMode.DontUpdate || tableTime == Time.time);
		if (fresh) return;
		lengths = new float[count];
		Vector3 prev = Node(0);
		for (int i = 1; i < count; i++)
		{
			Vector3 p = Point((i - 1) / samples, (float)((i - 1) % samples + 1) / samples);
			lengths[i] = lengths[i - 1] + Vector3.Distance(prev, p);
			prev = p;
		}
		tableSamples = samples;
		tableTime = Time.time;
	}
}
