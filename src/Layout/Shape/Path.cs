/*
 * Builds a vector path as a list of MoveTo, LineTo, CurveTo and ClosePath commands and replays
 * them into Graphics. The MoveTo, LineTo, CurveTo and ClosePath methods append commands in call
 * order, and that order is the drawing order. Location scans the commands for a bounding box, and
 * Draw opens a shape in fill or stroke mode, issues each command shifted by the view position of
 * the site origin, and closes the shape. Any shape opened in Draw ends with EndShape.
 */
using System.Drawing;

namespace Obmevel.PDF.Layout.Shape
{
    public class Path : Element
    {
        #region Private fields

        /// <summary>
        /// Ordered command list; the order of the entries is the order in which segments are drawn.
        /// </summary>
        private Commands.CommandCollection _content;

        #endregion

        public Path()
        {
            _content = new Commands.CommandCollection();
        }

        #region Public properties

        public Commands.CommandCollection Content
        {
            get
            {
                return _content;
            }
        }

        #endregion

        #region Public methods

        public void MoveTo(float x, float y)
        {
            Commands.MoveTo command = new Commands.MoveTo(x, y);
            _content.Add(command);
        }

        public void LineTo(float x, float y)
        {
            Commands.LineTo command = new Commands.LineTo(x, y);
            _content.Add(command);
        }

        public void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3)
        {
            Commands.CurveTo command = new Commands.CurveTo(x1, y1, x2, y2, x3, y3);
            _content.Add(command);
        }

        public void ClosePath()
        {
            Commands.ClosePath command = new Commands.ClosePath();
            _content.Add(command);
        }

        public override Location Location
        {
            get
            {
                // Stays true until the first command with coordinates, which sets min and max
                // together so that the zero defaults never take part. With no such command,
                // Location is (0, 0, 0, 0).
                bool init = true;
                float minX = 0f;
                float minY = 0f;
                float maxX = 0f;
                float maxY = 0f;

                float x = 0f;
                float y = 0f;

                for (int i = 0, li = _content.Size; i < li; i++)
                {
                    bool coords = false;
                    Commands.Command command = _content[i];

                    switch (command.Type)
                    {
                        case Commands.CommandType.MoveTo:
                            Commands.MoveTo mt = (Commands.MoveTo)command;
                            x = mt.X;
                            y = mt.Y;
                            coords = true;
                            break;
                        case Commands.CommandType.LineTo:
                            Commands.LineTo lt = (Commands.LineTo)command;
                            x = lt.X;
                            y = lt.Y;
                            coords = true;
                            break;
                        // Only a curve's end point counts. Its control points (X1, Y1, X2, Y2) are
                        // left out, so a bulging curve can extend past the reported box.
                        case Commands.CommandType.CurveTo:
                            Commands.CurveTo ct = (Commands.CurveTo)command;
                            x = ct.X3;
                            y = ct.Y3;
                            coords = true;
                            break;
                    }

                    // ClosePath and any other command type set no coordinates and leave the box
                    // unchanged.
                    if (coords)
                    {
                        if (init)
                        {
                            minX = x;
                            minY = y;
                            maxX = minX;
                            maxY = minY;
                            init = false;
                        }
                        else
                        {
                            if (minX > x)
                            {
                                minX = x;
                            }
                            if (minY > y)
                            {
                                minY = y;
                            }
                            if (maxX < x)
                            {
                                maxX = x;
                            }
                            if (maxY < y)
                            {
                                maxY = y;
                            }
                        }
                    }

                }

                // Example: MoveTo(2,8), LineTo(10,3) and CurveTo ending at (5,12) give min (2,3)
                // and max (10,12), so width 8 and height 9.
                float width = maxX - minX;
                float height = maxY - minY;

                return new Location(minX, minY, width, height, _rotationAngle, _rotationBase);
            }
        }

        public override void Draw(Graphics graphics)
        {
            // The site origin in view coordinates, added to every command point.
            PointF p = _site.SiteToView(0f, 0f);
            float x = p.X;
            float y = p.Y;

            bool shape = false;
            // Fill takes priority: with both flags set, the shape opens in Fill mode using the
            // style pen.
            if (_fill)
            {
                if (_stroke)
                {
                    graphics.Pen = _style.Pen;
                }
                else
                {
                    // With stroke off, a transparent pen replaces the style pen before filling.
                    graphics.Pen = new Pen(Color.Transparent);
                }
                graphics.Brush = _style.Brush;
                graphics.StartShape(PaintMode.Fill);
                shape = true;
            }
            if (!_fill && _stroke)
            {
                graphics.Pen = _style.Pen;
                graphics.StartShape(PaintMode.Stroke);
                shape = true;
            }

            // When both flags are off, no shape is opened and the commands are not replayed.
            if (shape)
            {
                for (int i = 0, li = _content.Size; i < li; i++)
                {
                    Commands.Command command = _content[i];
                    switch (command.Type)
                    {
                        case Commands.CommandType.MoveTo:
                            Commands.MoveTo mt = (Commands.MoveTo)command;
                            graphics.MoveTo(mt.X + x, mt.Y + y);
                            break;
                        case Commands.CommandType.LineTo:
                            Commands.LineTo lt = (Commands.LineTo)command;
                            graphics.LineTo(lt.X + x, lt.Y + y);
                            break;
                        case Commands.CommandType.CurveTo:
                            Commands.CurveTo ct = (Commands.CurveTo)command;
                            // All three curve points are shifted by the same origin offset.
                            graphics.CurveTo(ct.X1 + x, ct.Y1 + y, ct.X2 + x, ct.Y2 + y, ct.X3 + x, ct.Y3 + y);
                            break;
                        case Commands.CommandType.ClosePath:
                            graphics.ClosePath();
                            break;
                    }
                }
                // Closes the shape opened by StartShape above, after every command has been
                // issued.
                graphics.EndShape();
            }
        }

        #endregion
    }
}
