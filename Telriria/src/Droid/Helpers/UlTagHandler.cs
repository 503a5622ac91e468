/*
 * Gives HTML list tags a text form during Html.FromHtml. For "<ul><li>A</li><li>B</li></ul>" the
 * output is "\n\t•A\n\t•B\n".
 */
using System;
using Android.Runtime;
using Android.Text;
using Org.Xml.Sax;
using static Android.Text.Html;

namespace Telriria.Droid.Helpers
{
	public class UlTagHandler : Java.Lang.Object, ITagHandler
	{
        public IntPtr Handle;

        public UlTagHandler()
		{
		}

        public void HandleTag(bool opening, string tag, IEditable output, IXMLReader xmlReader)
        {
            if (tag.Equals("ul") && !opening)
                output.Append("\n");

            if (tag.Equals("li") && opening)
                output.Append("\n\t•");
        }
    }
}
