using LanraFen.Infrastructure.Shell.Properties;

namespace LanraFen.UI.Controls
{
    /// <summary>
    /// The group that holds the results of one search; its text is the query. It refuses drops
    /// and is closed from its context menu.
    /// </summary>
    public class SearchResultsNode : MenuedNode
    {
        #region Constructors
        public SearchResultsNode()
            : base()
        {
            Image = Resources.Search;
        }
        #endregion
    }
}
