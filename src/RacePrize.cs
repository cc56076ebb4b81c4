/// <summary>
/// Looks up prize money from tables chosen by horse class, with one entry for each finishing
/// position.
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

	/// <summary>
	/// The map name affects only the halving rule. Unknown map names count as class E, and unknown
	/// horse classes use the E table.
	/// </summary>
	public static int GetPrize(string horseClass, string mapName, int raceStanding)
	{
		string trackClass;
		switch (mapName)
		{
		case "carlyle-classic":
			trackClass = "E";
			break;
		case "ocala-oaks":
			trackClass = "D";
			break;
		case "betty-lamar":
			trackClass = "C";
			break;
		case "royal-baron":
			trackClass = "B";
			break;
		case "johnwhitney-stakes":
			trackClass = "A";
			break;
		case "derby-cup":
			trackClass = "Derby";
			break;
		default:
			trackClass = "E";
			break;
		}
		int[] prizes;
		switch (horseClass)
		{
		case "Derby":
			prizes = RacePrize.classDerby;
			break;
		case "A":
			prizes = RacePrize.classA;
			break;
		case "B":
			prizes = RacePrize.classB;
			break;
		case "C":
			prizes = RacePrize.classC;
			break;
		case "D":
			prizes = RacePrize.classD;
			break;
		case "E":
			prizes = RacePrize.classE;
			break;
		default:
			prizes = RacePrize.classE;
			break;
		}
		// Positions past the tenth get the tenth prize. raceStanding must be at least 1, because
		// it is used as a one-based index.
		if (raceStanding > prizes.Length)
		{
			raceStanding = prizes.Length;
		}
		int prize = prizes[raceStanding - 1];
		// A Derby horse racing off the Derby track gets half the prize, using integer division.
		// Example: first at "royal-baron" pays 500 / 2 = 250.
		if (trackClass != "Derby" && horseClass == "Derby")
		{
			prize /= 2;
		}
		return prize;
	}
}
