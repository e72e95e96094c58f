// Stand-in for the game engine's assets, rendering, sound, camera and physics components (UnityEngine).
// Assets are blank placeholders; physics is not simulated: the host delivers the contact events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Resources {
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>A blank placeholder named after the last path segment; a prefab takes its tag from the prefab data.</summary>
		public static Object Load(string path, Type type) {
			// A path with no asset still gives a blank placeholder here, where Unity's
			// Resources.Load returns null.
			string key = path + "|" + type.Name;
			Object asset;
			if (cache.TryGetValue(key, out asset)) return asset;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject)) {
				GameObject prefab = new GameObject(name, false);
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
				if (File.Exists(file)) {
					string line = File.ReadAllLines(file).FirstOrDefault(l => l.Trim().StartsWith("m_TagString:"));
					if (line != null) prefab.tag = line.Substring(line.IndexOf(':') + 1).Trim();
				}
				asset = prefab;
			} else {
				asset = (Object)Activator.CreateInstance(type);
				asset.name = name;
			}
			cache[key] = asset;
			return asset;
		}

		public static void UnloadUnusedAssets() {
		}
	}

	public class Material : Object {
		public Texture2D mainTexture;

		public Material() {
		}

		public Material(Material source) {
			name = source.name;
			mainTexture = source.mainTexture;
		}
	}

	public class Texture2D : Object {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute;

		public void Play() {
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip sound) {
			if (!mute) Engine.Trace("sound " + (sound == null ? "(none)" : sound.name));
		}
	}

	/// <summary>Plays a placeholder clip that lasts one second of game time.</summary>
	public class Animation : Behaviour {
		double playedAt = double.NegativeInfinity;

		public void Play() {
			playedAt = Engine.gameTime;
		}

		public bool isPlaying {
			get { return Engine.gameTime < playedAt + 1.0; }
		}
	}

	public class Renderer : Component {
		Material instance;
		public Material sharedMaterial;
		public bool enabled = true;

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material {
			get {
				if (instance == null) instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
				return instance;
			}
			set {
				instance = value;
				sharedMaterial = value;
			}
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class Mesh : Object {
		public List<Vector3> vertices = new List<Vector3>();

		public void Clear() {
			vertices.Clear();
		}

		public void CombineMeshes(CombineInstance[] combine) {
			vertices = combine.SelectMany(c => c.mesh.vertices.Select(v => c.transform.MultiplyPoint(v))).ToList();
		}
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component {
		Mesh shared;

		public Mesh mesh {
			get {
				// Unlike Unity, which copies the shared mesh on first access to mesh, this returns
				// the shared mesh itself.
				if (shared == null) shared = new Mesh();
				return shared;
			}
			set { shared = value; }
		}

		public Mesh sharedMesh {
			// With no mesh set, this makes an empty one, where Unity's sharedMesh gives null.
			get { return mesh; }
			set { shared = value; }
		}
	}

	public class Camera : Behaviour {
		/// <summary>A plain projection: the screen point is read as world x and y, at the camera's z.</summary>
		public Ray ScreenPointToRay(Vector3 position) {
			Ray ray = new Ray();
			ray.origin = new Vector3(position.x, position.y, transform.position.z);
			ray.direction = new Vector3(0, 0, 1);
			return ray;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public void AddForce(Vector3 force) {
			// The force goes straight into velocity, where Unity scales it by mass and the physics
			// time step.
			velocity = velocity + force;
		}

		public void AddForce(float x, float y, float z) {
			AddForce(new Vector3(x, y, z));
		}

		public void AddTorque(Vector3 torque) {
			angularVelocity = angularVelocity + torque;
		}
	}

	public class Collider : Behaviour {
		public Rigidbody attachedRigidbody {
			get { return gameObject.components.OfType<Rigidbody>().FirstOrDefault(); }
		}
	}

	public class BoxCollider : Collider {
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
	}

	public class Collision {
		public Vector3 relativeVelocity;
		public GameObject gameObject;
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}

	public class ParticleSystem : Component {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}
}
