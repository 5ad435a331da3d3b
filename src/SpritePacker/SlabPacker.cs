using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Grid;

namespace President.SpritePacker
{
	/// <summary>
	/// Packs building sprites into shared atlas textures, in vertical strips (slabs) of fixed
	/// width, so that many buildings draw with few materials. The same sprite is packed once and
	/// shared until every user has released it.
	/// </summary>
	public class SlabPacker : SingletonBehaviour<SlabPacker>
	{
		/// <summary>Width and height of an atlas, in pixels.</summary>
		public static int AtlasSize { get; private set; }

		/// <summary>Width of a strip, in pixels.</summary>
		public const int SlabWidth = 256;

		/// <summary>Whether the low-quality versions of the building assets are loaded.</summary>
		public static bool useLqAssets { get; private set; }

		private static int s_maxAtlases = 4;

		static SlabPacker()
		{
			AtlasSize = 2048;
		}

		/// <summary>
		/// Sizes the packing for the device: a lower device gets fewer atlases, and with the
		/// low-quality assets smaller ones.
		/// </summary>
		public static void Setup(bool lowerDevice, bool lowerDeviceWithLqAssets, bool useLowQualityAssets)
		{
			useLqAssets = useLowQualityAssets;
			AtlasSize = useLowQualityAssets ? 1024 : 2048;
			s_maxAtlases = (lowerDevice || lowerDeviceWithLqAssets) ? 2 : 4;
		}

		private readonly List<SlabAtlas> m_atlases = new List<SlabAtlas>();
		private readonly List<PackingContext> m_contexts = new List<PackingContext>();
		private readonly Dictionary<string, SlabbedSpriteHolder> m_packed = new Dictionary<string, SlabbedSpriteHolder>();

		public IEnumerable<SlabAtlas> atlases { get { return m_atlases; } }

		/// <summary>Adds an atlas; false when the device's limit is reached.</summary>
		public bool Expand()
		{
			if (m_atlases.Count >= s_maxAtlases) return false;
			m_atlases.Add(new SlabAtlas(this, AtlasSize, SlabWidth));
			return true;
		}

		/// <summary>
		/// Packs a loaded sprite; callback gets the packed sprite, which its receiver releases.
		/// </summary>
		public void Pack(AssetLocation location, BuildingSpriteHolder sprite, Action<SlabbedSpriteHolder> callback)
		{
			SlabbedSpriteHolder packed;
			if (m_packed.TryGetValue(location.hash, out packed) && !packed.isReleased)
			{
				packed.Acquire();
				callback(packed);
				return;
			}

			var context = m_contexts.FirstOrDefault(x => x.location.hash == location.hash);
			if (context != null)
			{
				context.Add(callback);
				return;
			}
			m_contexts.Add(new PackingContext(this, location, sprite.baseHolder, sprite.materialHolder, callback));
		}

		private void Update()
		{
			foreach (var context in m_contexts.ToList())
			{
				context.Tick();
				if (!context.isFinished) continue;

				m_contexts.Remove(context);
				context.Finish();
				var sprite = context.sprite;
				if (sprite == null) continue;

				m_packed[context.location.hash] = sprite;
				// The holder comes with one reference; every further receiver takes its own.
				var first = true;
				foreach (var callback in context.callbacks)
				{
					if (!first) sprite.Acquire();
					first = false;
					callback(sprite);
				}
			}
		}
	}
}
