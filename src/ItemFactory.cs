/*
 * Spawns collectible item prefabs into the pusher scene and keeps the player's collection counts
 * in step, both locally and with the server. Awake loads a 6 by 6 table of prefabs. regenItem or
 * createItem instantiates one above the board and tags it through CollectionItem.initItem;
 * createItem also records ownership and starts the firework coroutine. getServerCollectionData
 * fills the GameManager's collection tables from the worldSSO reply. itemSell and itemGet each
 * change one count, recompute per-row totals, save locally and then report to the server.
 * createItem and the three sync methods need the GameManager found in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemFactory : MonoBehaviour
{
    //Game Manager
    GameManager gameManager;
    
    //возможные предметы
    GameObject[,] items;
    
    //보유한 아이템 GameObject 저장용 List
    List<GameObject> collectionItemList = new List<GameObject>();

    //보유정보 - 가차 결과
    //1:일반  2:희귀  3:유니크
    public int[,] arr_itemKind = new int[,] 
                                { 
                                { 1, 1, 3, 2, 2, 1 } , 
                                { 1, 1, 1, 2, 2, 3 } , 
                                { 1, 1, 1, 2, 2, 3 } , 
                                { 1, 1, 1, 2, 2, 3 } , 
                                { 1, 1, 1, 2, 2, 3 } , 
                                { 1, 1, 1, 2, 2, 3 } , 
                                };

    public enum THEME {ato, nia, fizzy, uly, oz, mimi};
	public enum TYPE {normal, rare, unique};
    
    void Awake()
	{       
        // Rows follow the loading order below: 0 ATO, 1 MIMI, 2 ULY, 3 FIZZY, 4 NIA, 5 OZ, and
        // columns follow each prefab's numeric prefix. Indexes passed to regenItem and createItem
        // must be 0 to 5 on both axes.
        items = new GameObject[6,6];
        
        items[0,0] = Resources.Load("_Prefabs/ITEMS/10ATO/1soccerball", typeof(GameObject)) as GameObject;
        items[0,1] = Resources.Load("_Prefabs/ITEMS/10ATO/2baseballbat", typeof(GameObject)) as GameObject;
        items[0,2] = Resources.Load("_Prefabs/ITEMS/10ATO/3golfclub", typeof(GameObject)) as GameObject;
        items[0,3] = Resources.Load("_Prefabs/ITEMS/10ATO/4basketball", typeof(GameObject)) as GameObject;
        items[0,4] = Resources.Load("_Prefabs/ITEMS/10ATO/5rugbyball", typeof(GameObject)) as GameObject;
        items[0,5] = Resources.Load("_Prefabs/ITEMS/10ATO/6tabletennisracket", typeof(GameObject)) as GameObject;

        items[1,0] = Resources.Load("_Prefabs/ITEMS/11MIMI/1ribbon", typeof(GameObject)) as GameObject;
        items[1,1] = Resources.Load("_Prefabs/ITEMS/11MIMI/2crown", typeof(GameObject)) as GameObject;
        items[1,2] = Resources.Load("_Prefabs/ITEMS/11MIMI/3lipstick", typeof(GameObject)) as GameObject;
        items[1,3] = Resources.Load("_Prefabs/ITEMS/11MIMI/4mirror", typeof(GameObject)) as GameObject;
        items[1,4] = Resources.Load("_Prefabs/ITEMS/11MIMI/5dress", typeof(GameObject)) as GameObject;
        items[1,5] = Resources.Load("_Prefabs/ITEMS/11MIMI/6shoes", typeof(GameObject)) as GameObject;

        items[2,0] = Resources.Load("_Prefabs/ITEMS/12ULY/1cookie", typeof(GameObject)) as GameObject;
        items[2,1] = Resources.Load("_Prefabs/ITEMS/12ULY/2bread", typeof(GameObject)) as GameObject;
        items[2,2] = Resources.Load("_Prefabs/ITEMS/12ULY/3juice", typeof(GameObject)) as GameObject;
        items[2,3] = Resources.Load("_Prefabs/ITEMS/12ULY/4donuts", typeof(GameObject)) as GameObject;
        items[2,4] = Resources.Load("_Prefabs/ITEMS/12ULY/5icecream", typeof(GameObject)) as GameObject;
        items[2,5] = Resources.Load("_Prefabs/ITEMS/12ULY/6friedchicken", typeof(GameObject)) as GameObject;
        
        items[3,0] = Resources.Load("_Prefabs/ITEMS/13FIZZY/1pearlnecklace", typeof(GameObject)) as GameObject;
        items[3,1] = Resources.Load("_Prefabs/ITEMS/13FIZZY/2emerald", typeof(GameObject)) as GameObject;
        items[3,2] = Resources.Load("_Prefabs/ITEMS/13FIZZY/3diamondring", typeof(GameObject)) as GameObject;
        items[3,3] = Resources.Load("_Prefabs/ITEMS/13FIZZY/4key", typeof(GameObject)) as GameObject;
        items[3,4] = Resources.Load("_Prefabs/ITEMS/13FIZZY/5diamon", typeof(GameObject)) as GameObject;
        items[3,5] = Resources.Load("_Prefabs/ITEMS/13FIZZY/6gold", typeof(GameObject)) as GameObject;
        
        items[4,0] = Resources.Load("_Prefabs/ITEMS/14NIA/1flower", typeof(GameObject)) as GameObject;
        items[4,1] = Resources.Load("_Prefabs/ITEMS/14NIA/2ladybug", typeof(GameObject)) as GameObject;
        items[4,2] = Resources.Load("_Prefabs/ITEMS/14NIA/3dragonfly", typeof(GameObject)) as GameObject;
        items[4,3] = Resources.Load("_Prefabs/ITEMS/14NIA/4duck", typeof(GameObject)) as GameObject;
        items[4,4] = Resources.Load("_Prefabs/ITEMS/14NIA/5butterfly", typeof(GameObject)) as GameObject;
        items[4,5] = Resources.Load("_Prefabs/ITEMS/14NIA/6bee", typeof(GameObject)) as GameObject;
        
        items[5,0] = Resources.Load("_Prefabs/ITEMS/15OZ/1sunglasses", typeof(GameObject)) as GameObject;
        items[5,1] = Resources.Load("_Prefabs/ITEMS/15OZ/2hat", typeof(GameObject)) as GameObject;
        items[5,2] = Resources.Load("_Prefabs/ITEMS/15OZ/3telescope", typeof(GameObject)) as GameObject;
        items[5,3] = Resources.Load("_Prefabs/ITEMS/15OZ/4camera", typeof(GameObject)) as GameObject;
        items[5,4] = Resources.Load("_Prefabs/ITEMS/15OZ/5compass", typeof(GameObject)) as GameObject;
        items[5,5] = Resources.Load("_Prefabs/ITEMS/15OZ/6luggage", typeof(GameObject)) as GameObject;
                    
        // The prefabs stay loaded because items still references them; only unreferenced assets
        // are released.
        Resources.UnloadUnusedAssets();
	}
	
	void Start () {
        // createItem, getServerCollectionData, itemSell and itemGet all dereference gameManager,
        // so they need Start to have run.
        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}
    
    /// <summary>
    /// Drops the prefab table and the spawned-item list, leaving the spawned items themselves in
    /// the scene, then releases unreferenced assets.
    /// </summary>
    void OnDestroy()
    {
        if(items != null)
        {
            items = null;
        }
        
        if (collectionItemList != null)
        {
            collectionItemList = null;
        }
        
        Resources.UnloadUnusedAssets();
    }
    
    //아이템 재생성용
    public void regenItem(int canimalsIDX, int itemIDX)
    {
        // Spawns at a random spot with x in [-1, 1], height 1.8 and z in [-1.1, -0.6], keeping the
        // prefab's own rotation. Unlike createItem, it touches no saved data and shows no
        // fireworks.
        collectionItemList.Add((GameObject)Instantiate
                                    (items[canimalsIDX,itemIDX], 
                                     new Vector3(Random.Range(-1.0f, 1.0f), 1.8f, Random.Range(-1.1f, -0.6f)), 
                                     items[canimalsIDX,itemIDX].gameObject.transform.rotation));
                                     
        // The new object is always the last list entry. Its prefab must carry a CollectionItem
        // component, since GetComponent would otherwise return null and this call would throw.
        collectionItemList[collectionItemList.Count-1].GetComponent<CollectionItem>().initItem(canimalsIDX, itemIDX);
                                                 
    }
    
    public void createItem(int canimalsIDX, int itemIDX)
    {
        // Here x runs from -1 to 1, as in regenItem.
        collectionItemList.Add((GameObject)Instantiate
                                    (items[canimalsIDX,itemIDX], 
                                     new Vector3(Random.Range(-1.0f, 1.0f), 1.8f, Random.Range(-1.1f, -0.6f)), 
                                     items[canimalsIDX,itemIDX].gameObject.transform.rotation));
                                     
        collectionItemList[collectionItemList.Count-1].GetComponent<CollectionItem>().initItem(canimalsIDX, itemIDX);
        
        //아이템 로컬 저장
        gameManager.itemDB.arr_myCollectionItemCount[canimalsIDX, itemIDX] = 1;
        // Writes 1, not an increment, into itemDB's owned flag for this slot before saving it.
        gameManager.itemDB.saveItemInfo();
        
        StartCoroutine(gochaLight());
    }
    
    IEnumerator gochaLight()
    {
        // Fireworks start 0.8 s after spawning and emit for 2.5 s, ending 3.3 s after the call.
        // The emitter is looked up by path each time.
        yield return new WaitForSeconds(0.8f);
        GameObject.Find ("Coins/Fireworks").GetComponent<ParticleEmitter>().emit = true;
        yield return new WaitForSeconds(2.5f);
        GameObject.Find ("Coins/Fireworks").GetComponent<ParticleEmitter>().emit = false;
    }
    
    //로그인시 콜렉션 데이터 받아오기
    public void getServerCollectionData()
    {
        // mb_kind 1 is the only state that syncs here; any other value returns with the local
        // tables untouched.
        if(gameManager.signOnDB.mb_kind == 1) //로그인 됐을때만 실행
		{
    		try
    		{
    	    	gameManager.worldSSO.UI(6
                    , gameManager.signOnDB.mb_uid
                    , "", "", "", "", "", "", "", "", "", "", "", "", "", "", "1", "", "", "", "", "", "", "");   
                    
                // Result code "0" is the only reply treated as success. Any other code is logged
                // with its value and triggers goDisconnection.
                if (gameManager.worldSSO.ViewXml("result_code") == "0")
                {
                    //콜렉션 먼저 받아오고
                    for (int i=0 ; i < 6 ; i++ )
                    {
                        // Fields collection1 to collection6 are comma lists of code, name and item
                        // count. A field with fewer than three parts throws and lands in the catch
                        // below.
                        string[] collectionArr = gameManager.worldSSO.ViewXml("collection"+(i+1)).Split(',');
                        
                        gameManager.collectionDB.arr_collectionCode[i]      = gameManager.worldSSO.tryToParse(collectionArr[0]);
                        gameManager.collectionDB.arr_collectionName[i]      = collectionArr[1];
                        gameManager.collectionDB.arr_collectionItemCount[i] = gameManager.worldSSO.tryToParse(collectionArr[2]);
                    }
                    
                    //아이템 받아오기
                    for (int i=0 ; i < 6 ; i++ )
                    {
                        for (int j=0 ; j < 6 ; j++ )
                        {
                            // Item fields are numbered row by row from 1 as item_list(j+1+i*6), so
                            // row 2, column 3 reads item_list16. Each holds six comma parts: code,
                            // name, kind, price, owned count and tip.
                            string[] itemList   = gameManager.worldSSO.ViewXml("item_list"+(j+1+i*6)).Split(',');
                            
                            gameManager.collectionDB.arr_ItemCode[i,j]      = gameManager.worldSSO.tryToParse(itemList[0]);
                            gameManager.collectionDB.arr_ItemName[i,j]      = itemList[1];
                            // Server kinds overwrite the built-in arr_itemKind table held on this
                            // factory, not in collectionDB.
                            arr_itemKind[i,j]                               = gameManager.worldSSO.tryToParse(itemList[2]);
                            gameManager.collectionDB.arr_itemPrice[i,j]     = gameManager.worldSSO.tryToParse(itemList[3]);
                            gameManager.collectionDB.arr_myItemCount[i,j]   = gameManager.worldSSO.tryToParse(itemList[4]);
                            gameManager.collectionDB.arr_ItemTip[i,j]       = itemList[5];
                        } 
                    }
                    
                    //받은놈 로컬에 저장
                    gameManager.collectionDB.saveCollectionInfo();  
                } 
                else
                {
                    FlurryAndroid.onError(   "worldSSO 6 protocol error "                       //errorID (your code)
                                            , "result_code error " 		//errorMessage
                                                , gameManager.worldSSO.ViewXml("result_code") );  //errorClass      
                                                
                    gameManager.goDisconnection();
                }  
    		}
    		catch(System.Exception e)
    		{                
    		   	// An exception midway leaves the rows parsed so far in memory but skips
    		   	// saveCollectionInfo, then reports, disconnects and logs.
    		   	FlurryAndroid.onError(   "worldSSO 6 protocol error "                       //errorID (your code)
                                            , "Exception" 		//errorMessage
                                                , e.ToString() );  //errorClass          
                                                
                gameManager.goDisconnection();   
                                                
    			Debug.Log( e.ToString() );
    		}
        }
    }   
    
    /// <summary>
    /// Changes the local count, saves and pays out first, so the sale stays in place locally
    /// whatever the server call below does. The payout is the price stored for this slot in
    /// collectionDB.
    /// </summary>
    public void itemSell(int cidx, int iidx)
    {
        //일단 로컬의 보유정보 감소시키고.
        gameManager.collectionDB.arr_myItemCount[cidx,iidx] --;
        
        int localItemCnt = 0;
        //현재 보유중인 아이템 계산
        for (int i=0 ; i < 6 ; i++ )
        {
            for (int j=0 ; j < 6 ; j++ )
            {
                // A row's total counts distinct items owned, not copies: owned counts {2, 0, 1, 0,
                // 0, 3} give 3. Every row is recomputed, not only cidx.
                if(gameManager.collectionDB.arr_myItemCount[i,j] > 0)
                {
                    localItemCnt++;
                }
            } 
            gameManager.collectionDB.arr_collectionItemCount[i] = localItemCnt;
            localItemCnt = 0;
        }
        
        //저장되어있던 값도 갱신
        gameManager.collectionDB.saveCollectionInfo();
        
        //돈 더해주고
        gameManager.addCoin(gameManager.collectionDB.arr_itemPrice[cidx,iidx]);
        
        FlurryAndroid.logEvent("sell collectionitem"); 
        
        //로그인상태면
        if(gameManager.signOnDB.mb_kind == 1) //로그인 됐을때만 실행
		{
    		try
    		{
    	    	// Request 11 reports the sale with the item's server code. The result code is
    	    	// read, but no outcome, including an exception, undoes the local sale.
    	    	gameManager.worldSSO.UI(11
                    , gameManager.signOnDB.mb_uid.ToString()
                    , "", "", "", "", "", "", "", "", "", "", "", "", "", "", "1", "", "", "", "", gameManager.collectionDB.arr_ItemCode[cidx,iidx].ToString(), "", "");      
                
                if (gameManager.worldSSO.ViewXml("result_code") == "0")
                {

                } 
    		}
    		catch(System.Exception e)
    		{
    			Debug.Log( e.ToString() );
    		}
        }
    }
    
    /// <summary>
    /// Mirrors itemSell without a payout: it raises the count, recomputes row totals, saves, then
    /// reports with request 23 whenever mb_kind is non-zero.
    /// </summary>
    public void itemGet(int cidx, int iidx)
    {
        //아이템번 증가
        gameManager.collectionDB.arr_myItemCount[cidx,iidx] ++;
        
        int localItemCnt = 0;
        //현재 보유중인 아이템 계산
        for (int i=0 ; i < 6 ; i++ )
        {
            for (int j=0 ; j < 6 ; j++ )
            {
                if(gameManager.collectionDB.arr_myItemCount[i,j] > 0)
                {
                    localItemCnt++;
                }
            }
            
            gameManager.collectionDB.arr_collectionItemCount[i] = localItemCnt;
            localItemCnt = 0;
        }
        
        //저장
        gameManager.collectionDB.saveCollectionInfo();
        
        //로그인상태면
        if(gameManager.signOnDB.mb_kind != 0) //로그인 됐을때만 실행
		{
    		try
    		{
    	    	gameManager.worldSSO.UI(23
                    , gameManager.signOnDB.mb_uid.ToString()
                    , "", "", "", "", "", "", "", gameManager.collectionDB.arr_ItemCode[cidx,iidx].ToString(), "1", "", "", "", "", "", "1", "", "", "", "", "", "", "");     
                
                if (gameManager.worldSSO.ViewXml("result_code") == "0")
                {
                    //콜렉션 완료 처리
                    if(gameManager.collectionDB.arr_collectionItemCount[cidx] == 6)
                    {                        
                        FlurryAndroid.logEvent("complete collection " + gameManager.collectionDB.arr_collectionName[cidx]);
                    }
                } 
    		}
    		catch(System.Exception e)
    		{
    			Debug.Log( e.ToString() );
    		}
        }
    }
}
