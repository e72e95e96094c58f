/*
 * Runs a draw from a tray of ball objects. fillGotcha clears the tray on a theme change, then
 * createBall rolls a rarity for each of the fifteen slots into collectionType and spawns the
 * matching prefab into gotchaList. deleteBall rolls an animal and an item for the last ball's
 * rarity, then deleteBallShake shakes the tray, removes that ball and has the item factory create
 * the item. Start must run before any draw, since it finds both managers and allocates
 * collectionType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallFactory : MonoBehaviour {
	
	EffectManager			effectmanager;
	ItemFactory				itemfactory;

	// item type & theme
	ItemFactory.TYPE[]		collectionType;
	
	GameObject[]			balls;
	int						FILL_COUNT = 15;
	/// <summary>
	/// Live balls in spawn order; draws take the last entry, and the rarity of slot i is kept in
	/// collectionType[i].
	/// </summary>
	List<GameObject>		gotchaList = new List<GameObject>();
	
	void OnDestroy()
	{
		if( effectmanager != null )
			effectmanager = null;
		
		if( itemfactory != null )
			itemfactory = null;
		
		if( balls != null )
			balls = null;
		
		if( gotchaList != null )
			gotchaList = null;
		
		if( collectionType != null )
			collectionType = null;
		
		Resources.UnloadUnusedAssets();
	}
	
	void Awake() {
		// Load balls
		balls = new GameObject[3];
		// Prefab order matters: index 0 is normal, 1 is rare and 2 is unique, matching the switch
		// in createBall.
		balls[0] = Resources.Load("_Prefabs/BALL/normal", typeof(GameObject)) as GameObject;
		balls[1] = Resources.Load("_Prefabs/BALL/rare", typeof(GameObject)) as GameObject;
		balls[2] = Resources.Load("_Prefabs/BALL/unique", typeof(GameObject)) as GameObject;
		
		// Call to unused memory
		Resources.UnloadUnusedAssets();
	}
	
	
	// Use this for initialization
	void Start () {
		// Load effect manager
		effectmanager = FindObjectOfType( typeof(EffectManager ) ) as EffectManager;
		
		// Load item factory
		itemfactory = FindObjectOfType( typeof(ItemFactory ) ) as ItemFactory;
		
		collectionType = new ItemFactory.TYPE[FILL_COUNT];
	}
	
	
	/*
	 * @brief	To fill the ball,
	 */
	public void fillGotcha( bool isThemeChange ) {
		if( isThemeChange ) {
			// Removes at most FILL_COUNT balls from the end and destroys each one that still
			// exists, so a full tray is emptied before it is refilled.
			for( int i = 0; i< FILL_COUNT; i++ ) {
				if( gotchaList.Count > 0 ) {
					if( gotchaList[gotchaList.Count-1] != null ) {
						Destroy ( gotchaList[gotchaList.Count-1] );
					}
					gotchaList.RemoveAt( gotchaList.Count-1 );
				}
			}
		}
		
		// Runs as a coroutine, so balls keep appearing after this call returns.
		StartCoroutine( this.createBall( isThemeChange ) );
	}
	
	IEnumerator createBall( bool isThemeChange ) {
		int 	rndValue = 0;
				
		effectmanager.getGotchaSound();
		
		for( int k=0; k<FILL_COUNT; k++ ) {
			
			// Integer Random.Range excludes its max, so rndValue is 0 to 99. After a theme change,
			// below 3 gives unique, 3 to 9 gives rare and 10 or more gives normal.
			rndValue = Random.Range( 0, 100 );
			if( isThemeChange ) {
				if( rndValue<3 ) {
					// Sculpture
					collectionType[k] = ItemFactory.TYPE.unique;
				} else if( rndValue>=3 && rndValue<10 ) {
					// A special animal
					collectionType[k] = ItemFactory.TYPE.rare;
				} else if( rndValue>=10 ) {
					// Common animal
					collectionType[k] = ItemFactory.TYPE.normal;
				}
			} else {
				// A regular refill gives unique below 5, rare from 5 to 19 and normal from 20 up.
				if( rndValue<5 ) {
					// Sculpture
					collectionType[k] = ItemFactory.TYPE.unique;
				} else if( rndValue>=5 && rndValue<20 ) {
					// A special animal
					collectionType[k] = ItemFactory.TYPE.rare;
				} else if( rndValue>=20 ) {
					// Common animal
					collectionType[k] = ItemFactory.TYPE.normal;
				}
			}
			
			
			// Spawns the prefab for the rolled rarity above the tray, at a random x between -0.8
			// and 0.8.
			switch( collectionType[k] ) {
			case ItemFactory.TYPE.normal:
				gotchaList.Add( Instantiate( balls[0], new Vector3( Random.Range( 0.8f, -0.8f), 1.5f, -3.1f ), balls[0].transform.rotation ) as GameObject );
				break;
				
			case ItemFactory.TYPE.rare:
				gotchaList.Add( Instantiate( balls[1], new Vector3( Random.Range( 0.8f, -0.8f), 1.5f, -3.1f ), balls[1].transform.rotation ) as GameObject );
				break;
				
			case ItemFactory.TYPE.unique:
				gotchaList.Add( Instantiate( balls[2], new Vector3( Random.Range( 0.8f, -0.8f), 1.5f, -3.1f ), balls[2].transform.rotation ) as GameObject );
				break;
			}
			
			// With a 0.2 second gap per spawn, a full fill of 15 balls takes about three seconds.
			yield return new WaitForSeconds( 0.2f );
		}
	}
	
	
	/*
	 * @brief	Take out the balls 
	 */
	public void deleteBall( ThemeManager.THEME nowtheme ) {
		
		int animalIdx	= 0;
		int	itemIdx		= 0;
		
		if( gotchaList.Count > 0 ) {
			
			// The animal is rolled independently of the ball's rarity; only the item choice uses
			// the last ball's rarity.
			animalIdx	= themeSelect( nowtheme );
			
			itemIdx		= itemSelect( animalIdx, collectionType[gotchaList.Count-1] );
			
			effectmanager.getGotchaBallEffect( collectionType[gotchaList.Count-1], animalIdx, itemIdx );
			
			StartCoroutine ( deleteBallShake( animalIdx, itemIdx ) );
		}
	}
	
	/*  
	 * @brief	Break the ball shake
	 */
	IEnumerator deleteBallShake( int canimalsIDX, int itemIDX ) {
		
		bool isloop			= true;
		float stopTime		= Time.time;
		
		effectmanager.getGotchaSound();
		
		while( isloop ) {
			
			// Integer Random.Range excludes its max, so only indices 0 to Count-2 are moved, and
			// the ball about to be removed stays in place.
			gotchaList[Random.Range( 0, gotchaList.Count-1 )].gameObject.transform.position = new Vector3( Random.Range( 0.8f, -0.8f), Random.Range( 1.1f, 1.5f), Random.Range( -2.7f, -3f ) );
			gotchaList[Random.Range( 0, gotchaList.Count-1 )].gameObject.rigidbody.AddTorque( new Vector3( Random.Range(-270, 270), Random.Range(-270, 270), Random.Range(-270, 270)) );
			
			// Shaking lasts just over three seconds from when the coroutine started.
			if( Time.time - stopTime > 3.0f ) {
				isloop = false;
			}
			
			yield return null;
		}
		
		Destroy ( gotchaList[gotchaList.Count-1] );
		
		gotchaList.RemoveAt( gotchaList.Count-1 );
		
		yield return new WaitForSeconds( 4.5f );
		
		// After the wait, the item from the earlier rolls is created, and an emptied tray is
		// refilled with the regular odds.
		itemfactory.createItem( canimalsIDX, itemIDX );
		
		if( gotchaList.Count == 0 )
			fillGotcha( false );
	}
	
	/*
	 * @breif	Take the ball when it only swing
	 */
	public void gochaShakeEffect() {
		StartCoroutine( onlyShake( 2 ) );
	}
	
	IEnumerator onlyShake( int isecond ) {
		
		bool isloop			= true;
		float stopTime		= Time.time;
		
		effectmanager.getGotchaSound();
		
		while( isloop ) {
			
			gotchaList[Random.Range( 0, gotchaList.Count-1 )].gameObject.transform.position = new Vector3( Random.Range( 0.8f, -0.8f), Random.Range( 1.1f, 1.5f), Random.Range( -2.7f, -3f ) );
			gotchaList[Random.Range( 0, gotchaList.Count-1 )].gameObject.rigidbody.AddTorque( new Vector3( Random.Range(-270, 270), Random.Range(-270, 270), Random.Range(-270, 270)) );
			
			if( Time.time - stopTime > isecond ) {
				isloop = false;
			}
			
			yield return null;
		}
	}
			
			
	/*
	 * @brief	Take Randomly selected from the current theme balls
	 * @RETURN	animal idx
	 */
	int themeSelect( ThemeManager.THEME theme ) {

		int animalIdx	= 0;
		int	typeRandom	= 0;
			
		// typeRandom runs from 0 to 99: below 10 gives index 1, 10 to 39 gives a special animal
		// and 40 to 99 a common one.
		typeRandom = Random.Range( 0, 100 );
			
		// Sculpture
		if( typeRandom >= 0 && typeRandom < 10 )
			animalIdx = 1;
		
		// A special animal
		else if ( typeRandom >= 10 && typeRandom < 40) {
			if( theme==ThemeManager.THEME.DARKNESS )
				animalIdx = 3;
			else {
				// Outside DARKNESS the special animal is 3 or 4 with equal odds; for example,
				// typeRandom 25 with tmpv 1 gives 4.
				int	tmpv = Random.Range( 0, 2 );
				if ( tmpv == 0 )
					animalIdx = 3;
				else
					animalIdx = 4;
			}
		// Common animal
		} else if ( typeRandom >= 40 && typeRandom < 100 ) {
			if( theme==ThemeManager.THEME.DARKNESS ) {
				// DARKNESS picks the common animal from 0, 2 or 5, a third each; other themes use
				// only 2 or 5.
				int tmpv = Random.Range( 0, 3 );
				if( tmpv == 0 )
					animalIdx = 0;
				else if( tmpv == 1 )
					animalIdx = 2;
				else
					animalIdx = 5;
			} else {
				int tmpv = Random.Range( 0, 2 );
				if( tmpv == 0 )
					animalIdx = 2;
				else
					animalIdx = 5;
			}
		}
		
		return animalIdx;
	}
	
	
	/*
	 * @brief	Select a randomly selected item of the animal
	 * @RETRUN	item idx
	 */
	int itemSelect( int cIDX, ItemFactory.TYPE type ) {
		int itemIDX	= 5;
		bool isCheck = true;
		int i;

		switch( type ) {
			// Normal
			case ItemFactory.TYPE.normal:
				// Redraws columns 0 to 5 until one holds 1; the row for cIDX must contain a 1, or
				// this loop never ends.
				while( isCheck ) {
					itemIDX = Random.Range( 0, 6 );
					if ( itemfactory.arr_itemKind[cIDX,itemIDX] == 1 ) {
						isCheck = false;
					}
				}
				break;

			case ItemFactory.TYPE.rare:
				// Same retry, looking for a column that holds 2.
				while( isCheck ) {
					itemIDX = Random.Range( 0, 6 );
					if ( itemfactory.arr_itemKind[cIDX,itemIDX] == 2 ) {
						isCheck = false;
					}
				}
				break;

			case ItemFactory.TYPE.unique:
				// Scans all six columns and keeps the last one holding 3; if none does, the result
				// stays at the starting 5.
				for ( i = 0 ; i < 6 ; i++ ) {
					if ( itemfactory.arr_itemKind[cIDX,i] == 3 ) {
						itemIDX = i;
					}
				}
				break;
		}
		return itemIDX;
	}
}
