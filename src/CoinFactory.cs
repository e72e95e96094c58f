using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes the coins of the board from their prefabs and reuses them. A bonus coin dropped on the
/// table is recorded in ItemData, so that GameManager.regenItem can put it back at the next start.
/// </summary>
public class CoinFactory : MonoBehaviour {
	
	public enum SORT {SilverCoin, BigCoin, ExpCoin, GotchaCoin, CanimalsCoin, ItemCoin};
	
	// 종류별 태그, index 는 종류 번호 (10 은 무작위)
	string[][] arr_coinTag = new string[][] {
		new string[] {"CoinSilver3", "CoinSilver5"},
		new string[] {"CoinBig10", "CoinBig20", "CoinBigSilver10", "CoinBigSilver20"},
		new string[] {"CoinExp25", "CoinExp50", "CoinExp100"},
		new string[] {"CoinGotcha1", "CoinGotcha2", "CoinGotcha3"},
		new string[] {"CoinCanimal_Ato", "CoinCanimal_Nia"},
		new string[] {"CoinItem_Long", "CoinItem_Speed", "CoinItem_Smash", "CoinItem_Wall", "CoinItem_Gotcha",
					  "CoinItem_Silver", "CoinItem_Big", "CoinItem_Lucky", "CoinItem_Exp", "CoinItem_Canimal"}
	};
	
	GameManager gameManager;
	
	// 만들어진 동전 전부, 비활성 동전은 다시 쓴다.
	List<Coin> coinList = new List<Coin>();
	
	void Start () {
		gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}
	
	void OnDestroy () {
		if( coinList != null ) {
			coinList = null;
		}
		Resources.UnloadUnusedAssets();
	}
	
	/* 보너스 동전 */
	public void bonusDrop(SORT sort, int index, int count, bool isRegen){
		string[] tags = arr_coinTag[(int)sort];
		if(index == 10){
			index = Random.Range(0, tags.Length);
		}
		Coin.Size size = (sort == SORT.BigCoin) ? Coin.Size.Large : Coin.Size.Small;
		
		if(isRegen){
			// Saved last time: put back on the table, already recorded.
			getCoin(tags[index], size).settingCoin(tablePosition());
		}else{
			for(int i = 0; i < count; i++){
				getCoin(tags[index], size).dropCoin(dropPosition());
			}
			recordCoin(sort, index, 1);
			gameManager.itemDB.saveItemInfo();
		}
	}
	
	/* 캐니멀 동전, 다른 테마의 것이 떨어진다 */
	public void canimalCoinDrop(int theme, int count, bool isRegen){
		bonusDrop(SORT.CanimalsCoin, (theme == 10) ? 1 : 0, count, isRegen);
	}
	
	public void canimalsCoinReset(){
		foreach(Coin coin in coinList){
			if(coin.tag == arr_coinTag[(int)SORT.CanimalsCoin][0] || coin.tag == arr_coinTag[(int)SORT.CanimalsCoin][1]){
				coin.gameObject.SetActiveRecursively(false);
			}
		}
		recordCoin(SORT.CanimalsCoin, 0, 0);
		recordCoin(SORT.CanimalsCoin, 1, 0);
		gameManager.itemDB.saveItemInfo();
	}
	
	/* 터치 드롭 */
	public void tapCoinDrop(Vector3 pos){
		getCoin("CoinBasic", Coin.Size.Small).dropCoin(pos);
	}
	
	public void coinShower(int count){
		for(int i = 0; i < count; i++){
			getCoin("CoinBasic", Coin.Size.Small).dropCoin(dropPosition());
		}
	}
	
	public void tableQuake(){
		foreach(Coin coin in coinList){
			coin.quake();
		}
	}
	
	public void bigCoinQuake(){
		foreach(Coin coin in coinList){
			coin.smallquake();
		}
	}
	
	void recordCoin(SORT sort, int index, int value){
		switch(sort){
		case SORT.SilverCoin :
			gameManager.itemDB.arr_mySilverCoinCount[index] = value;
			break;
		case SORT.BigCoin :
			// Big gold coins are kinds 0 and 1, big silver coins kinds 2 and 3.
			if(index < 2){
				gameManager.itemDB.arr_myBigGoldCoinCount[index] = value;
			}else{
				gameManager.itemDB.arr_myBigSilverCoinCount[index-2] = value;
			}
			break;
		case SORT.ExpCoin :
			gameManager.itemDB.arr_myExpCoinCount[index] = value;
			break;
		case SORT.GotchaCoin :
			gameManager.itemDB.arr_myGotchaCoinCount[index] = value;
			break;
		case SORT.CanimalsCoin :
			gameManager.itemDB.arr_myCanimalsCoinCount[index] = value;
			break;
		case SORT.ItemCoin :
			gameManager.itemDB.arr_myItemCoinCount[index] = value;
			break;
		}
	}
	
	// 쉬고 있는 같은 동전을 쓰고, 없으면 새로 만든다.
	Coin getCoin(string tagname, Coin.Size size){
		foreach(Coin coin in coinList){
			if(!coin.gameObject.active && coin.tag == tagname){
				return coin;
			}
		}
		GameObject prefab = Resources.Load("_Prefabs/COIN/" + tagname, typeof(GameObject)) as GameObject;
		Coin newCoin = (Instantiate(prefab, dropPosition(), prefab.transform.rotation) as GameObject).GetComponent<Coin>();
		newCoin.initCoin(size);
		coinList.Add(newCoin);
		return newCoin;
	}
	
	Vector3 dropPosition(){
		return new Vector3(Random.Range(-0.8f, 0.8f), 2.0f, Random.Range(-1.1f, -0.6f));
	}
	
	Vector3 tablePosition(){
		return new Vector3(Random.Range(-1.0f, 1.0f), 1.2f, Random.Range(-1.1f, -0.6f));
	}
}
