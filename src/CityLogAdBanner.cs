/*
 * Loads a banner image by path, caches it on disk, and puts it on a material scaled to the image's
 * aspect ratio. A load reads from the cache file when one exists and from the asset host over HTTP
 * otherwise. Only the most recently requested path updates the display, after which the
 * OnUpdateBanner event fires.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using President;
using President.Networking;

public class CityLogAdBanner : MonoBehaviour
{
	[SerializeField]
	private Material m_material;

	[SerializeField]
	private tk2dUIMask m_mask;

	private string m_loadingPath;

	private readonly float DEFAULT_Y = 132f;

	private float m_height;

	public event Action OnUpdateBanner;

	private void OnDestroy()
	{
		RemoveTexture();
	}

	/// <summary>
	/// Destroys the old texture before it is dropped, so replaced banners do not stay in memory.
	/// </summary>
	private void RemoveTexture()
	{
		if (m_material.mainTexture != null)
		{
			UnityEngine.Object.Destroy(m_material.mainTexture);
			m_material.mainTexture = null;
		}
	}

	public float GetHeight()
	{
		return m_height;
	}

	/// <summary>
	/// Asking again for the path now loading or shown does nothing; a new path starts a fresh load.
	/// </summary>
	public void SetBanner(string path)
	{
		// Loading the same path again does nothing. A different path starts a new load; an
		// earlier load can still finish, but it only caches its own result.
		if (m_loadingPath != path)
		{
			m_loadingPath = path;
			string loadPath = GetLoadPath(path);
			var www = new WWW(loadPath);
			StartCoroutine(Load(www));
		}
	}

	private IEnumerator Load(WWW www)
	{
		string path = m_loadingPath;
		yield return new WaitForSeconds(0.23f);
		while (!www.isDone)
		{
			yield return null;
		}
		// On error, the path is cleared only if it is still the current one, so the same path can
		// be asked for again later.
		if (!string.IsNullOrEmpty(www.error))
		{
			if (m_loadingPath == path)
			{
				m_loadingPath = null;
			}
			yield break;
		}
		// Writes to a "_tmp" file and then moves it into place, so a half-written file never sits
		// at the cache path.
		if (!HasCache(path))
		{
			string cachePath = GetCachePath(path);
			var directoryPath = Path.GetDirectoryName(cachePath);
			string cacheTmpPath = cachePath + "_tmp";
			Directory.CreateDirectory(directoryPath);
			File.WriteAllBytes(cacheTmpPath, www.bytes);
			if (File.Exists(cachePath))
			{
				File.Delete(cachePath);
			}
			File.Move(cacheTmpPath, cachePath);
		}
		// A load replaced by a newer path still caches its bytes, but leaves the display alone.
		if (m_loadingPath != path)
		{
			yield break;
		}
		RemoveTexture();
		var texture = www.textureNonReadable;
		m_material.mainTexture = texture;
		// Height follows the image's aspect ratio at a width of 650. For example, a 1300×400 image
		// gives 200, and the position y becomes 132 − 100 = 32.
		float height = 650f * (float)texture.height / (float)texture.width;
		Vector3 localScale = base.transform.localScale;
		localScale.y = height;
		base.transform.localScale = localScale;
		base.transform.localPosition = new Vector3(0f, DEFAULT_Y - localScale.y * 0.5f, -150f);
		m_mask.size.y = height;
		m_mask.Build();
		m_height = height;
		this.OnUpdateBanner.SafeInvoke();
	}

	private string GetLoadPath(string path)
	{
		if (HasCache(path))
		{
			return "file://" + GetCachePath(path);
		}
		return GetURL(path);
	}

	/// <summary>
	/// An empty cache file is treated as missing.
	/// </summary>
	private bool HasCache(string path)
	{
		string cachePath = GetCachePath(path);
		return File.Exists(cachePath) && FileWrapper.GetFileLength(cachePath) > 0;
	}

	private string GetURL(string path)
	{
		return "http://" + SingletonBehaviour<Credentials>.Instance.assetHost + path;
	}

	private string GetCachePath(string path)
	{
		string url = GetURL(path);
		string relativePath;
		if (url.StartsWith("file://"))
		{
			relativePath = url.Substring(url.IndexOf("://") + 4);
		}
		else
		{
			int slashIndex = url.IndexOf('/', url.IndexOf("://") + 3);
			relativePath = url.Substring(slashIndex + 1);
		}
		return Path.Combine(UnityEngine.Application.temporaryCachePath, relativePath);
	}
}
