/*
 * Carries the layout steps that Text uses. ComposeUnits turns atoms into word, separator and image
 * units, measured with the graphics font, and leaves that font set to the last style it measured.
 * AdjustLine fits a closed line's ascent and height to its images and places them vertically.
 * Align sets each line's indent or spreads extra width for justification. While lines are drawn,
 * Helper keeps the font and brush current and pairs the start and end calls for underline,
 * strikeout and hyperlinks across units.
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

  public class Utils
  {
    /// <summary>
    /// Its flags record which underline, strikeout and hyperlink runs it has started on the
    /// graphics, so each start is matched by exactly one end.
    /// </summary>
    public class Helper
    {
      private bool _hyperlinkStarted;
      private bool _underlineStarted;
      private bool _strikeoutStarted;
      /// <summary>
      /// The last hyperlink seen; it is compared by reference, so two equal but distinct objects
      /// count as a change.
      /// </summary>
      private Hyperlink _hyperlink;

      public Helper()
      {
        _hyperlinkStarted = false;
        _underlineStarted = false;
        _strikeoutStarted = false;
        _hyperlink = null;
      }

      public bool HyperlinkStarted
      {
        get { return _hyperlinkStarted; }
        set { _hyperlinkStarted = value; }
      }

      public bool UnderlineStarted
      {
        get { return _underlineStarted; }
        set { _underlineStarted = value; }
      }

      public bool StrikeoutStarted
      {
        get { return _strikeoutStarted; }
        set { _strikeoutStarted = value; }
      }

      public Hyperlink Hyperlink
      {
        get { return _hyperlink; }
        set { _hyperlink = value; }
      }

      /// <summary>
      /// A null style means DefaultStyle, and a local font takes precedence over the system font.
      /// </summary>
      public void Update(Graphics graphics, Style style, Hyperlink hyperlink)
      {
        if (style == null) style = Text.DefaultStyle;

        // update font
        LocalFont localFont = style.LocalFont;
        Font font           = style.Font;
        FontStyle fstyle    = FontStyle.Regular;

        if (style.FontVariant == FontVariant.None)
        {
          if (localFont != null)
          {
            graphics.LocalFont = localFont;
            fstyle = localFont.Style;
          }
          else
          {
            graphics.Font = font;
            fstyle = font.Style;
          }
        }
        else
        {
          // superscript or subscript
          if (localFont != null)
          {
            // Superscript and subscript use a font 5 units smaller, never below 1: size 12 becomes
            // 7, and size 4 becomes 1.
            float size = localFont.Size - 5;
            if (size <= 0) size = 1;
            graphics.LocalFont = new LocalFont(localFont.Name, localFont.Style, size);
            fstyle = localFont.Style;
          }
          else
          {
            float size = font.Size - 5;
            if (size <= 0) size = 1;
            graphics.Font = new Font(font.Name, size, font.Style);
            fstyle = font.Style;
          }
        }

        // update underline
        if ((fstyle & FontStyle.Underline) == FontStyle.Underline)
        {
          if (_underlineStarted == false)
          {
            graphics.StartUnderline();
            _underlineStarted = true;
          }
        }
        else if (_underlineStarted == true)
        {
          graphics.EndUnderline();
          _underlineStarted = false;
        }

        // update strikeout
        if ((fstyle & FontStyle.Strikeout) == FontStyle.Strikeout)
        {
          if (_strikeoutStarted == false)
          {
            graphics.StartStrikeout();
            _strikeoutStarted = true;
          }
        }
        else if (_strikeoutStarted == true)
        {
          graphics.EndStrikeout();
          _strikeoutStarted = false;
        }

        // update hyperlink
        if (_hyperlink != hyperlink)
        {
          _hyperlink = hyperlink;

          if (_hyperlinkStarted == true)
          {
            graphics.EndHyperlink();
            _hyperlinkStarted = false;
          }

          if (_hyperlink != null)
          {
            graphics.StartHyperlink(_hyperlink.HRef);
            _hyperlinkStarted = true;
          }
        }

        // misc
        graphics.Brush      = style.Brush;
        graphics.CharSpacing= style.CharSpacing;
      }

      /// <summary>
      /// Closes an open underline without touching the font; Text.Draw uses it for trailing
      /// separators.
      /// </summary>
      public void EndUnderline(Graphics graphics)
      {
        if (_underlineStarted)
        {
          graphics.EndUnderline();
          _underlineStarted = false;
        }
      }

      public void EndStrikeout(Graphics graphics)
      {
        if (_strikeoutStarted)
        {
          graphics.EndStrikeout();
          _strikeoutStarted = false;
        }
      }
    } // end Helper

    // convert atoms to units
    public static UnitCollection ComposeUnits(AtomCollection atoms, Graphics graphics)
    {
      // Consecutive characters form one Word, a new Brick starts inside it whenever the style or
      // hyperlink changes, and any separator or image ends the word. Example: 'ab' in style S1,
      // 'c' in S2, a space, then 'd' give Word[brick 'ab', brick 'c'], SpaceSeparator, Word[brick
      // 'd'].
      UnitCollection units = new UnitCollection();

      // temporary variables
      Word cword = null;  // current word unit
      Brick cbrick = null;  // current word brick
      float cascent = 0;    // ascent of current char
      float cdescent = 0;   // descent of current char
      float cheight = 0;    // height of current char
      Style cstyle = null;  // style of current char
      Hyperlink chyperlink = null;  // hyperlink of current char

      // parse atoms
      for (int i = 0, cnt = atoms.Size; i < cnt; i++)
      {
        Atom atom = atoms[i];

        switch (atom.Type)
        {
          case AtomType.Char:
            {
              CharAtom charAtom = (CharAtom)atom;
              bool ncBrick = false;

              // update active style if any
              if (cstyle != charAtom.Style)
              {
                // Metrics are read only when the style object changes, so runs in one style reuse
                // them and keep the graphics font that CharWidth measures with.
                ncBrick = true;
                cstyle = charAtom.Style;
                if (cstyle == null) cstyle = Text.DefaultStyle;

                LocalFont localFont = cstyle.LocalFont;
                Font font           = cstyle.Font;

                if (localFont != null) graphics.LocalFont = localFont;
                else graphics.Font = font;
                graphics.CharSpacing = cstyle.CharSpacing;

                // Metrics are read from the full-size font, before any superscript or subscript
                // reduction; cheight stays that full height.
                FontMetrics metrics = graphics.FontMetrics;
                cascent             = metrics.Ascent;
                cdescent            = metrics.Descent;
                cheight             = metrics.Height;

                if (cstyle.FontVariant != FontVariant.None)
                {
                  // superscript or subscript

                  if (localFont != null)
                  {
                    float size = localFont.Size - 5;
                    if (size <= 0) size = 1;
                    graphics.LocalFont = new LocalFont(localFont.Name, localFont.Style, size);
                  }
                  else
                  {
                    float size = font.Size - 5;
                    if (size <= 0) size = 1;
                    graphics.Font = new Font(font.Name, size, font.Style);
                  }
                  // For a subscript the ascent becomes the reduced font's height minus the full
                  // font's descent, which is smaller than the full ascent a superscript keeps, so
                  // the brick top sits lower.
                  if (cstyle.FontVariant == FontVariant.Subscript)
                  {
                    cascent = graphics.FontMetrics.Height - cdescent;
                  }
                }
              }

              // text measurement

              float width = graphics.CharWidth(charAtom.Char);
              Separator cseparator = null;

              // The width was measured with the current graphics font, the reduced one for super-
              // and subscripts; only space, tab, '\r' and '\n' become separators.
              switch (charAtom.Char)
              {
                case ' ':   // whitespace
                  {
                    cseparator = new SpaceSeparator();          
                  } break;
                case '\t':  // tab
                  {
                    cseparator = new TabSeparator();
                  } break;
                case '\r':  // eol
                  {
                    cseparator = new EOLSeparator();
                  } break;
                case '\n':  // eop
                  {
                    cseparator = new EOPSeparator();
                  } break;
              }

              if (cseparator != null)
              {
                // Separators take this char's hyperlink and the current metrics, and chyperlink is
                // updated so the next word's first char is compared against it.
                chyperlink = charAtom.Hyperlink;
                cseparator.Width = width;
                cseparator.Height = cheight;
                cseparator.Ascent = cascent;
                cseparator.Style = cstyle;
                cseparator.Hyperlink = chyperlink;

                switch (cseparator.Subtype)
                {
                  case SeparatorType.Space: // whitespace
                    {
                      // A non-zero WordSpacing replaces the measured space width rather than
                      // adding to it; TabSpacing below does the same for tabs.
                      if (cstyle.WordSpacing != 0)
                      {
                        cseparator.Width = cstyle.WordSpacing;
                      }
                    } break;
                  case SeparatorType.Tab:  // tab
                    {
                      if (cstyle.TabSpacing != 0)
                      {
                        cseparator.Width = cstyle.TabSpacing;
                      }
                    } break;
                  case SeparatorType.EOL:  // eol
                    {
                      // a usual, non-zero width for visibility
                      cseparator.Width = 10;
                    } break;
                  case SeparatorType.EOP:  // eop
                    {
                      // a usual, non-zero width for visibility
                      cseparator.Width = 10;
                    } break;
                }

                units.Add(cseparator);

                // Clearing the word forces the next character to open a new Word.
                cword   = null;
                cbrick  = null;
                continue;

              } // end separator

              // new word brick needed if any below
              // 1) no word basket existed
              // 2) char style changed
              // 3) hyperlink changed
              if (cword == null || ncBrick || chyperlink != charAtom.Hyperlink)
              {
                // Hyperlinks are compared by reference. When no word is open, a Word is created
                // and added to units before its first brick, and its ascent and height grow to
                // those of its tallest brick.
                chyperlink = charAtom.Hyperlink;
                if (cword == null)
                {
                  cword = new Word();
                  units.Add(cword);
                }

                // new word brick
                cbrick = new Brick();
                cbrick.Ascent = cascent;
                cbrick.Height = cheight;
                cbrick.Style  = cstyle;
                cbrick.Hyperlink = chyperlink;

                // update word ascent and heihgt
                if (cword.Ascent < cascent) cword.Ascent = cascent;
                if (cword.Height < cheight) cword.Height = cheight;

                // insert word brick
                cword.Bricks.Add(cbrick);
              }

              // update word width and brick width
              cword.Width += width;
              // A word's width is the sum of its char widths; ExtraWidth is left to Align.
              cbrick.Width += width;

              // append char to internal text
              cbrick.Text.Add(charAtom.Char);
            } break;
          case AtomType.Image:
            {
              ImageAtom iatom   = (ImageAtom)atom;
              Image image       = new Image();
              // An image takes the atom's hyperlink and ends any open word; a requested width or
              // height that is not positive falls back to the source image's own size.
              chyperlink        = iatom.Hyperlink;

              // dimension
              if (iatom.Width > 0)
              {
                image.Width = iatom.Width;
              }
              else
              {
                image.Width = iatom.InternalImage.Width;
              }
              if (iatom.Height > 0)
              {
                image.Height = iatom.Height;
              }
              else
              {
                image.Height = iatom.InternalImage.Height;
              }
              image.Ascent = 0; // image's ascent is determined in AdjustLine() method
              image.Hyperlink = chyperlink;

              // internal image
              image.InternalImage = iatom.InternalImage;
              image.Alignment = iatom.Alignment;
              image.Compressor = iatom.Compressor;

              units.Add(image);

              cword   = null;
              cbrick  = null;
            } break;
        }
      }

      return units;
    }

    // adjusting ascent of images in a line
    public static void AdjustLine(Line line, ImageCollection images)
    {
      // no images to adjust
      if (images.Size == 0) return;

      // determine line ascent from images
      float iheight = 0;  // height of max images
      float iascent = 0;  // ascent of line via images

      // If every image is shorter than the text ascent, the images fit above the baseline and the
      // line keeps its ascent. Otherwise the ascent grows: a Bottom image needs its full height, a
      // Middle one the average of its height and the text ascent, and a Top one adds nothing.
      for (int i = 0, cnt = images.Size; i < cnt; i++)
      {
        Image image = images[i];
        if (iheight < image.Height)
        {
          iheight = image.Height;
        }
      }

      if (iheight < line.Ascent)
      {
        iheight = line.Ascent;
        iascent = line.Ascent;
      }
      else
      {
        for (int i = 0, cnt = images.Size; i < cnt; i++)
        {
          Image image = images[i];
          float ia = 0;

          switch (image.Alignment)
          {
            case ImageAlignment.Middle:     // middle
              {
                ia = (iheight + line.Ascent) / 2;
              } break;
            case ImageAlignment.Bottom:     // bottom
              {
                ia = iheight;
              } break;
          }

          if (iascent < ia) iascent = ia;
        }
      }

      // The text descent is kept below the baseline, so the height grows when the raised ascent
      // plus this descent exceeds it. Example: ascent 10, height 14 and one 30-high Bottom image
      // give ascent 30, height 34 and an image top offset of 0.
      float oldDescent = line.Height - line.Ascent;

      // update line ascent and height
      if (line.Ascent < iascent) line.Ascent = iascent;
      if (line.Height < iheight) line.Height = iheight;

      if (line.Ascent + oldDescent > line.Height)
      {
        line.Height = line.Ascent + oldDescent;
      }

      // adjust ascent of images by alignment in the line
      for (int i = 0, cnt = images.Size; i < cnt; i++)
      {
        Image image = images[i];

        // Ascent is stored as the offset of the image top from the line top within a band iheight
        // tall: Top 0, Middle centred, Bottom flush with its lower edge. Example: ascent 10 and a
        // 6-high Bottom image give iheight 10 and offset 4, so the image sits on the baseline.
        switch (image.Alignment)
        {
          case ImageAlignment.Top:  // top
            {
              image.Ascent = 0;
            } break;
          case ImageAlignment.Middle:  // middle
            {
              image.Ascent = (iheight - image.Height) / 2;
            } break;
          case ImageAlignment.Bottom:  // bottom
            {
              image.Ascent = iheight - image.Height;
            } break;
        }

        if (image.Ascent < 0) image.Ascent = 0;
      }

      // done
      images.Clear();
    }

    // alignment lines with given alignment and width info
    public static void Align(LineCollection lines, float width, Indents indents, TextAlignment alignment, bool first, bool last)
    {
      // Null or empty lines leave nothing to do; otherwise ExtraWidth on every unit is reset
      // first, so aligning again never stacks justification.
      if (lines == null) return;
      if (lines.Size == 0) return;

      // reset extra width
      for (int i = 0, cnt = lines.Size; i < cnt; i++)
      {
        Line line          = lines[i];
        UnitCollection units  = line.Units;
        for (int j = 0, ucnt = units.Size; j < ucnt; j++)
        {
          Unit unit = units[j];
          unit.ExtraWidth = 0;
        }
      }

      // do aligning
      width -= indents.Left;
      // Left and Right indents narrow the width, while the first indent is added to the first line
      // only when first is true.
      width -= indents.Right;

      switch (alignment)
      {
        case TextAlignment.Left:
          {
            // plain case
            for (int i = 0, cnt = lines.Size; i < cnt; i++)
            {
              Line line = lines[i];
              line.Indent = indents.Left;
              if (first && i == 0) line.Indent += indents.First;
            }
          } break;
        case TextAlignment.Center:
          {
            // update indents
            for (int i = 0, cnt = lines.Size; i < cnt; i++)
            {
              Line line = lines[i];
              // Example: width 200 after indents, ActiveWidth 120 and left indent 10 give indent
              // 50.
              line.Indent = (width - line.ActiveWidth) / 2 + indents.Left;
              if (first && i == 0) line.Indent += indents.First;
            }
          } break;
        case TextAlignment.Right:
          {
            // update indent
            for (int i = 0, cnt = lines.Size; i < cnt; i++)
            {
              Line line = lines[i];
              // The active part ends at width plus the left indent; trailing separators beyond it
              // may overflow. On the first line, ActiveWidth includes the first indent, so adding
              // First back keeps that line's end at the same edge.
              line.Indent = width - line.ActiveWidth + indents.Left;
              if (first && i == 0) line.Indent += indents.First;
            }
          } break;
        case TextAlignment.Justify:
          {
            // update extra width
            int i = 0;
            // i is incremented before the checks, so i == lines.Size marks the last line and i ==
            // 1 marks the first.
            while (i < lines.Size)
            {
              Line line = lines[i];
              i++;

              // continue directly if no need to justify
              if (line.Wrapped)
              {
                // ended with an eol (wrapped), not to be justified
              }
              else
              {
                // last line of a text, not to be justified
                if (!(last && i == lines.Size))
                {
                  // Reached only for lines that were closed by overflow, or for the last line when
                  // last is false.
                  UnitCollection units    = line.Units;
                  int asize               = line.ActiveCount;
                  asize--;

                  // inc width of fore units incrementally
                  if (asize > 0)
                  {
                    // The shortfall is split evenly among the units before the last active one.
                    // Example: width 100, ActiveWidth 85 and ActiveCount 3 give 7.5 each to units
                    // 0 and 1, so the third unit ends at 100; with ActiveCount 1 nothing is added.
                    float incWidth          = (width - line.ActiveWidth) / asize;
                    
                    for (int j = 0; j < asize; j++)
                    {
                      Unit unit       = units[j];
                      unit.ExtraWidth = incWidth;              
                    }
                  }
                }
              }

              // update indets
              line.Indent = indents.Left;
              if (first && i == 1) line.Indent += indents.First;
            }
          } break;
      }
    }
  }
}
