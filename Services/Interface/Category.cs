/*
 * Describes one snippet category through an internal name, a display name, a syntax file name and
 * line-comment start and end markers, each held in a plain settable property. Equality and
 * ordering look at different fields: Equals(Category) matches InternalName, Equals(string) matches
 * PublicName, and CompareTo sorts by PublicName. A list of categories therefore sorts by display
 * name but is matched for identity by internal name.
 */
using System;

namespace LanraFen.Services.Interface
{
    [Serializable]
    public class Category : IEquatable<Category>, IComparable<Category>, IEquatable<string>
    {
        private string _internalName;
        public string InternalName
        {
            get
            {
                return _internalName;
            }
            set
            {
                _internalName = value;
            }
        }

        private string _publicName;
        public string PublicName
        {
            get
            {
                return _publicName;
            }
            set
            {
                _publicName = value;
            }
        }

        private string _syntaxFile;
        public string SyntaxFile
        {
            get
            {
                return _syntaxFile;
            }
            set
            {
                _syntaxFile = value;
            }
        }

        private string _lineComment;
        public string LineComment
        {
            get
            {
                return _lineComment;
            }
            set
            {
                _lineComment = value;
            }
        }

        private string _lineCommentEnd;

        public string LineCommentEnd
        {
            get
            {
                return _lineCommentEnd;
            }
            set
            {
                _lineCommentEnd = value;
            }
        }

        /// <summary>
        /// Leaves LineCommentEnd null; the five-argument overload below also sets it.
        /// </summary>
        public Category(string internalName, string publicName, string syntaxFile, string lineComment)
        {
            this.InternalName = internalName;
            this.PublicName = publicName;
            this.SyntaxFile = syntaxFile;
            this.LineComment = lineComment;
        }

        public Category(string internalName, string publicName, string syntaxFile, string lineComment, string lineCommentEnd)
        {
            this.InternalName = internalName;
            this.PublicName = publicName;
            this.SyntaxFile = syntaxFile;
            this.LineComment = lineComment;
            this.LineCommentEnd = lineCommentEnd;

        }

        /// <summary>
        /// Leaves every field null, so the properties must be filled after construction.
        /// </summary>
        public Category()
        {
        }

        /// <summary>
        /// Two categories with the same InternalName are equal even when their public names differ;
        /// for example, InternalName "cs" on both, with PublicNames "C#" and "CSharp", gives true.
        /// </summary>
        public bool Equals(Category other)
        {
            return this.InternalName == other.InternalName;
        }


        /// <summary>
        /// string.CompareTo is culture-sensitive, so the order of PublicName values follows the
        /// current culture.
        /// </summary>
        public int CompareTo(Category other)
        {
            return this.PublicName.CompareTo(other.PublicName);
        }

        /// <summary>
        /// Compares the given text with PublicName, not InternalName, unlike the Category overload
        /// above.
        /// </summary>
        public bool Equals(string other)
        {
            return this.PublicName == other;
        }
    }
}
