using System;
using System.Text;

namespace LanraFen.DetailUI.Services
{
    /// <summary>
    /// Reads the clipboard's HTML format (CF_HTML): a header of "Name:value" lines with byte
    /// offsets (StartFragment, EndFragment, optional StartSelection/EndSelection) and SourceURL,
    /// followed by the HTML. Text without a header is taken as the fragment itself.
    /// </summary>
    public class HtmlFragment
    {
        #region Private Members

        private string _Selection;
        private string _SourceUrl;

        #endregion

        /// <summary>
        /// Parses the CF_HTML text; the offsets count UTF-8 bytes from the start of the text.
        /// </summary>
        public HtmlFragment(string cfHtml)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(cfHtml);
            _SourceUrl = _ReadHeader(cfHtml, "SourceURL");

            int start = _ReadOffset(cfHtml, "StartSelection");
            int end = _ReadOffset(cfHtml, "EndSelection");
            // Without a selection the fragment is the selected part.
            if (start < 0)
            {
                start = _ReadOffset(cfHtml, "StartFragment");
                end = _ReadOffset(cfHtml, "EndFragment");
            }

            // Text without a header is the fragment itself.
            _Selection = start < 0 ? cfHtml : Encoding.UTF8.GetString(bytes, start, end - start);
        }

        /// <summary>
        /// The selected HTML (the fragment when no selection is marked).
        /// </summary>
        public string Selection
        {
            get { return _Selection; }
        }

        /// <summary>
        /// The address of the page the HTML was copied from; null when the header has none.
        /// </summary>
        public string SourceUrl
        {
            get { return _SourceUrl; }
        }

        /// <summary>
        /// The value of a header line "name:value", or null. The header ends where the HTML starts.
        /// </summary>
        private static string _ReadHeader(string cfHtml, string name)
        {
            foreach (string line in cfHtml.Split('\n'))
            {
                if (line.StartsWith("<"))
                    break;
                if (line.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase))
                    return line.Substring(name.Length + 1).Trim();
            }
            return null;
        }

        /// <summary>
        /// The byte offset named in the header, or -1.
        /// </summary>
        private static int _ReadOffset(string cfHtml, string name)
        {
            int offset;
            if (int.TryParse(_ReadHeader(cfHtml, name), out offset))
                return offset;
            return -1;
        }
    }
}
