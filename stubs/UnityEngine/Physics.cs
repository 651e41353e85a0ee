// Stand-in for the Unity engine's maths, colours, camera, touch ray casting, renderers, colliders and
// materials, with only the members the scripts and the host call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;

		public static int RoundToInt(float f) {
			return (int)Math.Round(f);
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Math.Clamp(t, 0.0f, 1.0f);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		/// <summary>
		/// Any index other than 0 or 1 gives z, unlike Unity, which throws for an index outside 0
		/// to 2.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a) { return a * -1; }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator /(Vector3 a, float f) { return a * (1 / f); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g ? g.GetComponent<Camera>() : null;
			}
		}

		/// <summary>
		/// From the screen point at the camera's depth straight along +z, one unit a pixel.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
		}
	}

	public static class Physics {
		/// <summary>
		/// The nearest enabled box collider the ray enters within maxDistance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			foreach (BoxCollider box in Object.FindSceneObjectsOfType(typeof(BoxCollider))) {
				float distance = Enter(ray, box.transform.position + box.center, box.size / 2);
				if (box.enabled && distance >= 0 && distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance)) {
					hitInfo.collider = box;
					hitInfo.distance = distance;
				}
			}
			return hitInfo.collider != null;
		}

		// Slab test: the distance at which the ray enters the box, or -1 if it misses.
		static float Enter(Ray ray, Vector3 center, Vector3 extent) {
			// With near starting at 0, a ray that begins inside a box hits it at distance 0,
			// unlike Unity, whose Raycast does not report colliders containing the ray's origin.
			float near = 0, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float offset = ray.origin[i] - center[i], d = ray.direction[i];
				if (d == 0) {
					if (Math.Abs(offset) > extent[i]) return -1;
					continue;
				}
				float t1 = (-extent[i] - offset) / d, t2 = (extent[i] - offset) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class TrailRenderer : Renderer {
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Material : Object {
		Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();

		public Color color = new Color(1, 1, 1, 1);
		public int renderQueue;

		public void SetTexture(string propertyName, Texture texture) {
			mTextures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName) {
			Texture texture;
			mTextures.TryGetValue(propertyName, out texture);
			return texture;
		}
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}
}
