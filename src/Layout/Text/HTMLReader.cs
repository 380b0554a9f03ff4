using System;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF.Layout.Text
{
	using Font = System.Drawing.Font;

	/// <summary>
	/// Turns HTML-like markup into styled content: text, b/strong, i/em, u, s/strike, font face/size/color,
	/// sup/sub, a href, br, p and entities; other tags are skipped.
	/// </summary>
	public class HTMLReader
	{
		private static readonly Regex _attribute = new Regex("([\\w-]+)\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))");
		// points of the font sizes 1 to 7
		private static readonly float[] _fontSizes = { 8, 10, 12, 14, 18, 24, 36 };

		// an open tag and the style and link it set
		private class Frame
		{
			public string Tag;
			public Style Style;
			public Hyperlink Hyperlink;
			public Frame Parent;
		}

		public void Read(IText text, string html)
		{
			Frame frame = new Frame();
			frame.Style = text.Style != null ? text.Style : Text.DefaultStyle;
			StringBuilder run = new StringBuilder();
			bool space = true;      // whitespace is dropped after a space or a line break
			bool lineStart = true;  // nothing written since the last line break
			bool paragraph = false; // a paragraph break waits for the next text

			for (int i = 0; i < html.Length; i++)
			{
				char ch = html[i];
				if (ch == '<')
				{
					int end = html.IndexOf('>', i);
					if (end < 0) end = html.Length;
					string tag = html.Substring(i + 1, end - i - 1);
					i = end;

					if (run.Length > 0)
					{
						text.AddContent(run.ToString(), frame.Style, frame.Hyperlink);
						run.Length = 0;
					}

					bool close = tag.StartsWith("/");
					int n = close ? 1 : 0;
					while (n < tag.Length && char.IsLetterOrDigit(tag[n])) n++;
					string name = tag.Substring(close ? 1 : 0, n - (close ? 1 : 0)).ToLowerInvariant();

					if (name == "br")
					{
						run.Append('\n');
						space = lineStart = true;
						paragraph = false;
					}
					else if (name == "p")
					{
						if (!lineStart) paragraph = space = true;
					}
					else if (close)
					{
						for (Frame f = frame; f.Parent != null; f = f.Parent)
						{
							if (f.Tag == name)
							{
								frame = f.Parent;
								break;
							}
						}
					}
					else
					{
						Frame open = Open(frame, name, tag);
						if (open != null) frame = open;
					}
					continue;
				}

				if (ch == ' ' || ch == '\t' || ch == '\r' || ch == '\n')
				{
					if (!space) run.Append(' ');
					space = true;
					continue;
				}

				if (ch == '&')
				{
					int semi = html.IndexOf(';', i);
					char decoded = semi > i ? Entity(html.Substring(i + 1, semi - i - 1)) : '\0';
					if (decoded != '\0')
					{
						ch = decoded;
						i = semi;
					}
				}
				if (paragraph) run.Append('\n');
				run.Append(ch);
				space = lineStart = paragraph = false;
			}

			if (run.Length > 0)
			{
				text.AddContent(run.ToString(), frame.Style, frame.Hyperlink);
			}
		}

		// the frame an opening tag starts, null for a tag that is skipped
		private static Frame Open(Frame parent, string name, string tag)
		{
			Style style = parent.Style;
			Hyperlink hyperlink = parent.Hyperlink;
			switch (name)
			{
				case "b":
				case "strong":
					style = Restyle(style, null, 0, FontStyle.Bold, null);
					break;
				case "i":
				case "em":
					style = Restyle(style, null, 0, FontStyle.Italic, null);
					break;
				case "u":
					style = Restyle(style, null, 0, FontStyle.Underline, null);
					break;
				case "s":
				case "strike":
					style = Restyle(style, null, 0, FontStyle.Strikeout, null);
					break;
				case "sup":
				case "sub":
					style = style.Clone();
					style.FontVariant = name == "sup" ? FontVariant.Superscript : FontVariant.Subscript;
					break;
				case "font":
					{
						string face = null;
						float size = 0;
						string color = null;
						foreach (Match m in _attribute.Matches(tag))
						{
							string value = Value(m);
							switch (m.Groups[1].Value.ToLowerInvariant())
							{
								case "face": face = value; break;
								case "color": color = value; break;
								case "size":
									{
										int number;
										if (int.TryParse(value, out number))
										{
											// +N and -N are relative to the default size 3
											if (value.StartsWith("+") || value.StartsWith("-")) number += 3;
											size = _fontSizes[Math.Max(1, Math.Min(7, number)) - 1];
										}
									} break;
							}
						}
						style = Restyle(style, face, size, 0, color);
					} break;
				case "a":
					hyperlink = null;
					foreach (Match m in _attribute.Matches(tag))
					{
						if (m.Groups[1].Value.ToLowerInvariant() == "href")
						{
							hyperlink = new Hyperlink(Value(m));
						}
					}
					break;
				default:
					return null;
			}
			Frame frame = new Frame();
			frame.Tag = name;
			frame.Style = style;
			frame.Hyperlink = hyperlink;
			frame.Parent = parent;
			return frame;
		}

		// the value of an attribute, entities decoded
		private static string Value(Match attribute)
		{
			string value = attribute.Groups[2].Value + attribute.Groups[3].Value + attribute.Groups[4].Value;
			return Regex.Replace(value, "&([#\\w]+);", delegate (Match m)
			{
				char ch = Entity(m.Groups[1].Value);
				return ch != '\0' ? ch.ToString() : m.Value;
			});
		}

		// a copy of the style with another face and size (when given), more font style flags and a colour (when given)
		private static Style Restyle(Style style, string face, float size, FontStyle add, string color)
		{
			Style result = style.Clone();
			LocalFont localFont = style.LocalFont;
			if (localFont != null)
			{
				result.LocalFont = new LocalFont(face != null ? face : localFont.Name, localFont.Style | add, size > 0 ? size : localFont.Size);
			}
			else
			{
				Font font = style.Font;
				result.Font = new Font(face != null ? face : font.Name, size > 0 ? size : font.SizeInPoints, font.Style | add);
			}
			if (color != null)
			{
				try
				{
					result.Brush = new SolidBrush(ColorTranslator.FromHtml(color));
				}
				catch (System.Exception)
				{
					// a colour that cannot be read keeps the current one (.NET Framework throws a plain Exception)
				}
			}
			return result;
		}

		// the char of an entity name (without & and ;), '\0' when unknown
		private static char Entity(string name)
		{
			switch (name)
			{
				case "amp": return '&';
				case "lt": return '<';
				case "gt": return '>';
				case "quot": return '"';
				case "apos": return '\'';
				case "nbsp": return '\u00A0';
			}
			int code;
			if (name.StartsWith("#x") || name.StartsWith("#X"))
			{
				if (int.TryParse(name.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out code)) return (char)code;
			}
			else if (name.StartsWith("#") && int.TryParse(name.Substring(1), out code))
			{
				return (char)code;
			}
			return '\0';
		}
	}
}
