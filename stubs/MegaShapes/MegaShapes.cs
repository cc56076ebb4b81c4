// Replacement for the MegaShapes spline library, written from the game's calls: a shape holds
// splines (polylines through their knots, with a length), and MegaShapeFollow moves its object
// along its target shape's first spline by speed units a second, reporting the distance covered.
using System.Collections.Generic;
using UnityEngine;

public class MegaSpline
{
	public List<Vector3> knots = new List<Vector3>();
	public bool closed;

	public MegaSpline() { }
	public MegaSpline(params Vector3[] points) { knots.AddRange(points); }

	public float length
	{
		get
		{
			float total = 0f;
			for (int i = 1; i < knots.Count; i++) total += Vector3.Distance(knots[i - 1], knots[i]);
			if (closed && knots.Count > 1) total += Vector3.Distance(knots[knots.Count - 1], knots[0]);
			return total;
		}
	}

	/// The point at the given distance along the spline (wrapping round a closed one), and the
	/// direction there.
	public Vector3 PointAt(float distance, out Vector3 direction)
	{
		direction = Vector3.forward;
		if (knots.Count == 0) return Vector3.zero;
		float len = length;
		distance = closed && len > 0f ? Mathf.Repeat(distance, len) : Mathf.Clamp(distance, 0f, len);
		int count = closed ? knots.Count + 1 : knots.Count;
		for (int i = 1; i < count; i++)
		{
			Vector3 a = knots[i - 1], b = knots[i % knots.Count];
			float segment = Vector3.Distance(a, b);
			direction = (b - a).normalized;
			if (distance <= segment || i == count - 1) return segment > 0f ? Vector3.Lerp(a, b, distance / segment) : a;
			distance -= segment;
		}
		return knots[0];
	}
}

public class MegaShape : MonoBehaviour
{
	public List<MegaSpline> splines = new List<MegaSpline>();
}

[System.Serializable]
public class MegaShapeTarget
{
	public MegaShape shape;
	public int curve;
	public float weight = 1f;
}

public class MegaShapeFollow : MonoBehaviour
{
	public List<MegaShapeTarget> Targets = new List<MegaShapeTarget> { new MegaShapeTarget() };
	public float speed;
	public float distance;

	void Update()
	{
		MegaShape shape = Targets.Count > 0 ? Targets[0].shape : null;
		if (shape == null || shape.splines.Count <= Targets[0].curve) return;
		distance += speed * Time.deltaTime;
		Vector3 direction;
		Vector3 point = shape.splines[Targets[0].curve].PointAt(distance, out direction);
		transform.position = shape.transform.TransformPoint(point);
		if (direction.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(shape.transform.TransformDirection(direction));
	}
}
