/*
 * Html tag handler that renders list items as tab-indented lines, with a bullet under ul and a
 * number under ol. It keeps state across calls: the last list tag seen, a toggle that lets only
 * every other li call write output, and a running item number.
 */
using Android.Text;
using Java.Lang;
using Org.Xml.Sax;

namespace Telriria.Droid.Base
{
    public class MyTagHandler : Object, Html.ITagHandler
    {
        private string parent = null; //Parent will always be ol OR ul
        /// <summary>
        /// HandleTag runs for both the opening and closing li, and opening is not checked. This
        /// toggle makes the first of each pair write the prefix while the second only resets it.
        /// </summary>
        private bool first = true;
        /// <summary>
        /// Starts at 1 and increments once per numbered item for the handler's lifetime.
        /// </summary>
        private int index = 1;

        public MyTagHandler() : base()
        {
        }

        public void HandleTag(bool opening, string tag, IEditable output, IXMLReader xmlReader)
        {
            if (tag.Equals("ul")) { parent = "ul"; }
            else if (tag.Equals("ol")) { parent = "ol"; }
            if (tag.Equals("li"))
            {
                if (parent.Equals("ul"))
                {
                    if (first)
                    {
                        output.Append("\n\t•");
                        first = false;
                    }
                    else
                    {
                        first = true;
                    }
                }
                else
                {
                    if (first)
                    {
                        // The third numbered item, for example, appends a newline, a tab and "3.
                        // ".
                        output.Append("\n\t" + index + ". ");
                        first = false;
                        index++;
                    }
                    else
                    {
                        first = true;
                    }
                }
            }
        }
    }
}
