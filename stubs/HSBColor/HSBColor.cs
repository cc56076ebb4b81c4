// Replacement for the HSBColor helper (hue, saturation, brightness, alpha in 0..1): real
// conversion to Unity's Color.
using UnityEngine;

public struct HSBColor
{
	public float h, s, b, a;

	public HSBColor(float h, float s, float b, float a = 1f)
	{
		this.h = h; this.s = s; this.b = b; this.a = a;
	}

	public Color ToColor()
	{
		float hue = Mathf.Repeat(h, 1f) * 6f;
		int sector = Mathf.FloorToInt(hue);
		float f = hue - sector, p = b * (1f - s), q = b * (1f - s * f), t = b * (1f - s * (1f - f));
		switch (sector)
		{
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}
}
