using UnityEngine;
using System;
using System.Xml.Serialization;

/// <summary>
/// Unity and XmlSerializer save these public fields by name, so renaming one drops previously saved
/// values.
/// </summary>
[Serializable]
public class Stable
{
	public string 			stableName;	  						// Name of the stable
	public string			xmlStr;		  						// The filename (but not its extension) of the stable configuration .xml
	public string 			spriteName;   						// The filename of the stable's sprite
	public string			description;  							// Description of the stable
	public int				price;									// Price of the stable
	public bool				selected;								// Is this the stable we've chosen?
	public bool				bought;									// Has this stable been purchased?
}
