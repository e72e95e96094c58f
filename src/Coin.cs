/*
 * Runs one pooled coin: on its first hard impact it plays a sound through the EffectManager, and a
 * large coin also makes the CoinFactory shake nearby coins. isflag limits the sound to once per
 * drop. initCoin hides the coin and clears isflag, dropCoin resets it and clears isflag, and
 * settingCoin places it with isflag set so it stays silent.
 */
using UnityEngine;

public class Coin : MonoBehaviour 
{
    public enum Size {Small, Middle, Large};
    Size thisSize;
    
    public bool isflag; //효과음 실행 중복 체크
    
    EffectManager effectmanager;
    CoinFactory coinFactory;
    
    void OnDestroy()
    {
        if (effectmanager != null)
        {
            effectmanager = null;
        }
        
        if(coinFactory != null)
        {
            coinFactory = null;
        }
        
        Resources.UnloadUnusedAssets();
    }
    
    void Start()
    {
        effectmanager = FindObjectOfType(typeof(EffectManager)) as EffectManager;
        coinFactory = FindObjectOfType(typeof(CoinFactory)) as CoinFactory;
    }
    
    public void initCoin(Size size)
    {
        thisSize = size;
        
        gameObject.SetActiveRecursively(false);
        
        isflag = false;
    }
    
    void OnCollisionEnter(Collision col)
    {
        //한번만 감지
        if(!isflag)
        {
            // Impacts at relative speed 2.0 or below neither play a sound nor set isflag, so a
            // coin that settles softly can still sound on a later hard hit; e.g. speed 1.5 is
            // ignored, while 2.5 plays and locks the flag.
            if(col.relativeVelocity.magnitude > 2.0f) //일정세기
            {
                // The tag of the object hit picks the sound: DozerStage means the coin landed on
                // the stage, and anything else counts as another coin.
                if(thisSize == Size.Small || thisSize == Size.Middle) //일반 동전들.
                {
                    if(col.gameObject.tag == "DozerStage") //도저스테이지에 떨어지면
                    {
                        effectmanager.aloneCoin();
                    }
                    else //동전들끼리 부딫히면
                    {
                        effectmanager.coinToCoin();
                    }
                }
                else if(thisSize == Size.Large) //대형코인
                {
                    if(col.gameObject.tag == "DozerStage") //도저스테이지에 떨어지면
                    {
                        effectmanager.bigAloneCoin();
                    }
                    else //동전들끼리 부딫히면
                    {
                        effectmanager.bigCoinToCoin();
                    }
                    
                    //대형코인 떨어지면 그 주변코인들 흔들어주기.
                    coinFactory.bigCoinQuake();
                }                
                isflag = true;
            }
        }
    }
    
    //active 처리
    public void settingCoin(Vector3 pos)
    {
        transform.position = pos;
        
        gameObject.active = true;
        
        isflag = true;
    }
    
    public void quake()
    {
        if (gameObject.active)
        {
            // Pushes up 30 and along world z 3; smallquake uses a third of the lift and half the z
            // push. Inactive coins are skipped.
            gameObject.rigidbody.AddForce(0, 30.0f, 3.0f);
        }
    }
    
    public void smallquake()
    {
        if (gameObject.active)
        {
            gameObject.rigidbody.AddForce(0, 10.0f, 1.5f);
        }
    }
    
    //동전 떨어트리수잇도록
    public void dropCoin(Vector3 pos)
    {
        transform.position = pos;
        transform.eulerAngles = new Vector3(-90.0f, 0.0f, 0.0f);
        rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
        rigidbody.angularVelocity = new Vector3(0.0f, 0.0f, 0.0f);
        
        gameObject.SetActiveRecursively(true);
        
        isflag = false;
    }
}
