// Stand-in for EZ GUI's SpriteText: a text label. Inline colour tags, "RGBA(r, g, b, a)" (as Color.ToString()
// writes it) and "[#RRGGBBAA]", colour the characters after them and are not shown.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	const float CharWidth = 16f;
	static readonly Regex ColorTag = new Regex(@"RGBA\(([^)]*)\)|\[#([0-9A-Fa-f]{6}(?:[0-9A-Fa-f]{2})?)\]");

	public TextAsset font;
	public Color color = Color.white;

	[SerializeField]
	protected string text = "";

	string shown = "";
	Color[] charColors = new Color[0];
	bool hidden;

	protected virtual void Awake()
	{
		Parse();
	}

	public virtual string Text
	{
		get { return text; }
		set
		{
			text = value ?? "";
			Parse();
		}
	}

	/// <summary>The text as shown: colour tags taken out.</summary>
	public string DisplayText => shown;

	/// <summary>Colour of each shown character.</summary>
	public Color[] CharColors => charColors;

	public Color Color => color;

	/// <summary>
	/// Width here is a fixed 16 units for each character of the longest shown line, whatever the
	/// font; EZ GUI's SpriteText measures each character from its font and character size.
	/// </summary>
	public float TotalWidth
	{
		get
		{
			int longest = 0;
			foreach (string line in shown.Split('\n'))
			{
				longest = Mathf.Max(longest, line.Length);
			}
			return longest * CharWidth;
		}
	}

	public virtual void SetColor(Color c)
	{
		color = c;
		Parse();
	}

	public virtual void Hide(bool tf)
	{
		hidden = tf;
		if (renderer != null)
		{
			renderer.enabled = !tf;
		}
	}

	public bool IsHidden()
	{
		return hidden;
	}

	void Parse()
	{
		var sb = new StringBuilder();
		var colors = new List<Color>();
		Color current = color;
		int at = 0;
		foreach (Match m in ColorTag.Matches(text))
		{
			Append(sb, colors, text.Substring(at, m.Index - at), current);
			at = m.Index + m.Length;
			Color parsed;
			if (m.Groups[1].Success ? ParseRgba(m.Groups[1].Value, out parsed) : ParseHex(m.Groups[2].Value, out parsed))
			{
				current = parsed;
			}
			else
			{
				Append(sb, colors, m.Value, current);
			}
		}
		Append(sb, colors, text.Substring(at), current);
		shown = sb.ToString();
		charColors = colors.ToArray();
	}

	static void Append(StringBuilder sb, List<Color> colors, string s, Color c)
	{
		sb.Append(s);
		for (int i = 0; i < s.Length; i++)
		{
			colors.Add(c);
		}
	}

	static bool ParseRgba(string s, out Color c)
	{
		c = Color.white;
		string[] parts = s.Split(',');
		float[] v = new float[4];
		if (parts.Length != 4)
		{
			return false;
		}
		for (int i = 0; i < 4; i++)
		{
			if (!float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]))
			{
				return false;
			}
		}
		c = new Color(v[0], v[1], v[2], v[3]);
		return true;
	}

	static bool ParseHex(string s, out Color c)
	{
		uint n = uint.Parse(s, NumberStyles.HexNumber);
		if (s.Length == 6)
		{
			n = (n << 8) | 0xFF;
		}
		c = new Color((n >> 24) / 255f, ((n >> 16) & 0xFF) / 255f, ((n >> 8) & 0xFF) / 255f, (n & 0xFF) / 255f);
		return true;
	}
}
