/*
 * Keeps account and settings data (ids, nickname, email, kind, token, sound and reward flags, and
 * three times) in a single XML file, with no online/offline split. The constructor writes defaults
 * only when the file is missing, then always loads, so the fields end up holding what the file
 * contains. loadInfo reads the 13 elements by position, so their order must match saveInfo.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System;
using System.Globalization;

public class SignOnData
{
	
	public string mb_uid;
	public string mb_nick;
	public string mb_email;
	public int mb_kind;
	public string facebooktoken;
	public string twitterid;
	public bool isfirst;
	public bool ismusic;
	public bool issound;
	public bool isreward;
	public DateTime myLastTime;
	public DateTime FacebookTime;
	public DateTime twitterTime; 

	private string filePath = "/SignOnData02.xml";
	
	public SignOnData ()
	{
		// The three times are not set here, so a new file stores DateTime's default value for
		// them.
		if(!File.Exists(Application.persistentDataPath + filePath))
		{
			mb_uid 			= string.Empty;
			mb_nick			= string.Empty;
			mb_email		= string.Empty;
			mb_kind			= 0;
			facebooktoken 	= string.Empty;
			twitterid    	= string.Empty;
			isfirst			= true;
			ismusic			= true;
			issound			= true;
			isreward		= false;
			
			File.Create(Application.persistentDataPath + filePath).Close();
			// The empty file from File.Create is overwritten here with the defaults before
			// loadInfo reads it.
			saveInfo();
		}

		loadInfo();
	}
	
	public void loadInfo()
	{
		XmlDocument XmlDoc = new XmlDocument();
		
		XmlDoc.Load(Application.persistentDataPath + filePath);
		
		XmlNode dataNode = XmlDoc.FirstChild;
	
		// Skips the XML declaration to reach the gameDB root, then steps to mb_uid, its first
		// child.
		dataNode = dataNode.NextSibling;
		dataNode = dataNode.FirstChild;
		
		mb_uid		  = dataNode.InnerText;
		dataNode 	  = dataNode.NextSibling;
		mb_nick		  = dataNode.InnerText;
		dataNode 	  = dataNode.NextSibling;
		mb_email	  = dataNode.InnerText;
		dataNode 	  = dataNode.NextSibling;
		// mb_kind must be an integer string; anything else makes XmlConvert.ToInt32 throw and the
		// load stops.
		mb_kind 	  = XmlConvert.ToInt32(dataNode.InnerText);
		dataNode 	  = dataNode.NextSibling;
		facebooktoken = dataNode.InnerText;
		dataNode 	  = dataNode.NextSibling;
		twitterid     = dataNode.InnerText;
		dataNode	  = dataNode.NextSibling;
		isfirst		  = XmlConvert.ToBoolean(dataNode.InnerText);
		dataNode 	  = dataNode.NextSibling;
		ismusic       = XmlConvert.ToBoolean(dataNode.InnerText);
		dataNode 	  = dataNode.NextSibling;
		issound       = XmlConvert.ToBoolean(dataNode.InnerText);
		dataNode	  = dataNode.NextSibling;
		// Dates round-trip through ToString and Convert.ToDateTime with the invariant culture.
		myLastTime	  = Convert.ToDateTime(dataNode.InnerText, CultureInfo.InvariantCulture);
		dataNode	  = dataNode.NextSibling;
		FacebookTime  = Convert.ToDateTime(dataNode.InnerText, CultureInfo.InvariantCulture);
		dataNode	  = dataNode.NextSibling;
		twitterTime   = Convert.ToDateTime(dataNode.InnerText, CultureInfo.InvariantCulture);
		dataNode	  = dataNode.NextSibling;
		// isreward is read last, after the three times, matching its place at the end of saveInfo.
		isreward      = XmlConvert.ToBoolean(dataNode.InnerText);
	}
	
	public void saveInfo ()
	{
		// Every save stamps the current local time, so myLastTime on disk is the time of the
		// latest save rather than a value set by callers.
		myLastTime = System.DateTime.Now;
		
		XmlTextWriter xw = new XmlTextWriter(Application.persistentDataPath + filePath, null);
		xw.Formatting = Formatting.Indented ;
		xw.WriteStartDocument();
		xw.WriteStartElement( "gameDB" );
		
		xw.WriteStartElement("mb_uid");
		xw.WriteString( mb_uid.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("mb_nick");
		xw.WriteString( mb_nick.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("mb_email");
		xw.WriteString( mb_email.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("mb_kind");
		xw.WriteString( mb_kind.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("facebooktoken");
		xw.WriteString( facebooktoken.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("twitterid");
		xw.WriteString( twitterid.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("isfirst");
		// Flags go to disk as 1 or 0, which XmlConvert.ToBoolean in loadInfo reads back.
		xw.WriteString( isfirst ? "1" : "0");
		xw.WriteEndElement( );
		xw.WriteStartElement("ismusic");
		xw.WriteString( ismusic ? "1" : "0");
		xw.WriteEndElement( );
		xw.WriteStartElement("issound");
		xw.WriteString( issound ? "1" : "0");
		xw.WriteEndElement( );
		xw.WriteStartElement("myLastTime");
		xw.WriteString( myLastTime.ToString(CultureInfo.InvariantCulture));
		xw.WriteEndElement( );
		xw.WriteStartElement("FacebookTime");
		xw.WriteString( FacebookTime.ToString(CultureInfo.InvariantCulture));
		xw.WriteEndElement( );
		xw.WriteStartElement("twitterTime");
		xw.WriteString( twitterTime.ToString(CultureInfo.InvariantCulture));
		xw.WriteEndElement( );
		xw.WriteStartElement("isreward");
		xw.WriteString( isreward ? "1" : "0");
		xw.WriteEndElement( );
		
		xw.WriteEndElement( );
		xw.WriteEndDocument();
		xw.Close();
	}
}
