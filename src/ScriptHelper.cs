using UnityEngine;
using System;

public class ScriptHelper
{
	public static bool EndsWith(string str, string val)
	{
		if (str.EndsWith(val))
			return true;
		else
			return false;
	}
	
	public static string[] Split(string str, string separator)
	{
		string[] myStrings;

		string[] split = new string[] {separator};

		myStrings = str.Split(split, StringSplitOptions.None);
		return myStrings;
	}
	
	public static int GetInt(string str)
	{
		int num = int.Parse(str);
		return num;
	}
}
