/*
 * Base of each laid-out unit: a Block with a Type tag set by subclass constructors, plus extra
 * width and height beyond its own size.
 */
using System;

namespace Obmevel.PDF.Layout.Text.Blocks
{
    public class Unit : Block
    {
        protected UnitType _type;
        protected float _extraWidth;
        protected float _extraHeight;

        public Unit()
        {
            _type = UnitType.Default;
            _extraWidth = 0;
            _extraHeight = 0;
        }

        #region Properties

        public UnitType Type
        {
            get { return _type; }
        }

        public float ExtraWidth
        {
            // Area.Draw advances the pen by Width plus ExtraWidth after each unit, so extra width
            // widens the gap after the unit.
            get { return _extraWidth; }
            set { _extraWidth = value; }
        }

        public float ExtraHeight
        {
            get { return _extraHeight; }
            set { _extraHeight = value; }
        }

        #endregion
    }
}
