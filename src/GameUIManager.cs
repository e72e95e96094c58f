using UnityEngine;

/// <summary>
/// Switches the game scene between the world screen, the dozer and a collection's item view. The
/// scene opens on the world screen; the board stays frozen behind it until goGame.
/// </summary>
public class GameUIManager : MonoBehaviour {
	
	public enum Viewer {World, Game, CollectionView};
	public static Viewer nowViewer;
	
	MainManager mainManager;
	CollectionManager collectionManager;
	
	void Start () {
		mainManager = FindObjectOfType(typeof(MainManager)) as MainManager;
		collectionManager = FindObjectOfType(typeof(CollectionManager)) as CollectionManager;
		nowViewer = Viewer.World;
	}
	
	public void goGame(){
		nowViewer = Viewer.Game;
		GameManager.restartGame(true);
	}
	
	public void goCollectionView(int themeidx){
		nowViewer = Viewer.CollectionView;
		GameManager.restartGame(false);
		collectionManager.nowThemeKey = themeidx;
		collectionManager.collectionViewSetting(themeidx);
	}
	
	public void goDisconnection(){
		mainManager.disconnectPopupOpen();
	}
	
	// 게스트의 잠긴 월드 버튼
	public void goLoginPopupOn(){
		mainManager.loginPopupOpen();
	}
}
