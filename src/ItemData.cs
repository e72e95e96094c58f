/*
 * Stores counts for 36 collection items and seven groups of coin counters, in one XML file per
 * isOnOff kind: 0 selects offline_filePath and any other value selects filePath. The constructor
 * writes any missing file with all-zero values, then adopts the caller's kind and loads. The file
 * is a flat list under one root: 36 items elements followed by each coin group in declaration
 * order. loadItemInfo reads this list purely by position, so both methods must keep the same
 * groups in the same order.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class ItemData
{
	
	public int isOnOff;
	private string filePath = "/facebookItemData01.xml";
	private string offline_filePath = "/offlineItemData01.xml";
	
	public int[,] arr_myCollectionItemCount = new int[7,6];

	/// <summary>
	/// Each array's Length sets how many elements save writes and load reads for its group.
	/// Together the seven groups add 24 elements after the 36 items, 60 in all.
	/// </summary>
	public int[] arr_mySilverCoinCount = new int[2];
	public int[] arr_myBigSilverCoinCount = new int[2];
	public int[] arr_myBigGoldCoinCount = new int[2];
	public int[] arr_myExpCoinCount = new int[3];
	public int[] arr_myGotchaCoinCount = new int[3];
	public int[] arr_myCanimalsCoinCount = new int[2];
	public int[] arr_myItemCoinCount = new int[10];
	
	public ItemData (int ikind)
	{
		if(!File.Exists(Application.persistentDataPath + filePath))
		{
			File.Create(Application.persistentDataPath + filePath).Close();
			isOnOff = 1;
			saveItemInfo();
		}
		if(!File.Exists(Application.persistentDataPath + offline_filePath))
		{
			File.Create(Application.persistentDataPath + offline_filePath).Close();
			isOnOff = 0;
			saveItemInfo();
		} 

		isOnOff = ikind;
		loadItemInfo();
	}
	
	public void loadItemInfo()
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
		
		XmlNode dataNode = XmlDoc.FirstChild;
	
		dataNode = dataNode.NextSibling;
		
		for (int i = 0; i < 6; i++) 
		{
			for (int j = 0; j < 6; j++) 
			{
				// The first step enters the root; every later value, including each coin below, is
				// the next sibling of the one before.
				if(i == 0 && j == 0) dataNode = dataNode.FirstChild;
				else dataNode = dataNode.NextSibling;
				
				arr_myCollectionItemCount[i, j] = XmlConvert.ToInt32(dataNode.InnerText);
			}
		}
		
		// Reading continues from the last items element. A file written with smaller arrays runs
		// out of siblings, so dataNode becomes null and the read throws.
		for (int i = 0; i < arr_mySilverCoinCount.Length; i++) 
		{
			dataNode 				= dataNode.NextSibling;
			arr_mySilverCoinCount[i] = XmlConvert.ToInt32(dataNode.InnerText);
		}
		
		for (int i = 0; i < arr_myBigSilverCoinCount.Length; i++) 
		{
			dataNode 				= dataNode.NextSibling;
			arr_myBigSilverCoinCount[i] = XmlConvert.ToInt32(dataNode.InnerText);
		}
		
		for (int i = 0; i < arr_myBigGoldCoinCount.Length; i++) 
		{
			dataNode 				= dataNode.NextSibling;
			arr_myBigGoldCoinCount[i] = XmlConvert.ToInt32(dataNode.InnerText);
		}
		
		for (int i = 0; i < arr_myExpCoinCount.Length; i++) 
		{
			dataNode	 		= dataNode.NextSibling;
			arr_myExpCoinCount[i] 	= XmlConvert.ToInt32(dataNode.InnerText);
		}
		
		for (int i = 0; i < arr_myGotchaCoinCount.Length; i++) 
		{
			dataNode	 		= dataNode.NextSibling;
			arr_myGotchaCoinCount[i]= XmlConvert.ToInt32(dataNode.InnerText);
		}
		
		for (int i = 0; i < arr_myCanimalsCoinCount.Length; i++) 
		{
			dataNode 	      	 = dataNode.NextSibling;
			arr_myCanimalsCoinCount[i] = XmlConvert.ToInt32(dataNode.InnerText);
		}
		
		for (int i = 0; i < arr_myItemCoinCount.Length; i++) 
		{
			dataNode 	      	 = dataNode.NextSibling;
			arr_myItemCoinCount[i] = XmlConvert.ToInt32(dataNode.InnerText);
		}
	}
	
	public void saveItemInfo ()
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
		// The root name matches the one CollectionData writes, but this file also carries the coin
		// groups after the items.
		xw.WriteStartElement( "CollectionGet" );

		for (int i = 0; i < 6; i++) 
		{
			for (int j = 0; j < 6; j++) 
			{
				// Names run from items1 to items36 row by row, so i = 2, j = 0 gives items13.
				xw.WriteStartElement("items" + (j + 1 + i *6 ));
				xw.WriteString( arr_myCollectionItemCount[i,j].ToString());
				xw.WriteEndElement( );
			}
		}
		
		for (int i = 0; i < arr_mySilverCoinCount.Length; i++) 
		{
			// Group names are numbered from 1, so arr_mySilverCoinCount[1] is written as Silver2.
			xw.WriteStartElement("Silver" + (i + 1));
			xw.WriteString( arr_mySilverCoinCount[i].ToString());
			xw.WriteEndElement( );
		}
		
		for (int i = 0; i < arr_myBigSilverCoinCount.Length; i++) 
		{
			xw.WriteStartElement("BigSilver" + (i + 1));
			xw.WriteString( arr_myBigSilverCoinCount[i].ToString());
			xw.WriteEndElement( );
		}
		for (int i = 0; i < arr_myBigGoldCoinCount.Length; i++) 
		{
			xw.WriteStartElement("BigGold" + (i + 1));
			xw.WriteString( arr_myBigGoldCoinCount[i].ToString());
			xw.WriteEndElement( );
		}
		for (int i = 0; i < arr_myExpCoinCount.Length; i++) 
		{
			xw.WriteStartElement("ExpCoin" + (i + 1));
			xw.WriteString( arr_myExpCoinCount[i].ToString());
			xw.WriteEndElement( );
		}
		for (int i = 0; i < arr_myGotchaCoinCount.Length; i++) 
		{
			xw.WriteStartElement("GotchaCoin" + (i + 1));
			xw.WriteString( arr_myGotchaCoinCount[i].ToString());
			xw.WriteEndElement( );
		}
		for (int i = 0; i < arr_myCanimalsCoinCount.Length; i++) 
		{
			xw.WriteStartElement("CanimalsCoin" + (i + 1));
			xw.WriteString( arr_myCanimalsCoinCount[i].ToString());
			xw.WriteEndElement( );
		}
		for (int i = 0; i < arr_myItemCoinCount.Length; i++) 
		{
			xw.WriteStartElement("ItemCoin" + (i + 1));
			xw.WriteString( arr_myItemCoinCount[i].ToString());
			xw.WriteEndElement( );
		}

		xw.WriteEndElement( );
		xw.WriteEndDocument();
		xw.Close();
	}
}
