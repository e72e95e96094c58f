/*
 * Stores a spawned collection item's row and column in the item table, and plays the big-coin
 * landing sound once, on its first impact faster than 2.0.
 */
using UnityEngine;

public class CollectionItem : MonoBehaviour {
    
    public int canimalidx;
    public int itemidx;
    
    public bool isflag; //효과음 실행 중복 체크
    
    EffectManager effectmanager;
    
    void OnDestroy()
    {
        if(effectmanager != null)
        {
            effectmanager = null;
        }
        
        Resources.UnloadUnusedAssets();
    }
	
	void Start () 
	{
	   effectmanager = FindObjectOfType(typeof(EffectManager)) as EffectManager;
	}
    
    void OnCollisionEnter(Collision col)
    {
        //한번만 감지
        if(!isflag)
        {
            // isflag stays false after softer contacts, so only the first hard impact sounds;
            // initItem rearms it.
            if(col.relativeVelocity.magnitude > 2.0f) //일정세기
            {
                effectmanager.bigAloneCoin();
                
                isflag = true;
            }
        }
    }
    
    public void initItem(int c1, int i2)
    {
        canimalidx = c1;
        itemidx = i2;
        
        isflag = false;
    }
}
