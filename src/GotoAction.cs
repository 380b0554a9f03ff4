/*
 * Represents a PDF GoTo action whose target is held in one field, set by a constructor or the
 * property. WriteBody emits it as an Action dictionary with subtype GoTo and the destination under
 * D.
 */
using Obmevel.PDF.Atoms;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF
{
    /// <summary>
    /// PDF跳转动作
    /// </summary>
    public class GotoAction : Action
    {
        /// <summary>
        /// PDF跳转目标
        /// </summary>
        private Destination _destination;

        /// <summary>
        /// PDF跳转动作类
        /// </summary>
        public GotoAction() : this(null)
        {
        }

        /// <summary>
        /// PDF跳转动作类
        /// </summary>
        /// <param name="destination"></param>
        public GotoAction(Destination destination )
        {
            // The parameterless constructor chains here with null, so in that case the destination
            // comes from the Destination property.
            _destination = destination;
        }

        /// <summary>
        /// PDF跳转目标
        /// </summary>
        public Destination Destination
        {
            get { return _destination; }
            set { _destination = value; }
        }

        protected override void WriteBody(IOutputStream stream)
        {
            Dictionary dictionary = new Dictionary();
            dictionary.WrapBound = 1;

            Dictionary.EntryCollection entries = dictionary.Content;
            entries.Add(new Name("Type"), new Name("Action"));
            entries.Add(new Name("S"), new Name("GoTo"));
            // The destination is added as whatever object is held when WriteBody runs.
            entries.Add(new Name("D"), _destination);

            dictionary.Write(stream);
        }
    }
}
