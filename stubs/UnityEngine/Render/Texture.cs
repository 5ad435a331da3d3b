// Stand-in for Unity's textures: Texture2D keeps real pixels (bottom row first, as Unity does) and encodes
// them to PNG; RenderTexture keeps its size. Nothing is uploaded or drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		Color[] m_pixels;

		// A texture of the given size, all pixels clear.
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			m_pixels = new Color[width * height];
			name = "";
		}

		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }

		public void SetPixels(Color[] colors) {
			if (colors.Length < m_pixels.Length) throw new ArgumentException("Texture2D.SetPixels: " + colors.Length + " pixels are too few for " + width + "x" + height);
			Array.Copy(colors, m_pixels, m_pixels.Length);
		}

		// The pixels are already in place; there is nothing to upload.
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) {
		}

		// Copies the screen's pixels in source to (destX, destY); nothing is drawn here, so they are clear.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) {
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) {
					int tx = destX + x, ty = destY + y;
					if (tx >= 0 && ty >= 0 && tx < width && ty < height) m_pixels[ty * width + tx] = new Color(0f, 0f, 0f, 0f);
				}
		}

		// The pixels as an 8-bit RGBA PNG file, top row first as PNG wants.
		public byte[] EncodeToPNG() {
			var raw = new byte[height * (width * 4 + 1)];
			int at = 0;
			for (int y = height - 1; y >= 0; y--) {
				raw[at++] = 0; // filter type None
				for (int x = 0; x < width; x++) {
					Color32 c = m_pixels[y * width + x];
					raw[at++] = c.r;
					raw[at++] = c.g;
					raw[at++] = c.b;
					raw[at++] = c.a;
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			WriteBigEndian(header, 0, (uint)width);
			WriteBigEndian(header, 4, (uint)height);
			header[8] = 8; // bits per channel
			header[9] = 6; // colour type RGBA
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", packed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteChunk(Stream output, string type, byte[] data) {
			var chunk = new byte[data.Length + 12];
			WriteBigEndian(chunk, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
			Array.Copy(data, 0, chunk, 8, data.Length);
			WriteBigEndian(chunk, 8 + data.Length, Crc32(chunk, 4, data.Length + 4));
			output.Write(chunk, 0, chunk.Length);
		}

		static void WriteBigEndian(byte[] buffer, int at, uint value) {
			buffer[at] = (byte)(value >> 24);
			buffer[at + 1] = (byte)(value >> 16);
			buffer[at + 2] = (byte)(value >> 8);
			buffer[at + 3] = (byte)value;
		}

		// CRC-32 (polynomial 0xEDB88320) as PNG chunks use it.
		static uint Crc32(byte[] buffer, int start, int count) {
			uint crc = 0xFFFFFFFF;
			for (int i = start; i < start + count; i++) {
				crc ^= buffer[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}
	}

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth) {
			this.width = width;
			this.height = height;
			this.depth = depth;
			name = "";
		}

		public int depth { get; private set; }
	}
}
