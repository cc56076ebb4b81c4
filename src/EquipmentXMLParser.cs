/*
 * Loads the seven equipment shop XML resources into one dictionary per category, each mapping an
 * item id to its HorseStats, so equipped items can be looked up by id. The constructor parses
 * every file at once. Each <items> element gives one entry: its id child is the key and its
 * dash-separated itemStats child gives the stats.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class EquipmentXMLParser
{
	// ID, Stats
	public Dictionary<string, HorseStats> itemsHorseShoeStats;
	public Dictionary<string, HorseStats> itemsSaddleStats;
	public Dictionary<string, HorseStats> itemsReinsStats;
	public Dictionary<string, HorseStats> itemsSpecialStats;
	public Dictionary<string, HorseStats> itemsWhipStats;
	public Dictionary<string, HorseStats> itemsHelmetStats;
	public Dictionary<string, HorseStats> itemsBootsStats;
	
	/// <summary>
	/// Resource paths for Resources.Load, given without a file extension.
	/// </summary>
	string horseShoeXMLPath = "_Data/ShopHorseshoeData";
	string saddleXMLPath = "_Data/ShopSaddleData";
	string reinsXMLPath = "_Data/ShopReinData";
	string whipXMLPath = "_Data/ShopWhipData";
	string helmetXMLPath = "_Data/ShopHelmetData";
	string bootsXMLPath = "_Data/ShopBootsData";
	string specialXMLPath = "_Data/ShopMiscData";

	public EquipmentXMLParser()
	{
		ParseXML();
	}

	void ParseXML()
	{
		itemsHorseShoeStats = GetEquipmentData(horseShoeXMLPath);
		itemsSaddleStats = GetEquipmentData(saddleXMLPath);
		itemsReinsStats = GetEquipmentData(reinsXMLPath);
		itemsSpecialStats = GetEquipmentData(specialXMLPath);
		itemsWhipStats = GetEquipmentData(whipXMLPath);
		itemsHelmetStats = GetEquipmentData(helmetXMLPath);
		itemsBootsStats = GetEquipmentData(bootsXMLPath);
	}
	
	Dictionary<string, HorseStats> GetEquipmentData(string xmlPath)
	{
		Dictionary<string, HorseStats> newDict = new Dictionary<string, HorseStats>();
		TextAsset tAsset = Resources.Load(xmlPath) as TextAsset;
		XmlDocument doc = new XmlDocument();
		// With no resolver, the document never fetches external DTDs or entities while loading.
		doc.XmlResolver = null;
		doc.LoadXml(tAsset.text);
		
		XmlNodeList nodeList = doc.GetElementsByTagName("items");
		
		foreach (XmlNode node in nodeList)
		{
			XmlNodeList children = node.ChildNodes;
			
			string str = string.Empty;
			string strID = string.Empty;
			HorseStats hStat = new HorseStats();
			
			foreach (XmlNode fieldsElement in children)
			{
				if(fieldsElement.Name == "id")
				{
					strID = fieldsElement.InnerText;
				}
				
				if(fieldsElement.Name == "itemStats")
				{
					str = fieldsElement.InnerText;
					// Six values in a fixed order: burst, closer, competitor, endurance, leader,
					// starter. For example, 1-0-2-0-0-3 gives burst 1, competitor 2 and starter 3.
					// A value with fewer than six parts throws.
					string[] strSplit = str.Split('-');

					hStat = new HorseStats();
					hStat.burstStr = strSplit[0];
					hStat.closerStr = strSplit[1];
					hStat.competitorStr = strSplit[2];
					hStat.enduranceStr = strSplit[3];
					hStat.leaderStr = strSplit[4];
					hStat.starterStr = strSplit[5];
					
					// Parse from strings
					hStat.ParseFromStringProperties();
				}				
			}

			// Add throws on a repeated id within one file. An item without itemStats stores a
			// fresh default HorseStats.
			newDict.Add(strID, hStat);
		}
		
		return newDict;
	}
}
