// Stand-in for UnityEngine's Resources (engine not rebuilt): reads Assets/Resources/<path>.<ext> beside the program; prefabs are plain text, other assets blank objects (a picture keeps its size).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			string full = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			string folder = Path.GetDirectoryName(full);
			string fileName = Path.GetFileName(full);
			if (!Directory.Exists(folder))
			{
				return null;
			}
			string[] candidates = Directory.GetFiles(folder, fileName + ".*");
			Array.Sort(candidates, StringComparer.Ordinal);
			foreach (string file in candidates)
			{
				if (Path.GetFileNameWithoutExtension(file) != fileName)
				{
					continue;
				}
				Object asset = LoadFile(file);
				if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
				{
					return asset;
				}
			}
			return null;
		}

		static Object LoadFile(string file)
		{
			Object asset;
			if (cache.TryGetValue(file, out asset))
			{
				return asset;
			}
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".prefab":
					asset = Engine.LoadPrefab(file);
					break;
				case ".wav":
				case ".ogg":
					asset = new AudioClip();
					break;
				case ".png":
					asset = PngTexture(File.ReadAllBytes(file));
					break;
				case ".mat":
					asset = new Material();
					break;
				case ".physicmaterial":
					asset = new PhysicMaterial();
					break;
				case ".txt":
				case ".xml":
					asset = new TextAsset(File.ReadAllText(file));
					break;
				case ".bytes":
					asset = new TextAsset(File.ReadAllBytes(file));
					break;
				default:
					return null;
			}
			asset.name = Path.GetFileNameWithoutExtension(file);
			cache[file] = asset;
			return asset;
		}

		// A blank texture of the size that the picture's header gives (none: 0 by 0).
		static Texture2D PngTexture(byte[] png)
		{
			if (png.Length < 24)
			{
				return new Texture2D();
			}
			return new Texture2D(png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
		}

		/// <summary>
		/// The operation here finishes at once and the cache of loaded assets is never emptied,
		/// unlike Unity, where the operation completes later and assets no longer referenced are
		/// unloaded.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation operation = new AsyncOperation();
			operation.Finish();
			return operation;
		}
	}
}
