/*
 * Holds the player's coins, gotcha count, level, scores, theme, two tutorial flags and a last
 * time, persisted as one XML file per isOnOff kind: 0 selects offline_filePath and any other value
 * selects filePath. The constructor sets the starting values first, so a missing file is created
 * holding them; it then switches to the caller's kind and loads that file over the fields.
 * saveGameInfo and loadGameInfo must agree on element order, because loading walks siblings by
 * position.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System;
using System.Globalization;

public class GameData
{
	public int myCoin;
	public int myGotcha;
	public int myLevel;
	public int myScore;
	public int myGameScore;
	public int myTheme;
	
	public bool isWelcome;
	public bool isHowto;
	
	public DateTime myLastTime;
	public int isOnOff;
	private string filePath = "/facebookGameData02.xml";
	private string offline_filePath = "/offlineGameData02.xml";

	
	/// <summary>
	/// myGameScore and myLastTime are not set here, so new files store 0 and DateTime's default
	/// value for them.
	/// </summary>
	public GameData (int ikind)
	{
		myCoin = 50;
		myGotcha = 5;
		myLevel = 1;
		myScore = 0;
		myTheme = 10;
		
		isWelcome = false;
		isHowto = false;
		
		// Each file is written with these defaults when it is missing.
		if(!File.Exists(Application.persistentDataPath + filePath))
		{
			File.Create(Application.persistentDataPath + filePath).Close();
			isOnOff = 1;
			saveGameInfo();
		}
		if(!File.Exists(Application.persistentDataPath + offline_filePath))
		{
			File.Create(Application.persistentDataPath + offline_filePath).Close();
			isOnOff = 0;
			saveGameInfo();
		} 

		isOnOff = ikind;
		loadGameInfo();
	}
	
	/// <summary>
	/// Returns the score needed to leave the current level: 100 per level below 6, then level * 80
	/// plus a band bonus that grows from 100 to 800, and level * 100 from level 100 up. For
	/// example, level 5 gives 500, level 6 gives 580, level 12 gives 1160, level 99 gives 8720 and
	/// level 100 gives 10000; level 0 or below falls into the first branch and gives 0 or less.
	/// </summary>
	public int levelUpScore()
	{
		int iscore = 200;
		if(myLevel < 6)	iscore = 100 * myLevel;
		else if(myLevel >= 6 && myLevel < 12)   iscore = myLevel * 80 + 100;
		else if(myLevel >= 12 && myLevel < 18)  iscore = myLevel * 80 + 200;
		else if(myLevel >= 18 && myLevel < 26)  iscore = myLevel * 80 + 300;
		else if(myLevel >= 26 && myLevel < 31)  iscore = myLevel * 80 + 400;
		else if(myLevel >= 31 && myLevel < 41)  iscore = myLevel * 80 + 500;
		else if(myLevel >= 41 && myLevel < 51)  iscore = myLevel * 80 + 550;
		else if(myLevel >= 51 && myLevel < 61)  iscore = myLevel * 80 + 600;
		else if(myLevel >= 61 && myLevel < 71)  iscore = myLevel * 80 + 650;
		else if(myLevel >= 71 && myLevel < 81)  iscore = myLevel * 80 + 700;
		else if(myLevel >= 81 && myLevel < 91)  iscore = myLevel * 80 + 750;
		else if(myLevel >= 91 && myLevel < 100) iscore = myLevel * 80 + 800;
		else									iscore = myLevel * 100;
		
		return iscore;
	}

	public void loadGameInfo()
	{
		XmlDocument XmlDoc = new XmlDocument();
		if(isOnOff == 0)
		{
			XmlDoc.Load(Application.persistentDataPath + offline_filePath);
		}
		else
		{
			XmlDoc.Load(Application.persistentDataPath + filePath);
		}
		
		// Skips the XML declaration to reach the gameDB root, then steps into its first child.
		XmlNode dataNode = XmlDoc.FirstChild;
	
		dataNode = dataNode.NextSibling;
		dataNode = dataNode.FirstChild;
		
		// Element names are not checked, and a file missing any element makes dataNode null
		// partway through, so the read throws.
		myCoin 		 	= XmlConvert.ToInt32(dataNode.InnerText);
		dataNode 		= dataNode.NextSibling;
		myGotcha 	 	= XmlConvert.ToInt32(dataNode.InnerText);
		dataNode 		= dataNode.NextSibling;
		myLevel 	 	= XmlConvert.ToInt32(dataNode.InnerText);
		dataNode 		= dataNode.NextSibling;
		myScore 	 	= XmlConvert.ToInt32(dataNode.InnerText);
		dataNode 		= dataNode.NextSibling;
		myGameScore  	= XmlConvert.ToInt32(dataNode.InnerText);
		dataNode 		= dataNode.NextSibling;
		myTheme  	 	= XmlConvert.ToInt32(dataNode.InnerText);
		dataNode 		= dataNode.NextSibling;
		// Flags are saved as 1 or 0, which XmlConvert.ToBoolean reads as true or false.
		isWelcome    	= XmlConvert.ToBoolean(dataNode.InnerText);
		dataNode 		= dataNode.NextSibling;
		isHowto      	= XmlConvert.ToBoolean(dataNode.InnerText);
		dataNode		= dataNode.NextSibling;
		// The time text is written and read with the invariant culture, whatever the device's.
		myLastTime		= Convert.ToDateTime(dataNode.InnerText, CultureInfo.InvariantCulture);
	}
	
	public void saveGameInfo ()
	{
		XmlTextWriter xw;
		if(isOnOff == 0)
		{
			xw = new XmlTextWriter(Application.persistentDataPath + offline_filePath, null);
		}
		else
		{
			xw = new XmlTextWriter(Application.persistentDataPath + filePath, null);
		}
		xw.Formatting = Formatting.Indented ;
		xw.WriteStartDocument();
		xw.WriteStartElement( "gameDB" );
		
		xw.WriteStartElement("myCoin");
		xw.WriteString( myCoin.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("mygotcha");
		xw.WriteString( myGotcha.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("myLevel");
		xw.WriteString( myLevel.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("myScore");
		xw.WriteString( myScore.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("myGameScore");
		xw.WriteString( myGameScore.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("myTheme");
		xw.WriteString( myTheme.ToString());
		xw.WriteEndElement( );
		xw.WriteStartElement("isWelcome");
		xw.WriteString( isWelcome ? "1" : "0");
		xw.WriteEndElement( );
		xw.WriteStartElement("isHowto");
		xw.WriteString( isHowto ? "1" : "0");
		xw.WriteEndElement( );
		xw.WriteStartElement("myLastTime");
		xw.WriteString( myLastTime.ToString(CultureInfo.InvariantCulture));
		xw.WriteEndElement( );
		
		xw.WriteEndElement( );
		xw.WriteEndDocument();
		xw.Close();
	}
}
