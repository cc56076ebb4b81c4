/// <summary>
/// A horse's gender. The callers use three spellings of the same two values.
/// </summary>
public enum HorseDataGender
{
	MALE = 0,
	FEMALE = 1,
	Male = MALE,
	Female = FEMALE,
	Stallion = MALE,
	Mare = FEMALE
}
