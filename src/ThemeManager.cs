/*
 * Switches the pusher stage between two visual themes by swapping materials and showing one
 * character set. Awake gathers the stage objects by scene path and loads two materials per theme
 * plus four face textures each. setTheme applies a theme at once and records it in nowTheme, which
 * setCanimalFace reads to pick the face texture for the visible ring character. changeTheme wraps
 * setTheme in a curtain sequence driven by the EffectManager: it starts the curtain, swaps the
 * theme three seconds later, waits for the curtain to end and then plays the change effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThemeManager : MonoBehaviour {
	
	EffectManager effectmanager;
    
    //도저 판.
    GameObject dozerPusher;
    GameObject dozerBoard;
    GameObject dozerLeftRoof;
    GameObject dozerRightRoof;
    GameObject gotchaBoard;
    GameObject wallBack;
    
    /// <summary>
    /// Both material arrays hold two entries indexed by (int)THEME, so only ato (0) and nia (1)
    /// have materials; DARKNESS (2) would be out of range.
    /// </summary>
    Material[] themes_bg;
    Material[] themes_bg2;
    
    //ato, nia 얼굴 낼수 있도록..
    Texture2D[,] canimals_textures;
    /// <summary>
    /// One ring character and one wall set per theme, again indexed by (int)THEME for ato and nia
    /// only.
    /// </summary>
    GameObject[] ringCanimal;   
    GameObject[] wallCanimal;

    GameObject gotchaDeco;
    
    
    //Theme Code
    //0:garden  1:bathroom
    public enum THEME {ato, nia, DARKNESS};   
    /// <summary>
    /// Defaults to ato until setTheme runs, so calling setCanimalFace before then changes the ato
    /// ring.
    /// </summary>
    THEME nowTheme;
    
    /// <summary>
    /// Destroy removes the stage objects and the EffectManager component from the scene, not just
    /// these references; the two arrays are only cleared.
    /// </summary>
    void OnDestroy()
    {
        if(dozerPusher != null)
        {
            Destroy(dozerPusher);
        }
        
        if (dozerBoard != null)
        {
            Destroy(dozerBoard);
        }
        
        if (dozerLeftRoof != null)
        {
            Destroy(dozerLeftRoof);
        }
        
        if (dozerRightRoof != null)
        {
            Destroy(dozerRightRoof);
        }
                
        if (gotchaBoard != null)
        {
            Destroy(gotchaBoard);
        }
        
        if (wallBack != null)
        {
            Destroy(wallBack);
        }
        
        if (gotchaDeco != null)
        {
            Destroy(gotchaDeco);
        }
        
        if (effectmanager != null)
        {
            Destroy(effectmanager);
        }
        
        if(ringCanimal != null)
        {
            ringCanimal = null;
        }
        
        if(wallCanimal != null)
        {
            wallCanimal = null;
        }
        
        Resources.UnloadUnusedAssets();
    }
    
    void Awake () {
        //도저 판.
        dozerPusher = GameObject.Find ("DozerObject/DozerPusher");
        dozerBoard = GameObject.Find ("DozerObject/DozerStage/DozerBoard");
        dozerLeftRoof = GameObject.Find ("DozerObject/DozerStage/DozerLeftRoof");
        dozerRightRoof = GameObject.Find ("DozerObject/DozerStage/DozerRightRoof");
        gotchaBoard = GameObject.Find ("DozerObject/DozerStage/GotchaBoard");
        
        themes_bg = new Material[2];
        themes_bg[(int)THEME.ato] = Resources.Load("_3DTextures/Theme_garden/Materials/garden_stage_01", 
                                                    typeof(Material)) as Material;
        themes_bg[(int)THEME.nia] = Resources.Load("_3DTextures/Theme_bathroom/Materials/bathroom_stage_01", 
                                                    typeof(Material)) as Material;
        
        wallBack = GameObject.Find ("DozerObject/Gotcha/Wall_Back");
        themes_bg2 = new Material[2];
        themes_bg2[(int)THEME.ato] = Resources.Load("_3DTextures/Theme_garden/Materials/garden_stage_02", 
                                                    typeof(Material)) as Material;
        themes_bg2[(int)THEME.nia] = Resources.Load("_3DTextures/Theme_bathroom/Materials/bathroom_stage_02", 
                                                    typeof(Material)) as Material;
        
        //ato, nia 얼굴 낼수 있도록..
        ringCanimal = new GameObject[2];
        ringCanimal[ (int)THEME.ato] = GameObject.Find("DozerObject/Tube_ring/ato");         
        ringCanimal[ (int)THEME.nia] = GameObject.Find("DozerObject/Tube_ring/nia");
        
        wallCanimal = new GameObject[2];
        wallCanimal[ (int)THEME.ato] = GameObject.Find("DozerObject/DozerWall/atowalls");         
        wallCanimal[ (int)THEME.nia] = GameObject.Find("DozerObject/DozerWall/niawalls");
        
        // Four face textures per theme, read by setCanimalFace as [theme, facetype]; facetype must
        // be 0 to 3.
        canimals_textures = new Texture2D[2,4];
        canimals_textures[ (int)THEME.ato, 0] = Resources.Load("_3DTextures/Theme_garden/garden_ato", 
                                                    typeof(Texture2D)) as Texture2D;
        canimals_textures[ (int)THEME.ato, 1] = Resources.Load("_3DTextures/Theme_garden/garden_ato_02", 
                                                    typeof(Texture2D)) as Texture2D;
        canimals_textures[ (int)THEME.ato, 2] = Resources.Load("_3DTextures/Theme_garden/garden_ato_03", 
                                                    typeof(Texture2D)) as Texture2D;
        canimals_textures[ (int)THEME.ato, 3] = Resources.Load("_3DTextures/Theme_garden/garden_ato_04", 
                                                    typeof(Texture2D)) as Texture2D;
        
        canimals_textures[ (int)THEME.nia, 0] = Resources.Load("_3DTextures/Theme_bathroom/bathroom_nia", 
                                                    typeof(Texture2D)) as Texture2D;
        canimals_textures[ (int)THEME.nia, 1] = Resources.Load("_3DTextures/Theme_bathroom/bathroom_nia_02", 
                                                    typeof(Texture2D)) as Texture2D;
        canimals_textures[ (int)THEME.nia, 2] = Resources.Load("_3DTextures/Theme_bathroom/bathroom_nia_03", 
                                                    typeof(Texture2D)) as Texture2D;
        canimals_textures[ (int)THEME.nia, 3] = Resources.Load("_3DTextures/Theme_bathroom/bathroom_nia_04", 
                                                    typeof(Texture2D)) as Texture2D;
        gotchaDeco = GameObject.Find ("DozerObject/GotchaDeco"); 
    }
	
    void Start()
    {
        //Manager
        effectmanager = FindObjectOfType(typeof(EffectManager)) as EffectManager;
    }
    
	//테마 적용
	public void setTheme(THEME theme)
    {
        nowTheme = theme;
        // Only ato and nia have branches; any other value stores nowTheme but leaves every object
        // unchanged.
        switch(nowTheme)
        {
          case THEME.ato :
                // The ring character toggles only itself through active, while the wall sets use
                // SetActiveRecursively so their children follow.
                ringCanimal[(int)THEME.ato].active = true;
                ringCanimal[(int)THEME.nia].active = false;
                wallCanimal[(int)THEME.ato].SetActiveRecursively(true);
                wallCanimal[(int)THEME.nia].SetActiveRecursively(false);
                // The gotcha decoration is shown only for ato.
                gotchaDeco.active = true;
                // The five stage surfaces share the theme's first material; the back wall takes
                // the second.
                dozerPusher.renderer.material = themes_bg[(int)THEME.ato];
    		    dozerBoard.renderer.material = themes_bg[(int)THEME.ato];
    		    dozerLeftRoof.renderer.material = themes_bg[(int)THEME.ato];
    		    dozerRightRoof.renderer.material = themes_bg[(int)THEME.ato];
                gotchaBoard.renderer.material = themes_bg[(int)THEME.ato];
                wallBack.renderer.material = themes_bg2[(int)THEME.ato];
                break;
            case THEME.nia :
                ringCanimal[(int)THEME.ato].active = false;
                ringCanimal[(int)THEME.nia].active = true;
                wallCanimal[(int)THEME.ato].SetActiveRecursively(false);
                wallCanimal[(int)THEME.nia].SetActiveRecursively(true);
                gotchaDeco.active = false;
                dozerPusher.renderer.material = themes_bg[(int)THEME.nia];
    		    dozerBoard.renderer.material = themes_bg[(int)THEME.nia];
    		    dozerLeftRoof.renderer.material = themes_bg[(int)THEME.nia];
    		    dozerRightRoof.renderer.material = themes_bg[(int)THEME.nia];
                gotchaBoard.renderer.material = themes_bg[(int)THEME.nia];
                wallBack.renderer.material = themes_bg2[(int)THEME.nia];
                break;
        }
    }
    
    public void setCanimalFace(int facetype)
    {
        // Only the ring of the current theme gets the new texture; e.g. nowTheme nia with facetype
        // 2 puts bathroom_nia_03 on the nia ring.
        switch(nowTheme)
        {
          case THEME.ato :
                ringCanimal[(int)THEME.ato].GetComponent<MeshRenderer>().material.mainTexture = canimals_textures[(int)THEME.ato, facetype];
                break;
            case THEME.nia :
                ringCanimal[(int)THEME.nia].GetComponent<MeshRenderer>().material.mainTexture = canimals_textures[(int)THEME.nia, facetype];
                break;
        }
    }
    
    public void changeTheme(THEME theme)
    {
        // Requires effectmanager from Start. The theme itself is not applied until the coroutine
        // below reaches setTheme.
        effectmanager.curtainAni.Play();
        
        StartCoroutine(changeThemeShow(theme));
    }
    
    IEnumerator changeThemeShow(THEME theme)
    {
        // The swap happens a fixed 3 s after the curtain starts, whatever the animation length. If
        // the curtain has already ended by then, the effect plays right after the swap.
        yield return new WaitForSeconds(3.0f);
        
        setTheme(theme);
        
        // Waits while the curtain animation is still playing before the change effect starts.
        while (effectmanager.curtainAni.isPlaying)
        {
           yield return null;
        }        
        
        effectmanager.themeChangeEffect();
    }
}
