/*
 * Keeps a trophy career in the Career.xml file under DQData.GetOldDocumentsPath().
 * createUserCareerXML writes one empty element per trophy type. addHorseTrophy appends a data
 * child holding a horse name attribute and a timestamp as text. The read and count methods select
 * the same /DQCareer/TrophyType elements, where TrophyType is an element name such as goldtrophy.
 * Each method reloads the file from disk, so the file has to be created before entries are added.
 */
using UnityEngine;
using System.Xml;
using System.IO; 
using System.Collections.Generic;

public class DQCareer : MonoBehaviour 
{ 
	static string dataPath =  "Career"; // career file name
	static string profileDirPath = DQData.GetOldDocumentsPath();
	static Dictionary<string, string> obj;
	
	public static int CheckCareerXMLExist()
	{
		// Adding string.Empty changes nothing. No separator is inserted, so the directory value
		// itself must end with one.
		string profilepath = profileDirPath + string.Empty + dataPath+ ".xml";
		// Returns 0 when the file is missing or empty and 1 otherwise, so a file holding only
		// whitespace still counts as present.
		if(!File.Exists(profilepath))
		{
			return 0;
		}
		else
		{
			StreamReader reader = new StreamReader(profilepath);
			string info = reader.ReadToEnd();
			reader.Close();
			
			if(info.ToString() == null || info.ToString() == string.Empty)
			{
				return 0;
			}
		}
		return 1;
	}
	
	public static void createUserCareerXML() //create empty XML for first timer
	{ 		
		string profilepath = profileDirPath + string.Empty + dataPath+ ".xml";		
		XmlDocument xmlDocument = new XmlDocument();
					
		// File.CreateText overwrites an existing file, so calling this on an existing career
		// erases every recorded trophy.
		StreamWriter writer = File.CreateText(profilepath);
		writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
		writer.WriteLine("<DQCareer xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
		writer.WriteLine("<goldtrophy></goldtrophy>");
		writer.WriteLine("<silvertrophy></silvertrophy>");
		writer.WriteLine("<bronzetrophy></bronzetrophy>");
		writer.WriteLine("<fourtrophy></fourtrophy>");
		writer.WriteLine("<fivetrophy></fivetrophy>");
		writer.WriteLine("<sixtrophy></sixtrophy>");
		writer.WriteLine("<seventrophy></seventrophy>");
		writer.WriteLine("<eigthtrophy></eigthtrophy>");
		writer.WriteLine("<ninetrophy></ninetrophy>");
		writer.WriteLine("</DQCareer>");
		writer.Close();
	}
	
	public static string addHorseTrophy(string TrophyType,string HorseName, string TimeStamp)
	{
		string profilepath = profileDirPath + string.Empty + dataPath+ ".xml";
		
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		if(File.Exists(profilepath))
		{
			int ctr = 0;
			xmlDocument.Load(profilepath);

			XmlNodeList nodes = xmlDocument.SelectNodes("/DQCareer/"+TrophyType);
			foreach (XmlNode node in nodes)
			{
				// The counter limits the new entry to the first matching element. If no element
				// matches, nothing is added, yet the file is still saved and "success" is
				// returned.
				if(ctr == 0)
				{
					XmlElement root = xmlDocument.DocumentElement;			
					XmlElement elmData = xmlDocument.CreateElement("data");
			
					elmData.SetAttribute("name",HorseName.ToString());
					elmData.InnerText = TimeStamp.ToString();					
					node.AppendChild(elmData);
					break;
				}
				ctr++;
			}
			xmlDocument.Save(profilepath);
			return "success";
		}
		else
		{
			return "error";
		}
	}
	
	public static Dictionary<string, string> getTrophyData(string TrophyType)
	{
		// A fresh dictionary is built on each call, and it stays empty when the file is missing.
		obj = new Dictionary<string, string>();
		
		string profilepath = profileDirPath + string.Empty + dataPath+ ".xml";
		
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		if(File.Exists(profilepath))
		{
			xmlDocument.Load(profilepath);
			
			XmlNodeList nodes = xmlDocument.SelectNodes("/DQCareer/"+TrophyType);
			foreach (XmlNode node in nodes)
			{
				// The counter restarts for each matching element, which gives keys 0_name, 0_time,
				// 1_name and so on. A second matching element would repeat those keys, and Add
				// throws on a duplicate key.
				int ctr = 0;
				foreach (XmlNode datanode in node)
				{
					// Every child must be an element with a name attribute; otherwise this lookup
					// returns null and the line throws.
					string h_name 	= datanode.Attributes["name"].Value;
					obj.Add(ctr+"_name", h_name.ToString());
					obj.Add(ctr+"_time", datanode.InnerText.ToString());
					ctr++;
				}				
			}
		}
		
		return obj;
	}
	
	public static int CountHorseTrophy(string horseName, string TrophyType)
	{
		string profilepath = profileDirPath + string.Empty + dataPath+ ".xml";
		int trophyCount = 0;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		if(File.Exists(profilepath))
		{
			xmlDocument.Load(profilepath);
			
			XmlNodeList nodes = xmlDocument.SelectNodes("/DQCareer/"+TrophyType);
			foreach (XmlNode node in nodes)
			{
				foreach (XmlNode datanode in node)
				{
					string h_name 	= datanode.Attributes["name"].Value;
					
					// The comparison is an exact, case-sensitive match on the stored name.
					if(h_name == horseName)
					{
						trophyCount++;
					}
				}				
			}
		}
		
		return trophyCount;
	}
	
	public static int CountAllTrophy(string TrophyType)
	{
		string profilepath = profileDirPath + string.Empty + dataPath+ ".xml";
		int trophyCount = 0;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		if(File.Exists(profilepath))
		{
			xmlDocument.Load(profilepath);
			
			XmlNodeList nodes = xmlDocument.SelectNodes("/DQCareer/"+TrophyType);
			foreach (XmlNode node in nodes)
			{
				// Counts every child of the trophy element, whatever horse it names.
				foreach (XmlNode datanode in node)
				{
					trophyCount++;
				}				
			}
		}
		
		return trophyCount;
	}
}
