/*
 * Defines the document catalog object and the page-mode values it can carry. Catalog holds
 * references to the pages object, outlines, viewer preferences and metadata, all null until set
 * through properties. WriteBody turns them into a dictionary of Type Catalog. Each optional entry
 * appears only when its field is non-null.
 */
namespace Obmevel.PDF
{
    using System;

    /// <summary>
    /// Declared as flags, but WriteBody recognises only the four single values. A combination such
    /// as UseOutlines | UseThumbs (value 3) matches no case and produces no PageMode entry.
    /// </summary>
    [Flags]
    public enum CatalogPageMode
    {
        UseNone = 0,
        UseOutlines = 1,
        UseThumbs = 2,
        FullScreen = 4
    }

    public class Catalog : Object
    {
        private Obmevel.PDF.Pages _pages;
        private Obmevel.PDF.Outline _outlines;
        private CatalogPageMode _pageMode;
        private Obmevel.PDF.ViewerPreferences _vp;
        private Obmevel.PDF.Metadata _metadata;

        /// <summary>
        /// The default page mode is UseNone, and WriteBody still writes it out explicitly.
        /// </summary>
        public Catalog()
            : this(CatalogPageMode.UseNone)
        {
        }

        public Catalog(CatalogPageMode pageMode)
        {
            _pages = null;
            _outlines = null;
            _pageMode = pageMode;
            _vp = null;
            _metadata = null;
        }

        public Obmevel.PDF.Pages Pages
        {
            get { return _pages; }
            set { _pages = value; }
        }

        public Obmevel.PDF.Outline Outlines
        {
            get { return _outlines; }
            set { _outlines = value; }
        }

        public CatalogPageMode PageMode
        {
            get { return _pageMode; }
            set { _pageMode = value; }
        }

        public Obmevel.PDF.ViewerPreferences ViewerPreferences
        {
            get { return _vp; }
            set { _vp = value; }
        }

        public Obmevel.PDF.Metadata Metadata
        {
            get { return _metadata; }
            set { _metadata = value; }
        }

        // WriteBody
        protected override void WriteBody(Obmevel.PDF.Utils.IOutputStream stream)
        {
            Obmevel.PDF.Atoms.Dictionary dictionary =
                new Obmevel.PDF.Atoms.Dictionary();
            dictionary.WrapBound = 1;
            Obmevel.PDF.Atoms.Dictionary.EntryCollection dict = dictionary.Content;
            dict.Add(new Obmevel.PDF.Atoms.Name("Type"),
                     new Obmevel.PDF.Atoms.Name("Catalog"));
            // Pages is added unconditionally, unlike Outlines, ViewerPreferences and Metadata
            // below, which are skipped when null.
            dict.Add(new Obmevel.PDF.Atoms.Name("Pages"),
                     new Obmevel.PDF.Atoms.Reference(_pages));
            if (_outlines != null)
            {
                dict.Add(new Obmevel.PDF.Atoms.Name("Outlines"),
                         new Obmevel.PDF.Atoms.Reference(_outlines));
            }
            // Each case maps one enum value to the PDF name with the same spelling; any other
            // value adds nothing.
            switch (_pageMode)
            {
            case CatalogPageMode.UseNone:
                dict.Add(new Obmevel.PDF.Atoms.Name("PageMode"),
                         new Obmevel.PDF.Atoms.Name("UseNone"));
                break;
            case CatalogPageMode.UseOutlines:
                dict.Add(new Obmevel.PDF.Atoms.Name("PageMode"),
                         new Obmevel.PDF.Atoms.Name("UseOutlines"));
                break;
            case CatalogPageMode.UseThumbs:
                dict.Add(new Obmevel.PDF.Atoms.Name("PageMode"),
                         new Obmevel.PDF.Atoms.Name("UseThumbs"));
                break;
            case CatalogPageMode.FullScreen:
                dict.Add(new Obmevel.PDF.Atoms.Name("PageMode"),
                         new Obmevel.PDF.Atoms.Name("FullScreen"));
                break;
            }
            if (_vp != null)
            {
                dict.Add(new Obmevel.PDF.Atoms.Name("ViewerPreferences"),
                         new Obmevel.PDF.Atoms.Reference(_vp));
            }
            if (_metadata != null)
            {
                dict.Add(new Obmevel.PDF.Atoms.Name("Metadata"),
                         new Obmevel.PDF.Atoms.Reference(_metadata));
            }
            dictionary.Write(stream);
        }
    }
}
