/*
 * Thin static wrappers over string operations. Split keeps empty entries, so "a,,b" split on ","
 * gives three items. GetInt throws on text that is not an integer.
 */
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
		string[] split = new string[] {separator};

		return str.Split(split, StringSplitOptions.None);
	}
	
	public static int GetInt(string str)
	{
		return int.Parse(str);
	}
}
