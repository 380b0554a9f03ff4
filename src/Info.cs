/*
 * Holds the document information properties and writes them as a single PDF dictionary with no
 * stream. Text fields are emitted only when set and non-empty. CreationDate is always written and
 * ModDate only under a condition. Custom properties added through AddProperty are stored in the
 * inherited _dictionary and appended after the standard keys.
 */
using System;
using Obmevel.PDF.Atoms;
using Obmevel.PDF.Utils;
using String = Obmevel.PDF.Atoms.String;

namespace Obmevel.PDF
{
    /// <summary>
    /// 文件属性
    /// </summary>
    public class Info : Object
    {
        private string _author;
        private string _creator;
        private string _producer;
        private string _title;
        private string _subject;
        private string _keywords;
        /// <summary>
        /// Both dates start at the construction time.
        /// </summary>
        private DateTime _created;
        private DateTime _modified;

        /// <summary>
        /// 构造函数
        /// </summary>
        public Info()
        {
            _author = null;
            _creator = null;
            _producer = null;
            _title = null;
            _subject = null;
            _keywords = null;
            _created = DateTime.Now;
            _modified = DateTime.Now;
        }

        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        public string Creator
        {
            get { return _creator; }
            set { _creator = value; }
        }

        public string Producer
        {
            get { return _producer; }
            set { _producer = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        public string Keywords
        {
            get { return _keywords; }
            set { _keywords = value; }
        }

        public DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }

        public DateTime Modified
        {
            get { return _modified; }
            set { _modified = value; }
        }

        /// <summary>
        /// 添加自定义属性
        /// </summary>
        /// <param name="name">属性名</param>
        /// <param name="value">属性值</param>
        public void AddProperty(string name, string value)
        {
            // Stored in the inherited dictionary, so WriteBody emits it after the standard keys.
            _dictionary.Content.Add(new Name(name), new String(value));
        }

        /// <summary>
        /// 写入对象主体信息
        /// </summary>
        /// <param name="stream">输出流</param>
        protected override void WriteBody(IOutputStream stream)
        {
            Dictionary dict = new Dictionary();
            dict.WrapBound = 1;

            var comps = dict.Content;
            // Null and empty strings are both skipped, leaving the key out.
            if (_author != null && _author.Length > 0)
            {
                comps.Add(new Name("Author"), new String(_author));
            }
            if (_creator != null && _creator.Length > 0)
            {
                comps.Add(new Name("Creator"), new String(_creator));
            }
            if (_producer != null && _producer.Length > 0)
            {
                comps.Add(new Name("Producer"), new String(_producer));
            }
            if (_title != null && _title.Length > 0)
            {
                comps.Add(new Name("Title"), new String(_title));
            }
            if (_subject != null && _subject.Length > 0)
            {
                comps.Add(new Name("Subject"), new String(_subject));
            }
            if (_keywords != null && _keywords.Length > 0)
            {
                comps.Add(new Name("Keywords"), new String(_keywords));
            }
            // CreationDate is always written.
            comps.Add(new Name("CreationDate"), new Date(_created));
            // ModDate appears only when Modified is strictly later than Created; an equal or
            // earlier value leaves it out.
            if (_modified.CompareTo(_created) > 0)
            {
                comps.Add(new Name("ModDate"), new Date(_modified));
            }
            // Custom entries are copied as new entries into the output dictionary rather than
            // written from _dictionary itself.
            for (int i = 0, z = _dictionary.Content.Size; i < z; ++i)
            {
                Dictionary.Entry comp = new Dictionary.Entry(_dictionary.Content[i]);
                comps.Add(comp);
            }
            dict.Write(stream);
        }
    }
}
