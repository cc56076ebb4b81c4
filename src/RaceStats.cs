/// <summary>
/// Holds the six race stats, which can be zeroed, read in order from an array, or copied from
/// HorseStats.
/// </summary>
public class RaceStats
{
	public int burst;

	public int starter;

	public int competitor;

	public int leader;

	public int closer;

	public int endurance;

	public RaceStats()
	{
		this.burst = 0;
		this.starter = 0;
		this.competitor = 0;
		this.leader = 0;
		this.closer = 0;
		this.endurance = 0;
	}

	/// <summary>
	/// Reads indices 0 to 5 in a fixed order, so the array needs at least six entries.
	/// </summary>
	public RaceStats(int[] stats)
	{
		this.burst = stats[0];
		this.starter = stats[1];
		this.competitor = stats[2];
		this.leader = stats[3];
		this.closer = stats[4];
		this.endurance = stats[5];
	}

	public RaceStats(HorseStats horseStats)
	{
		this.burst = horseStats.burst;
		this.starter = horseStats.starter;
		this.competitor = horseStats.competitor;
		this.leader = horseStats.leader;
		this.closer = horseStats.closer;
		this.endurance = horseStats.endurance;
	}
}
