/*
 * Holds a block of styled text and inline images as a flat list of atoms, then lays it out and
 * renders it. The AddContent overloads append char or image atoms and turn line breaks into '\r',
 * so only AddEOP yields a '\n' atom. Measure turns the atoms into word, separator and image units
 * through Utils.ComposeUnits, breaks them into lines with ComposeLines, sets the block height
 * unless it is fixed, and aligns the lines. Draw renders those cached lines, so Measure must run
 * first; after DropLayout no text is drawn until Measure runs again.
 */
using System;
using System.Drawing;
using Obmevel.PDF.Layout.Text.Atoms;
using Obmevel.PDF.Layout.Text.Blocks;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF.Layout.Text
{
  using Image = Obmevel.PDF.Layout.Text.Blocks.Image;
  using ImageCollection = Obmevel.PDF.Layout.Text.Blocks.ImageCollection;
  using Font = System.Drawing.Font;

  /// <summary>
  /// Implements IText on top of Block and uses the inherited _style, _width, _height,
  /// _heightIsFixed, _borders, _paddings and _backColor fields for content, layout and drawing.
  /// </summary>
  public class Text : Block, IText
  {
    /// <summary>
    /// Shared by every Text and by Utils wherever a style is null, so changing its members changes
    /// all text that falls back on it.
    /// </summary>
    private static Style _defaultStyle;
    /// <summary>
    /// One parser instance shared by all Text objects; AddRichContent hands it the block to fill.
    /// </summary>
    private static HTMLReader _htmlReader;

    // block attributes
    private TextAlignment _alignment;
    /// <summary>
    /// Extra vertical space between consecutive lines; Measure and Draw both add it between lines
    /// only, never after the last one.
    /// </summary>
    private float _interval;
    /// <summary>
    /// First applies to the first line only, while Left and Right narrow the width available to
    /// every line.
    /// </summary>
    private Indents _indents;

    // block content
    private AtomCollection _atoms;
    /// <summary>
    /// Null until Measure runs and again after DropLayout; Draw skips all text while it is null.
    /// </summary>
    private LineCollection _lines;

    static Text()
    {
      _defaultStyle = new Style();
      // Arial 12 with a black brush and pen is the fallback look for any atom or unit whose style
      // is null.
      _defaultStyle.Font = new Font("Arial", 12);
      _defaultStyle.Brush = new SolidBrush(Color.Black);
      _defaultStyle.Pen = new Pen(Color.Black, 1);
      _htmlReader = new HTMLReader();
    }

    public static Style DefaultStyle
    {
      get { return _defaultStyle; }
    }

    public static HTMLReader HTMLReader
    {
      get { return _htmlReader; }
    }

    /// <summary>
    /// Starts with left alignment, no interval, default indents and no layout, so Measure must run
    /// before Draw shows any text.
    /// </summary>
    public Text() : base()
    {
      _alignment = TextAlignment.Left;
      _interval = 0;
      _indents = new Indents();

      _atoms = new AtomCollection();
      _lines = null;
    }

    public TextAlignment Alignment
    {
      get { return _alignment; }
      set { _alignment = value; }
    }

    public float Interval
    {
      get { return _interval; }
      set { _interval = value; }
    }

    public Indents Indents
    {
      get { return _indents; }
    }

    public AtomCollection Atoms
    {
      get { return _atoms; }
    }

    public LineCollection Lines
    {
      get { return _lines; }
    }

    #region content

    public void AddContent(char ch)
    {
      AddContent(ch, _style, null);
    }

    public void AddContent(char ch, Style style)
    {
      AddContent(ch, style, null);
    }

    public void AddContent(char ch, Hyperlink hyperlink)
    {
      AddContent(ch, _style, hyperlink);
    }

    /// <summary>
    /// Every char overload ends here. A '\n' is stored as '\r', an end-of-line, so a paragraph end
    /// can only come from AddEOP.
    /// </summary>
    public void AddContent(char ch, Style style, Hyperlink hyperlink)
    {
      // A null style, including the inherited _style when it is unset, falls back to DefaultStyle.
      if (style == null) style = DefaultStyle;
      if (ch == '\n') ch = '\r';
      CharAtom atom = new CharAtom(ch, style, hyperlink);
      _atoms.Add(atom);
    }


    public void AddContent(char[] text)
    {
      AddContent(new string(text), _style, null);
    }

    public void AddContent(char[] text, Style style)
    {
      AddContent(new string(text), style, null);
    }

    public void AddContent(char[] text, Hyperlink hyperlink)
    {
      AddContent(new string(text), _style, hyperlink);
    }

    public void AddContent(char[] text, Style style, Hyperlink hyperlink)
    {
      AddContent(new string(text), style, hyperlink);
    }


    public void AddContent(string text)
    {
      AddContent(text, _style, null);
    }

    public void AddContent(string text, Style style)
    {
      AddContent(text, style, null);
    }

    public void AddContent(string text, Hyperlink hyperlink)
    {
      AddContent(text, _style, hyperlink);
    }

    public void AddContent(string text, Style style, Hyperlink hyperlink)
    {
      // A null string adds nothing, and an empty one adds nothing because the loop never runs.
      if (text == null) return;
      if (style == null) style = DefaultStyle;
      // The CRLF pair is collapsed first so it becomes one '\r' rather than two; then each lone
      // '\n' becomes '\r'. Example: "a\r\nb\nc" yields the atoms a, '\r', b, '\r', c.
      text = text.Replace("\r\n", "\r");
      text = text.Replace("\n", "\r");
      for (int i = 0, cnt = text.Length; i < cnt; i++)
      {
        char ch = text[i];
        CharAtom atom = new CharAtom(ch, style, hyperlink);
        _atoms.Add(atom);
      }
    }


    /// <summary>
    /// A width and height of 0 mean the image's own size is used when units are composed; the
    /// alignment defaults to Bottom.
    /// </summary>
    public void AddContent(System.Drawing.Image image)
    {
      AddContent(image, 0, 0, ImageAlignment.Bottom, null);
    }

    public void AddContent(System.Drawing.Image image, float width, float height)
    {
      AddContent(image, width, height, ImageAlignment.Bottom, null);
    }

    public void AddContent(System.Drawing.Image image, ImageAlignment alignment)
    {
      AddContent(image, 0, 0, alignment, null);
    }

    public void AddContent(System.Drawing.Image image, float width, float height, ImageAlignment alignment)
    {
      AddContent(image, width, height, alignment, null);
    }

    public void AddContent(System.Drawing.Image image, float width, float height, ImageAlignment alignment, Hyperlink hyperlink)
    {
      // No compressor is passed here, so Draw uses the plain DrawImage call for this image.
      ImageAtom atom = new ImageAtom(image, width, height, alignment, null, hyperlink);
      _atoms.Add(atom);
    }

    public void AddContent(System.Drawing.Image image, float width, float height, ImageAlignment alignment, ImageCompressor compressor, Hyperlink hyperlink)
    {
      ImageAtom atom = new ImageAtom(image, width, height, alignment, compressor, hyperlink);
      _atoms.Add(atom);
    }

    public void AddRichContent(char[] text)
    {
      AddRichContent(new string(text));
    }


    /// <summary>
    /// Parsing and atom creation are done by the shared HTMLReader, which receives this block as
    /// its target.
    /// </summary>
    public void AddRichContent(string text)
    {
      HTMLReader.Read(this, text);
    }

    /// <summary>
    /// Appends a '\n' atom, which ComposeUnits turns into an end-of-paragraph separator; it takes
    /// the inherited _style and no hyperlink.
    /// </summary>
    public void AddEOP()
    {
      CharAtom atom = new CharAtom('\n', _style);
      _atoms.Add(atom);
    }
    #endregion

    #region draw and measure

    /// <summary>
    /// Everything is clipped to the block rectangle; the background is painted first and the
    /// borders last, so the borders lie over the text.
    /// </summary>
    public override void Draw(Graphics graphics)
    {
      // draw block rect
      PointF tl = ClientToView(0, 0);
      float x = tl.X;
      float y = tl.Y;

      graphics.SaveClip(x, y, _width, _height);
      DrawBackground(graphics, x, y, _width, _height, _backColor);

      // draw lines
      if (_lines != null)
      {
        // A fresh Helper on each call means no underline, strikeout or hyperlink counts as open at
        // the start; anything still open after the last line is closed below.
        Utils.Helper helper = new Utils.Helper();

        // Half of each border width lies inside the block, so content starts after that half plus
        // the padding, matching the width Measure used.
        float px = _borders.Left.Width / 2 + _paddings.Left;
        float py = _borders.Top.Width / 2 + _paddings.Top;

        PointF topLeft = ClientToView(px, py);
        px = topLeft.X;
        py = topLeft.Y;

        for (int i = 0, cnt = _lines.Size; i < cnt; i++)
        {
          Line line = _lines[i];
          UnitCollection units = line.Units;
          float ascent = line.Ascent;

          // Indent comes from Align: the left indent or the centring or right offset, plus the
          // first-line indent where that applies.
          px += line.Indent;

          Unit unit;
          // After each unit the pen moves by its natural width plus any justification ExtraWidth
          // set by Align.
          for (int j = 0, drawCnt = units.Size; j < drawCnt; px += unit.Width, px += unit.ExtraWidth, j++)
          {
            unit = units[j];   // unit drawn

            switch (unit.Type)
            {
              case UnitType.Word:
                {
                  Word word = (Word)unit;
                  BrickCollection bricks = word.Bricks;
                  Brick lastBrick = null;
                  float bx = px;
                  // by is the line baseline; each brick is drawn with its top at the baseline
                  // minus its own ascent, so mixed font sizes share one baseline. Example: line
                  // ascent 14 and brick ascent 10 put the brick top at py + 4.
                  float by = py + ascent;

                  // draw bricks
                  for (int k = 0, brickCnt = bricks.Size; k < brickCnt; k++)
                  {
                    Brick brick = bricks[k];
                    lastBrick = brick;

                    // Switches font, brush, spacing, underline, strikeout and hyperlink only as
                    // far as this brick's style or hyperlink requires.
                    helper.Update(graphics, brick.Style, brick.Hyperlink);

                    graphics.DrawSolidString(bx, by - brick.Ascent, brick.Text.Buffer, brick.Text.Size);
                    bx += brick.Width;
                  }
                  // handle extra width
                  if (lastBrick != null)
                  {
                    // For a justification gap after a word no glyphs are drawn; only the text
                    // position is advanced, from the top of the last brick.
                    float extraWidth = word.ExtraWidth;
                    if (extraWidth > 0)
                    {
                      by -= lastBrick.Ascent;
                      graphics.TextPosition(bx, by);
                      graphics.ShiftTextPosition(extraWidth, 0);
                      // activate hyperlink area
                      if (helper.HyperlinkStarted && j < line.ActiveCount)
                      {
                        // Hyperlink areas are added only for active units, those up to the last
                        // non-separator unit of the line.
                        graphics.HyperlinkArea(bx, by, extraWidth, lastBrick.Height);
                      }
                    }
                  }
                } break;
              case UnitType.Separator:
                {
                  Separator separator = (Separator)unit;

                  // Separators at or past ActiveCount are trailing whitespace, so underline and
                  // strikeout are closed before the position moves over them.
                  if (j < line.ActiveCount)
                  {
                    helper.Update(graphics, separator.Style, separator.Hyperlink);
                  }
                  else
                  {
                    helper.Update(graphics, separator.Style, separator.Hyperlink);
                    helper.EndUnderline(graphics);
                    helper.EndStrikeout(graphics);
                  }

                  // draw whitespace
                  float sx = px;
                  // Whitespace is not drawn as glyphs; the text position is moved across its width
                  // plus extra width, starting at the separator's own top.
                  float sy = py + ascent - separator.Ascent;
                  float sw = separator.Width;
                  float sh = separator.Height;
                  float extraWidth = separator.ExtraWidth;
                  graphics.TextPosition(sx, sy);
                  graphics.ShiftTextPosition(sw + extraWidth, 0);
                  // activate hyperlink area
                  if (helper.HyperlinkStarted && j < line.ActiveCount)
                  {
                    graphics.HyperlinkArea(sx, sy, sw + extraWidth, sh);
                  }
                } break;
              case UnitType.Image:
                {
                  // draw images
                  Image image = (Image)unit;

                  // A null style makes the helper use DefaultStyle, so font, brush and decoration
                  // state follow the default style while the image is drawn.
                  helper.Update(graphics, null, image.Hyperlink);

                  float ix = px;
                  // For images, Ascent is the offset of the image top from the line top, set by
                  // Utils.AdjustLine, not a distance above the baseline.
                  float iy = py + image.Ascent;
                  float iw = image.Width;
                  float ih = image.Height;

                  if (image.Compressor == null)
                  {
                    graphics.DrawImage(image.InternalImage, ix, iy, iw, ih);
                  }
                  else
                  {
                    graphics.DrawImage(image.InternalImage, image.Compressor, ix, iy, iw, ih);
                  }
                  
                  // activate hyperlink area
                  if (helper.HyperlinkStarted)
                  {
                    graphics.HyperlinkArea(ix, iy, iw, ih);
                  }
                } break;
            }
          } // end for(int j...)

          // Return to the left content edge and move down one line, adding the interval only
          // between lines.
          px = topLeft.X;
          py += line.Height;
          if (i < cnt - 1)
          {
            py += _interval;
          }
        } // end for(int i...)

        // terminates active states if any
        if (helper.HyperlinkStarted)
        {
          // Closes states left open by the last unit so each start call on the graphics is matched
          // by an end.
          graphics.EndHyperlink();
        }
        if (helper.UnderlineStarted)
        {
          graphics.EndUnderline();
        }
        if (helper.StrikeoutStarted)
        {
          graphics.EndStrikeout();
        }
      }

      // draw border
      DrawBorders(graphics, x, y, _width, _height, _borders);

      graphics.RestoreClip();
    }

    public override void Measure(Graphics graphics)
    {
      // measure lines
      float width = _width - _borders.Left.Width / 2 - _borders.Right.Width / 2 - _paddings.Left - _paddings.Right;
      float height = 0;

      // Units are rebuilt from the atoms on every Measure, so content added since the last Measure
      // appears only after the next one.
      UnitCollection units = Utils.ComposeUnits(_atoms, graphics);
      _lines = ComposeLines(units, width, _indents.First, _indents.Left, _indents.Right);

      if (_lines != null)
      {
        for (int i = 0, cnt = _lines.Size; i < cnt; i++)
        {
          Line line = _lines[i];
          if (line != null)
          {
            height += line.Height;
          }
          if (i < cnt - 1)
          {
            height += _interval;
          }
        }
      }

      if (!_heightIsFixed)
      {
        _height = height + _borders.Top.Width / 2 + _borders.Bottom.Width / 2 + _paddings.Top + _paddings.Bottom;
      }

      // align lines
      Align();
    }
    #endregion

    /// <summary>
    /// Width that is already used counts the first indent on the first line, and ActiveWidth and
    /// ActiveCount stop at the last non-separator unit that fit, which is what Align relies on.
    /// </summary>
    internal static LineCollection ComposeLines(UnitCollection units, float width, float firstIndent, float leftIndent, float rightIndent)
    {
      LineCollection lines = new LineCollection();

      // Left and Right indents narrow the wrapping width, while the first indent counts as width
      // already taken on the first line.
      width -= leftIndent;
      width -= rightIndent;

      Line cline = new Line();
      cline.Width += firstIndent;
      cline.ActiveWidth = cline.Width;
      // bsize counts the units on the current line; asize holds the index of the last
      // non-separator unit that fit, so ActiveCount = asize + 1 covers the line up to it.
      int bsize = 0;
      int asize = 0;
      ImageCollection images = new ImageCollection();

      // compose lines
      int cnt = units.Size;
      for (int i = 0; i < cnt; i++)
      {
        Unit unit = units[i];
        cline.Width += unit.Width;

        // active range: from the beginning of line to the last non-separator text unit
        if (unit.Type != UnitType.Separator)
        {
          // Only non-separator units wrap, and only onto a line that already has units, so one
          // oversized unit stays alone on its line and trailing spaces may run past width.
          // Example: with width 100 and units word 40, space 5, word 40, space 5, word 30, the
          // last word would reach 120, so line one closes with width 90, ActiveWidth 85 and
          // ActiveCount 3.
          if (cline.Width > width && bsize > 0)
          {
            cline.Width -= unit.Width;
            cline.ActiveCount = asize + 1;
            Utils.AdjustLine(cline, images);
            lines.Add(cline);

            cline = new Line();
            // The overflowing unit begins the next line, which carries no first indent.
            cline.Width = unit.Width;
            cline.ActiveWidth = unit.Width;
            bsize = 0;
            asize = 0;
          }
          else
          {
            cline.ActiveWidth = cline.Width;
            asize = bsize;
          }
        }

        // Images do not raise height or ascent here; they are collected, and AdjustLine fits the
        // line to them when it closes.
        if (unit.Type == UnitType.Image)
        {
          images.Add(((Image)unit));
        }
        else
        {
          // update height
          if (cline.Height < unit.Height)
          {
            cline.Height = unit.Height;
          }

          // update ascent
          if (cline.Ascent < unit.Ascent)
          {
            cline.Ascent = unit.Ascent;
          }
        }

        cline.Units.Add(unit);
        bsize++;

        // check for word wrap (eol)
        if (unit is EOLSeparator)
        {
          // An end-of-line separator stays on its line, closes it and marks it Wrapped so Justify
          // leaves it ragged.
          cline.ActiveCount = asize + 1;
          cline.Wrapped = true;
          Utils.AdjustLine(cline, images);
          lines.Add(cline);

          cline = new Line();
          bsize = 0;
          asize = 0;
        }
      }

      // remain unit(s) to be composed a line
      if (cnt > 0)
      {
        // Any non-empty input ends with this line; if the last unit was an EOL, this final line
        // has no units. Empty input returns an empty collection.
        cline.ActiveCount = asize + 1;
        Utils.AdjustLine(cline, images);
        lines.Add(cline);
      }

      return lines;
    }

    /// <summary>
    /// Uses the same inner width as Measure and passes true for first and last, so the first line
    /// gets the first indent and the last line is never justified.
    /// </summary>
    public void Align()
    {
      float width = _width - _borders.Left.Width / 2 - _borders.Right.Width / 2 - _paddings.Left - _paddings.Right;
      Utils.Align(_lines, width, _indents, _alignment, true, true);
    }

    /// <summary>
    /// With the lines cleared, Draw renders no text until Measure composes them again.
    /// </summary>
    public override void DropLayout()
    {
      _lines = null;
      base.DropLayout();
    }
  }
}
