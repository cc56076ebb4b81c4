/// <summary>
/// How a race camera reaches a shot: moved there over its interpolation time, or cut to at once.
/// </summary>
public enum CameraTransition
{
	Interpolated,
	Cut
}
