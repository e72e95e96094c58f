// The host's scenes: what each scene file of the game would hold, one object per script, named
// after the script. The tests register the same scenes.
using UnityEngine;

public static class Scenes {

	public static void Register() {
		Engine.RegisterScene("Logo", () => {
			Add<PPMoviePlayer>();
		});
		Engine.RegisterScene("Movie_Canimals", () => {
			Add<MoviePlayer>();
		});
		Engine.RegisterScene("Login", () => {
			Add<UserInfo>();
			Add<WorldSSO>();
		});
		Engine.RegisterScene("ThemeSelect", () => {
			Add<ThemeInfo>();
		});
		Engine.RegisterScene("Title", () => {
			Add<WelcomeInfo>();
			Add<WorldSSO>();
		});
		Engine.RegisterScene("DozerGame", () => {
			Add<GameManager>();
			Add<MainManager>();
			Add<GameUIManager>();
			Add<ShopManager>();
			Add<EffectManager>();
			Add<EffectSound>();
			Add<BackgroundMusic>();
			Add<ThemeManager>();
			Add<CoinFactory>();
			Add<BallFactory>();
			Add<ItemFactory>();
			Add<WorldSSO>();
			Add<DozerSlider>();
			Add<DozerRing>();
			Add<DozerWall>();
			Add<CollectionManager>();
			Add<LeaderboardManager>();
			Add<FreeCannyManager>();
			Add<ZoneGoal>();
			Add<ZoneRing>();
			Add<ZoneLeftOut>();
			Add<ZoneRightOut>();
			Add<RingSensor>();
			// Merge combines the stage parts under it at start; their meshes are blank placeholders.
			Transform merge = Add<Merge>().transform;
			for (int i = 0; i < 2; i++) {
				GameObject part = new GameObject("Stage" + i);
				part.transform.parent = merge;
				part.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			}
			// EffectManager switches the first two emitters under Sparkle Rising.
			GameObject sparkle = GameObject.Find("Coins/Sparkle Rising");
			for (int i = 0; i < 2; i++) {
				GameObject emitter = new GameObject("Sparkle" + i);
				emitter.transform.parent = sparkle.transform;
				emitter.AddComponent<ParticleEmitter>();
			}
		});
		Engine.RegisterScene("WorldSSO_test", () => {
			Add<WorldSSO_test>();
		});
	}

	static T Add<T>() where T : MonoBehaviour, new() {
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}
}
