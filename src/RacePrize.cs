/// <summary>
/// Prize money by horse class and finishing place.
/// </summary>
public class RacePrize
{
	private static int[] classDerby = new int[]
	{
		500,
		350,
		250,
		100,
		100,
		100,
		100,
		100,
		100,
		100
	};

	private static int[] classA = new int[]
	{
		450,
		325,
		225,
		100,
		100,
		100,
		100,
		100,
		100,
		100
	};

	private static int[] classB = new int[]
	{
		400,
		300,
		200,
		100,
		100,
		100,
		100,
		100,
		100,
		100
	};

	private static int[] classC = new int[]
	{
		350,
		250,
		150,
		100,
		100,
		100,
		100,
		100,
		100,
		100
	};

	private static int[] classD = new int[]
	{
		300,
		200,
		100,
		50,
		50,
		50,
		50,
		50,
		50,
		50
	};

	private static int[] classE = new int[]
	{
		200,
		150,
		100,
		50,
		50,
		50,
		50,
		50,
		50,
		50
	};

	public static int GetPrize(string horseClass, string mapName, int raceStanding)
	{
		// The track name only decides whether it is the Derby track; unknown tracks count as class
		// E.
		string text;
		switch (mapName)
		{
		case "carlyle-classic":
			text = "E";
			break;
		case "ocala-oaks":
			text = "D";
			break;
		case "betty-lamar":
			text = "C";
			break;
		case "royal-baron":
			text = "B";
			break;
		case "johnwhitney-stakes":
			text = "A";
			break;
		case "derby-cup":
			text = "Derby";
			break;
		default:
			text = "E";
			break;
		}
		int[] array;
		switch (horseClass)
		{
		case "Derby":
			array = RacePrize.classDerby;
			break;
		case "A":
			array = RacePrize.classA;
			break;
		case "B":
			array = RacePrize.classB;
			break;
		case "C":
			array = RacePrize.classC;
			break;
		case "D":
			array = RacePrize.classD;
			break;
		case "E":
			array = RacePrize.classE;
			break;
		default:
			array = RacePrize.classE;
			break;
		}
		// Places past the table length get the last entry; the table has 10 places.
		if (raceStanding > array.Length)
		{
			raceStanding = array.Length;
		}
		// raceStanding is 1-based; a value below 1 throws.
		int num = array[raceStanding - 1];
		// A Derby-class horse earns half off the Derby track: 2nd place pays 350 / 2 = 175.
		if (text != "Derby" && horseClass == "Derby")
		{
			num /= 2;
		}
		return num;
	}
}
