/*
 * Renders a rectangular text area onto a graphics object by deriving an inner scene rectangle from
 * the area's size, borders and paddings, then painting the area's lines inside it. Lines hold
 * units (words, separators, images), and words hold bricks. Draw walks the lines top to bottom and
 * the units left to right, moving a pen by each unit's width plus extra width. One Helper instance
 * carries style and hyperlink state across every unit of a Draw call. ResetScene must run after
 * size, borders or paddings change, because Draw and ResidualHeight read the scene.
 */
using System;
using System.Drawing;
using Obmevel.PDF.Layout.Text.Blocks;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF.Layout.Text
{
    public class Area
    {
        /// <summary>
        /// Source of the Interval added between consecutive lines; Draw needs it set whenever the
        /// area holds more than one line.
        /// </summary>
        private Flow _flow;
        private LineCollection _lines;
        private float _left;
        private float _top;
        private float _width;
        private float _height;

        private Scene _scene;
        private Borders _borders;
        private Paddings _paddings;
        private System.Drawing.Color _backColor;
        private float _activeHeight;

        public Area()
        {
            _flow = null;
            _lines = new LineCollection();
            _left = 0.0f;
            _top = 0.0f;
            _width = 0.0f;
            _height = 0.0f;
            _scene = new Scene();
            _borders = new Borders();
            _paddings = new Paddings();
            _backColor = System.Drawing.Color.Transparent;
            _activeHeight = 0.0f;
        }

        #region Properties

        public Flow Flow
        {
            get { return _flow; }
            set { _flow = value; }
        }

        public LineCollection Lines
        {
            get { return _lines; }
        }

        public float Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public float Top
        {
            get { return _top; }
            set { _top = value; }
        }

        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public Scene Scene
        {
            get { return _scene; }
        }

        public float ActiveHeight
        {
            get { return _activeHeight; }
            set { _activeHeight = value; }
        }

        public float ResidualHeight
        {
            // Example: scene height 88 and ActiveHeight 60 give 28; the result is negative if
            // ActiveHeight exceeds the scene height.
            get { return _scene.Height - _activeHeight; }
        }

        public Borders Borders
        {
            get { return _borders; }
        }

        public Paddings Paddings
        {
            get { return _paddings; }
        }

        public System.Drawing.Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        public bool Empty
        {
            get
            {
                // Empty means only that no lines exist; size, background and borders are not
                // considered.
                if (_lines.Size == 0)
                    return true;
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Recomputes the scene from the current Width, Height, Borders and Paddings; setting those
        /// properties does not refresh the scene by itself.
        /// </summary>
        public void ResetScene()
        {
            // Each side is inset by half its border width plus its padding. Example: width 100,
            // left and right borders 2, paddings 5 give Left = 1 + 5 = 6 and Width = 100 - 1 - 1 -
            // 5 - 5 = 88; Top and Height follow the same rule.
            _scene.Left = _borders.Left.Width / 2 + _paddings.Left;
            _scene.Top = _borders.Top.Width / 2 + _paddings.Top;
            _scene.Width = _width - _borders.Left.Width / 2 - _borders.Right.Width / 2 - _paddings.Left - _paddings.Right;
            _scene.Height = _height - _borders.Top.Width / 2 - _borders.Bottom.Width / 2 - _paddings.Top - _paddings.Bottom;
        }

        /// <summary>
        /// Paints background, lines, then borders inside a saved clip, so borders lie over the
        /// content and nothing is drawn outside the area; the pen starts at the scene corner offset
        /// by Left and Top.
        /// </summary>
        public void Draw(Graphics graphics)
        {
            graphics.SaveClip(_left, _top, _width, _height);

            Block.DrawBackground(graphics, _left, _top, _width, _height, _backColor);

            if (_lines != null)
            {
                Utils.Helper helper = new Utils.Helper();
                float x = _left + _scene.Left;
                float y = _top + _scene.Top;

                for (int i = 0, j = _lines.Size; i < j; i++)
                {
                    Line line = _lines[i];
                    UnitCollection units = line.Units;
                    float ascent = line.Ascent;

                    x += line.Indent;

                    for (int k = 0, l = units.Size; k < l; k++)
                    {
                        Unit unit = units[k];

                        switch (unit.Type)
                        {
                            case UnitType.Word:
                                {
                                    Word word = (Word)unit;
                                    BrickCollection bricks = word.Bricks;
                                    Brick brick = null;
                                    float bx = x;
                                    // Line baseline: each brick is drawn from the baseline minus
                                    // its own ascent, so bricks of different ascents share one
                                    // baseline.
                                    float by = y + ascent;

                                    for (int m = 0, n = bricks.Size; m < n; m++)
                                    {
                                        brick = bricks[m];
                                        helper.Update(graphics, brick.Style, brick.Hyperlink);
                                        graphics.DrawSolidString(bx, by - brick.Ascent, brick.Text.Buffer, brick.Text.Size);
                                        bx += brick.Width;
                                    }

                                    // brick is the last brick here, or null for a word with no
                                    // bricks, which skips the extra-width step.
                                    if (brick != null)
                                    {
                                        float extraWidth = word.ExtraWidth;
                                        if (extraWidth > 0)
                                        {
                                            by -= brick.Ascent;
                                            // Moves the text position from the end of the last
                                            // brick across the extra width; the hyperlink area for
                                            // that gap uses the last brick's top and height and is
                                            // added only for units before ActiveCount.
                                            graphics.TextPosition(bx, by);
                                            graphics.ShiftTextPosition(extraWidth, 0);
                                            if ((helper.HyperlinkStarted) && (k < line.ActiveCount))
                                                graphics.HyperlinkArea(bx, by, extraWidth, brick.Height);
                                        }
                                    }
                                }
                                break;
                            case UnitType.Separator:
                                {
                                    Separator separator = (Separator)unit;

                                    // Separators at index ActiveCount or beyond lie past the
                                    // line's active part; for them underline and strikeout are
                                    // ended before the text position is moved across the
                                    // separator.
                                    if (k < line.ActiveCount)
                                    {
                                        helper.Update(graphics, separator.Style, separator.Hyperlink);
                                    }
                                    else
                                    {
                                        helper.Update(graphics, separator.Style, separator.Hyperlink);
                                        helper.EndUnderline(graphics);
                                        helper.EndStrikeout(graphics);
                                    }

                                    float tx = x;
                                    float ty = y + ascent - separator.Ascent;
                                    float tw = separator.Width;
                                    float th = separator.Height;
                                    float tex = separator.ExtraWidth;
                                    graphics.TextPosition(tx, ty);
                                    // Width and extra width are crossed together, e.g. width 4 and
                                    // extra width 2 move the position by 6.
                                    graphics.ShiftTextPosition(tw + tex, 0f);
                                    if ((helper.HyperlinkStarted) && (k < line.ActiveCount))
                                        graphics.HyperlinkArea(tx, ty, tw + tex, th);
                                }
                                break;
                            case UnitType.Image:
                                {
                                    Obmevel.PDF.Layout.Text.Blocks.Image image = (Obmevel.PDF.Layout.Text.Blocks.Image)unit;

                                    helper.Update(graphics, null, image.Hyperlink);
                                    float ix = x;
                                    // The image top is offset from the line top by the image's own
                                    // Ascent rather than placed from the line baseline.
                                    float iy = y + image.Ascent;
                                    float iw = image.Width;
                                    float ih = image.Height;

                                    if (image.Compressor == null)
                                        graphics.DrawImage(image.InternalImage, ix, iy, iw, ih);
                                    else
                                        graphics.DrawImage(image.InternalImage, image.Compressor, ix, iy, iw, ih);

                                    // Unlike words and separators, this hyperlink area is added
                                    // regardless of ActiveCount.
                                    if (helper.HyperlinkStarted)
                                        graphics.HyperlinkArea(ix, iy, iw, ih);
                                }
                                break;
                        }

                        // Every unit advances the pen by width plus extra width; a unit of any
                        // other Type draws nothing but still advances.
                        x += unit.Width;
                        x += unit.ExtraWidth;
                    }

                    x = _left + _scene.Left;
                    y += line.Height;

                    // Example: three lines of height 10 with interval 2 start at offsets 0, 12 and
                    // 24; no interval follows the last line.
                    if (i < j - 1)
                    {
                        y += _flow.Interval;
                    }
                }

                // Closes any hyperlink, underline or strikeout the helper still reports as
                // started, so none stays open past this area.
                if (helper.HyperlinkStarted)
                    graphics.EndHyperlink();
                if (helper.UnderlineStarted)
                    graphics.EndUnderline();
                if (helper.StrikeoutStarted)
                    graphics.EndStrikeout();
            }

            Block.DrawBorders(graphics, _left, _top, _width, _height, _borders);

            graphics.RestoreClip();
        }
    }
}
