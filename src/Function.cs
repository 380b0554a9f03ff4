using Obmevel.PDF.Atoms;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF
{
    /// <summary>
    /// 功能接口
    /// </summary>
    public class Function : Object
    {
        /// <summary>
        /// 功能流
        /// </summary>
        protected OutputStream _content;

        /// <summary>
        /// 功能接口类
        /// </summary>
        public Function()
        {
            // The stream exists from construction on, so subclasses can write into it without
            // creating one.
            _content = new OutputStream();
        }

        public virtual void Init()
        {
            
        }
    }
}
