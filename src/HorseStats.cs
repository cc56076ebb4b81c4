/*
 * Holds six integer racing stats plus string copies of them, which ParseFromStringProperties and
 * ParseToStringProperties keep in step. Instance methods adjust the stats in place, and the static
 * methods build new stat sets from two existing ones.
 */
using UnityEngine;

public class HorseStats
{
	public int burst;
	public int starter;
	public int competitor;
	public int leader;
	public int closer;
	public int endurance;
	
	public string burstStr;
	public string starterStr;
	public string competitorStr;
	public string leaderStr;
	public string closerStr;
	public string enduranceStr;
	
	public HorseStats(int _burst, int _starter, int _competitor, int _leader, int _closer, int _endurance)
	{
		burst = _burst;
		starter = _starter;
		competitor = _competitor;
		leader = _leader;
		closer = _closer;
		endurance = _endurance;
	}
	
	/// <summary>
	/// Leaves every stat at 0 and every string at null.
	/// </summary>
	public HorseStats()
	{
	}
	
	public HorseStats(int allStats)
	{
		burst = allStats;
		starter = allStats;
		competitor = allStats;
		leader = allStats;
		closer = allStats;
		endurance = allStats;
	}
	
	public HorseStats(HorseStats copyStats)
	{
		burst = copyStats.burst;
		starter = copyStats.starter;
		competitor = copyStats.competitor;
		leader = copyStats.leader;
		closer = copyStats.closer;
		endurance = copyStats.endurance;
	}
	
	/// <summary>
	/// int.Parse throws if any string is null or not an integer, and stats already parsed before
	/// that point keep their new values.
	/// </summary>
	public void ParseFromStringProperties()
	{
		burst = int.Parse(burstStr);
		starter = int.Parse(starterStr);
		competitor = int.Parse(competitorStr);
		leader = int.Parse(leaderStr);
		closer = int.Parse(closerStr);
		endurance = int.Parse(enduranceStr);
	}
	
	public void ParseToStringProperties()
	{
		burstStr = burst.ToString();
		starterStr = starter.ToString();
		competitorStr = competitor.ToString();
		leaderStr = leader.ToString();
		closerStr = closer.ToString();
		enduranceStr = endurance.ToString();
	}
	
	public void DeductToAll(int deduction)
	{
		// Example: a stat of 5 with a deduction of 10 becomes 0, and a negative deduction can
		// raise a stat to at most 100.
		burst = Mathf.Clamp(burst - deduction, 0, 100);
		starter = Mathf.Clamp(starter - deduction, 0, 100);
		competitor = Mathf.Clamp(competitor - deduction, 0, 100);
		leader = Mathf.Clamp(leader - deduction, 0, 100);
		closer = Mathf.Clamp(closer - deduction, 0, 100);
		endurance = Mathf.Clamp(endurance - deduction, 0, 100);
	}
	
	public void Randomize(int min, int max, int limit)
	{
		burst = RandomizeThisStat(burst, min, max, limit);
		starter = RandomizeThisStat(starter, min, max, limit);
		competitor = RandomizeThisStat(competitor, min, max, limit);
		leader = RandomizeThisStat(leader, min, max, limit);
		closer = RandomizeThisStat(closer, min, max, limit);
		endurance = RandomizeThisStat(endurance, min, max, limit);
	}
	
	/// <summary>
	/// Declared new rather than override, so this only runs through a HorseStats-typed reference.
	/// It also overwrites the string fields.
	/// </summary>
	public new string ToString()
	{
		ParseToStringProperties();
		return "burst: " + burstStr
				+ " starter: " + starterStr
				+ " competitor: " + competitorStr
				+ " leader: " + leaderStr
				+ " closer: " + closerStr
				+ " endurance: " + enduranceStr;
	}
	
	private static int RandomizeThisStat(int oldStat, int min, int max, int limit)
	{
		// The integer Random.Range excludes max. For example, min -2 and max 3 adds -2 to 2, and
		// the result is clamped to 0 to limit.
		return Mathf.Clamp(oldStat + Random.Range(min, max), 0, limit);
	}
	
	
	
	#region static methods
	
	public static HorseStats BreedFromStats(HorseStats maleStats, HorseStats femaleStats)
	{
		HorseStats stats = new HorseStats();
		
		stats.burst = StatsFromParents(maleStats.burst, femaleStats.burst);
		stats.starter = StatsFromParents(maleStats.starter, femaleStats.starter);
		stats.competitor = StatsFromParents(maleStats.competitor, femaleStats.competitor);
		stats.leader = StatsFromParents(maleStats.leader, femaleStats.leader);
		stats.closer = StatsFromParents(maleStats.closer, femaleStats.closer);
		stats.endurance = StatsFromParents(maleStats.endurance, femaleStats.endurance);
		
		return stats;
	}
	
	private static int StatsFromParents(int maleStat, int femaleStat)
	{
		// Example: parents 80 and 60 give (40 + 30) * 0.4 = 28, and Random.Range(1, 6) adds 1 to
		// 5, so the result is 29 to 33. The result is not clamped.
		float stat = ((maleStat / 2f) + (femaleStat / 2f)) * 0.4f;
		return Mathf.RoundToInt(stat) + UnityEngine.Random.Range(1, 6);
	}
	
	
	public static HorseStats CombineStats(HorseStats stats1, HorseStats stats2)
	{
		HorseStats combinedStats = new HorseStats();
		
		combinedStats.burst = CombineStat(stats1.burst, stats2.burst);
		combinedStats.starter = CombineStat(stats1.starter, stats2.starter);
		combinedStats.competitor = CombineStat(stats1.competitor, stats2.competitor);
		combinedStats.leader = CombineStat(stats1.leader, stats2.leader);
		combinedStats.closer = CombineStat(stats1.closer, stats2.closer);
		combinedStats.endurance = CombineStat(stats1.endurance, stats2.endurance);
		
		return combinedStats;
	}
	
	private static int CombineStat(int x, int y)
	{
		// Example: 70 and 50 give 120, which is clamped to 100.
		return Mathf.Clamp(x+y, 0, 100);
	}
	
	#endregion static methods
}
