using System;
using System.Xml.Serialization;
using LanraFen.Services.Interface;

namespace LanraFen.Snipplr
{
    /// <summary>
    /// A local copy of a Snipplr snippet. Its file keeps the Snipplr id and the service's time of
    /// the last change, so a later refresh fetches only what changed; whether it is a favourite
    /// follows the folder it is loaded into.
    /// </summary>
    [Serializable()]
    public class SnipplrSnippet : Snippet
    {
        #region Fields
        private string _SnipplrID;
        private DateTime _LastSnipplrUpdated;
        private bool _IsFavorite;
        private bool _WasReconcilled;
        #endregion

        #region Properties
        /// <summary>
        /// The snippet's id on Snipplr (a number).
        /// </summary>
        public string SnipplrID
        {
            get { return _SnipplrID; }
            set { _SnipplrID = value; }
        }

        /// <summary>
        /// The service's time of the last change of the snippet when it was fetched.
        /// </summary>
        public DateTime LastSnipplrUpdated
        {
            get { return _LastSnipplrUpdated; }
            set { _LastSnipplrUpdated = value; }
        }

        /// <summary>
        /// True for one of the user's favourites, false for the user's own snippet.
        /// </summary>
        [XmlIgnore()]
        public bool IsFavorite
        {
            get { return _IsFavorite; }
            set { _IsFavorite = value; }
        }

        /// <summary>
        /// Set when the last list from the service still had the snippet; the others are dropped.
        /// </summary>
        [XmlIgnore()]
        public bool WasReconcilled
        {
            get { return _WasReconcilled; }
            set { _WasReconcilled = value; }
        }
        #endregion
    }
}
