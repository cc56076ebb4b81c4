/// <summary>
/// Holds one horse career record; skin defaults to 1, and time and date are kept as strings.
/// </summary>
public class HorseCareerData
{
	public string name;

	public HorseDataGender gender;

	public int skin = 1;

	public string time;

	public string date;

}
