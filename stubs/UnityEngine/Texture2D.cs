// Part of the stand-in for the Unity engine (UnityEngine): textures keep their pixels in an array; PNG (8-bit) encode/decode.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture() { Resources.Track(this); }

		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) { Resize(width, height); }

		void Resize(int w, int h)
		{
			width = Math.Max(w, 1);
			height = Math.Max(h, 1);
			pixels = new Color[width * height];
		}

		/// <summary>
		/// This always clamps coordinates to the edge. Unity's public GetPixel follows the
		/// texture's wrap mode instead, which can repeat.
		/// </summary>
		Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() => (Color[])pixels.Clone();
		internal void OwnPixels() => pixels = (Color[])pixels.Clone();
		/// <summary>
		/// A colors array of the wrong length is accepted here, and only the overlapping part is
		/// copied. Unity rejects an array smaller than width times height.
		/// </summary>
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public Color32[] GetPixels32() => Array.ConvertAll(pixels, c => (Color32)c);
		/// <summary>
		/// There is no GPU copy to update here, so this does nothing. Unity uploads the changed
		/// pixels in Apply.
		/// </summary>
		public void Apply(bool updateMipmaps) { }

		// u, v in 0..1, bilinear between texel centres, clamped
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			float fx = x - x0, fy = y - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(a, b, fy);
		}

		// PNG rows run top to bottom; Unity's pixel rows run bottom to top.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < width; x++) { Color32 c = pixels[y * width + x]; z.Write(new[] { c.r, c.g, c.b, c.a }); }
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] ihdr = new byte[13];
			BE(ihdr, 0, width); BE(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Decodes non-interlaced 8-bit grey/RGB/RGBA PNGs; other data leaves a blank texture (of the PNG's size if known).
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is read here, and anything else returns false. Unity's LoadImage also
			// decodes JPG.
			if (data == null || data.Length < 33 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			int w = RBE(data, 16), h = RBE(data, 20), depth = data[24], type = data[25];
			Resize(w, h);
			int bpp = type == 6 ? 4 : type == 2 ? 3 : type == 4 ? 2 : type == 0 ? 1 : 0;
			if (depth != 8 || bpp == 0 || data[28] != 0) return true;
			MemoryStream idat = new MemoryStream();
			for (int p = 8; p + 8 <= data.Length;)
			{
				int len = RBE(data, p);
				string t = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
				if (t == "IDAT") idat.Write(data, p + 8, len);
				p += 12 + len;
			}
			idat.Position = 0;
			MemoryStream plain = new MemoryStream();
			try { using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(plain); }
			catch (InvalidDataException) { return true; }
			byte[] s = plain.ToArray();
			int stride = w * bpp;
			byte[] prev = new byte[stride], cur = new byte[stride];
			for (int row = 0; row < h && (row + 1) * (stride + 1) <= s.Length; row++)
			{
				int f = s[row * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0, x = s[row * (stride + 1) + 1 + i];
					int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
					cur[i] = (byte)(x + (f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0));
				}
				for (int px = 0; px < w; px++)
				{
					int o = px * bpp;
					byte r = cur[o], g = bpp >= 3 ? cur[o + 1] : r, bl = bpp >= 3 ? cur[o + 2] : r, al = bpp == 4 ? cur[o + 3] : bpp == 2 ? cur[o + 1] : (byte)255;
					pixels[(h - 1 - row) * w + px] = new Color32(r, g, bl, al);
				}
				byte[] tmp = prev; prev = cur; cur = tmp;
			}
			return true;
		}

		static int RBE(byte[] b, int o) => b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3];
		static void BE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] body)
		{
			byte[] head = new byte[8];
			BE(head, 0, body.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte[] part in new[] { head, body })
				for (int i = part == head ? 4 : 0; i < part.Length; i++)
				{
					crc ^= part[i];
					for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
				}
			byte[] tail = new byte[4];
			BE(tail, 0, (int)~crc);
			s.Write(head); s.Write(body); s.Write(tail);
		}
	}
}
