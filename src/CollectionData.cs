/*
 * Keeps a player's per-item counts for six collections of six items each. The counts are stored in
 * one of two XML files under Application.persistentDataPath, chosen by isOnOff: 0 selects
 * offline_filePath and any other value selects filePath. The constructor first writes any missing
 * file with all-zero counts, then switches isOnOff to the caller's kind and loads from that file.
 * loadCollectionInfo reads the 36 values back by position, in the same row-major order that
 * saveCollectionInfo writes them, and recounts how many items of each collection are owned. The
 * fixed tables hold names, codes, tips and prices, all indexed by the same [collection, item]
 * pair.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class CollectionData
{

	public int isOnOff;
	private string filePath = "/facebookCollectionData02.xml";
	private string offline_filePath = "/offlineCollectionData02.xml";
	
	/// <summary>
	/// Collection i has code 1001 + 100 * i, so index 2 gives 1201; it lines up with row i of the
	/// item tables below.
	/// </summary>
	public int[] arr_collectionCode = new int[]{1001, 1101, 1201, 1301, 1401, 1501};
	
	public string[] arr_collectionName = new string[]{
		"ATO’s Sports Collection", "MIMI’s Princess Collection", "ULY’s Food Collection", "FIZZY’s Jewel Collection", "NIA’s Natural Collection", "OZ’s Travel Collection"
	};
	
	/// <summary>
	/// Row i, column j holds 100100 + 10000 * i + (j + 1), so row 3, column 4 gives 130105.
	/// </summary>
	public int[,] arr_ItemCode = new int[,]{
		{100101,100102,100103,100104,100105,100106},
		{110101,110102,110103,110104,110105,110106},
		{120101,120102,120103,120104,120105,120106},
		{130101,130102,130103,130104,130105,130106},
		{140101,140102,140103,140104,140105,140106},
		{150101,150102,150103,150104,150105,150106}
	};
	
	public string[,] arr_ItemName = new string[,]{
		{"Soccer Ball", "Baseball Bat", "Golf Club", "Basket Ball", "Rugby Ball", "TableTennis Racket"},
		{"Ribbon", "Crown", "Lipstick", "Mirror", "Dress", "Shoes"},
		{"Cookie", "Bread", "Juice", "Donuts", "Icecream", "Fried Chicken"},
		{"Pearl Necklace", "Emerald", "Diamond Ring", "Key", "Diamon", "Gold"},
		{"Flower", "LadyBug", "Dragonfly", "Duck", "Butterfly", "Bee"},
		{"Sunglasses", "Hat", "Telescope", "Camera", "Compass", "Luggage"}
	};
	
	public string[,] arr_ItemTip = new string[,]{
		{"Canimals dozer ▶ ATO theme", "Canimals dozer ▶ ATO theme", "Canimals dozer ▶ ATO theme", "Canimals dozer ▶ ATO theme", "Canimals dozer ▶ ATO theme", "Canimals dozer ▶ ATO theme"},
		{"Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme"},
		{"Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme"},
		{"Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme"},
		{"Canimals dozer ▶ NIA theme", "Canimals dozer ▶ NIA theme", "Canimals dozer ▶ NIA theme", "Canimals dozer ▶ NIA theme", "Canimals dozer ▶ NIA theme", "Canimals dozer ▶ NIA theme"},
		{"Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme", "Canimals dozer ▶ ATO theme & Canimals dozer ▶ NIA theme"},
	};
	
	public int[,] arr_itemPrice = new int[,]{
		{10,15,100,50,60,10},
		{10,15,10,60,50,100},
		{10,15,10,50,60,100},
		{10,15,10,50,60,100},
		{10,15,10,50,60,100},
		{10,15,10,50,60,100}
	};
	
	/// <summary>
	/// Filled by loadCollectionInfo: entry i counts the items in row i whose count is above zero.
	/// </summary>
	public int[] arr_collectionItemCount = new int[6];
	public int[,] arr_myItemCount = new int[7,6];

	public CollectionData (int ikind)
	{
		if(!File.Exists(Application.persistentDataPath + filePath))
		{	
			// Close releases the handle so that the writer in saveCollectionInfo can open and
			// overwrite the empty file.
			File.Create(Application.persistentDataPath + filePath).Close();
			isOnOff = 1;
			saveCollectionInfo();
		}
		if(!File.Exists(Application.persistentDataPath + offline_filePath))
		{
			File.Create(Application.persistentDataPath + offline_filePath).Close();
			isOnOff = 0;
			saveCollectionInfo();
		}
		
		// isOnOff has to be set again after the setup writes, which changed it.
		isOnOff = ikind;
		loadCollectionInfo();
	}
	
	public void loadCollectionInfo()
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
		
		// FirstChild is the XML declaration written by WriteStartDocument, so its next sibling is
		// the CollectionGet root.
		XmlNode dataNode = XmlDoc.FirstChild;
	
		dataNode = dataNode.NextSibling;

		int count = 0;
		for (int i = 0; i < 6; i++) 
		{
			for (int j = 0; j < 6; j++) 
			{
				// Values are taken by position, not by element name. The first step enters the
				// root and each later step moves to the next sibling, so the file must list its 36
				// elements in save order.
				if(i == 0 && j == 0) dataNode = dataNode.FirstChild;
				else dataNode = dataNode.NextSibling;
				
				arr_myItemCount[i, j] = XmlConvert.ToInt32(dataNode.InnerText);

				if(arr_myItemCount[i,j] > 0) count++;
			}
			// For example, a row read as 0, 2, 1, 0, 0, 3 stores 3; the counter then resets for
			// the next row.
			arr_collectionItemCount[i] = count;
			count = 0;
		}
	}
	
	public void saveCollectionInfo ()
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
		xw.WriteStartElement( "CollectionGet" );

		for (int i = 0; i < 6; i++) 
		{
			for (int j = 0; j < 6; j++) 
			{
				// Elements are numbered 1 to 36 row by row, so i = 1, j = 2 gives items9.
				xw.WriteStartElement("items" + (j + 1 + i *6 ));
				xw.WriteString( arr_myItemCount[i,j].ToString());
				xw.WriteEndElement( );
			}
		}

		xw.WriteEndElement( );
		xw.WriteEndDocument();
		xw.Close();
	}
}
