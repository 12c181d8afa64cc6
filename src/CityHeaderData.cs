/*
 * Fills a city header from an XML subtree holding a node element and its tag children. The node's
 * id and selected tag values go into fields, and every tag's key and value also goes into the tags
 * dictionary. The reader is read to its end.
 */
using UnityEngine;
using System;
using Assets.Scripts.General;
using System.Xml;
using System.Text;

public class CityHeaderData
{
	public string Country;
	public int population;
	public string id;
	public string region;
	public string name;
	public string is_in;
	internal int roadLevel;
	internal int cityLevel;
	public string message;
	public string country;
	public NiceDictionary<string, string> tags = new NiceDictionary<string, string>();
	
	internal void parseFromSubtree( XmlReader inner )
	{		
		while( inner.Read() )
		{
			if( inner.Name == string.Empty )
				continue;
			
			if( inner.Name == "node" && inner.NodeType == XmlNodeType.Element )
			{
				id = inner.GetAttribute("id");
			}
			if( inner.Name == "tag" )
			{
				var attr = inner.GetAttribute("k");
				if( attr == "country" )
				{
					country = inner.GetAttribute("v");
				}
				else if( attr == "population" )
				{
					try
					{
						// Only digits are kept, so "12,345" becomes 12345. A value with no digits,
						// or too many, throws inside the try and leaves population unchanged.
						StringBuilder digits = new StringBuilder();
						foreach(var c in inner.GetAttribute("v").ToCharArray()) 
						{
							if ( char.IsDigit(c) )
								digits.Append(c);
						}
						population = Convert.ToInt32(digits.ToString());
					}
					catch(Exception) { }
				}
				else if( attr == "region" )
				{
					region = inner.GetAttribute("v");
				}
				else if( attr == "is_in" )
				{
					is_in = inner.GetAttribute("v");
				}
				// Runs for every tag, including the four handled above.
				tags.Add(inner.GetAttribute("k"), inner.GetAttribute("v"));
			}
		}
	}
}
