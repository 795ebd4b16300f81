using System;
using System.Collections.Generic;
using System.IO;
using LanraFen.Infrastructure.Interface.Constants;
using LanraFen.FileProvider;
using LanraFen.Services.Interface;
using LanraFen.Snipplr.Interface.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

namespace LanraFen.Snipplr
{
    /// <summary>
    /// Folder of Snipplr snippets; sorts by Name so favorites, published and category folders list
    /// alphabetically.
    /// </summary>
    public class SnipplrFolder : FileProvider.FileFolder, IComparable<SnipplrFolder>, IComparable
    {
        private WorkItem WorkItem;
        private ISnipplrProvider snipplrProvider;

        /// <summary>
        /// Builds the root folder with its two fixed children, favorites and published; the
        /// parameterless constructor builds plain child folders without touching the provider.
        /// </summary>
        [InjectionConstructor]
        public SnipplrFolder(WorkItem item)
        {
            this.WorkItem = item;
            // Resolved from the WorkItem, so ModuleController must register ISnipplrProvider
            // before any root folder is built.
            this.snipplrProvider = WorkItem.Services.Get<ISnipplrProvider>();

            this.FilePath = Infrastructure.Interface.Constants.Constants.SnipplrFolder;
            if (!Directory.Exists(this.FilePath))
            {
                Directory.CreateDirectory(this.FilePath);
            }

            SnipplrFolder favFolder = new SnipplrFolder();            
            favFolder.Name = "Favorite Snippets";            
            // FilePath must end in a separator, as the child path is formed by plain concatenation
            // onto it.
            favFolder.FilePath = string.Format("{0}{1}/", this.FilePath, "favorites");
            if (!Directory.Exists(favFolder.FilePath))
            {
                Directory.CreateDirectory(favFolder.FilePath);
            }

            // Persisted files load first so the folder still has content when the key is invalid
            // or the service call fails.
            this.snipplrProvider.GetPersisted(favFolder);
            if (this.snipplrProvider.IsKeyValid())
            {
                try
                {
                    // Failures are swallowed so a service or network error leaves the persisted
                    // snippets shown instead of stopping the tree from loading.
                    this.snipplrProvider.ProcessUpdates(favFolder, this.snipplrProvider.GetFavorites());
                }
                catch
                {
                }
            }
                       
            // Sorted after updates are merged, since ProcessUpdates can add snippets and category
            // folders.
            favFolder.Sort();                  
            this.ChildFolders.Add(favFolder);

            SnipplrFolder userFolder = new SnipplrFolder();
            userFolder.Name = "Published Snippets";            
            userFolder.FilePath = string.Format("{0}{1}/", this.FilePath, "personal");
            if (!Directory.Exists(userFolder.FilePath))
            {
                Directory.CreateDirectory(userFolder.FilePath);
            }

            this.snipplrProvider.GetPersisted(userFolder);
            if (this.snipplrProvider.IsKeyValid())
            {
                try
                {
                    this.snipplrProvider.ProcessUpdates(userFolder, this.snipplrProvider.GetUserSnippets());
                }
                catch
                {
                }
            }
            userFolder.Sort();
            this.ChildFolders.Add(userFolder);
        }

        public SnipplrFolder()
            : base()
        {
        }

        /// <summary>
        /// Reconcilles snippets between persisted files and Snipplr data.
        /// </summary>
        public void ReconcileSnippets()
        {
            // need to go through child folders and reconcile
            for(int i = this.ChildFolders.Count - 1; i >= 0; i--)
            {
                SnipplrFolder curFolder = this.ChildFolders[i] as SnipplrFolder;
                if(curFolder != null)
                {
                    curFolder.ReconcileSnippets();
                }

                // if empty now, can remove folder
                if(curFolder != null && curFolder.Snippets.Count == 0 && curFolder.ChildFolders.Count == 0)
                {
                    this.ChildFolders.Remove(curFolder);
                }
            }

            // Walks backwards so removing an item does not skip the next one.
            for (int i = this.Snippets.Count - 1; i >= 0;  i-- )
            {
                Snippet curSnip = this.Snippets[i];
                if(curSnip is SnipplrSnippet)
                {
                    // A SnipplrSnippet not flagged as reconciled had no match in the service data
                    // and is dropped; other Snippet types stay.
                    if(!((SnipplrSnippet)curSnip).WasReconcilled)
                    {
                        // need to remove it
                        this.Snippets.Remove(curSnip);
                    }
                }
            }
        } // end ReconcileSnippets

        /// <summary>
        /// Gets the folder for the specified category. If the category specified
        /// does not exist, one will be created and returned.
        /// </summary>
        /// <param name="category">The name of the category to retrieve</param>
        /// <returns>A SnipplrFolder instance that refers to the specified category</returns>
        public SnipplrFolder GetCategoryFolder(string category)
        {
            // Match is case-sensitive, exact Name equality; the first match wins.
            foreach (Folder curFolder in this.ChildFolders)
            {
                if (curFolder.Name == category)
                {
                    return curFolder as SnipplrFolder;
                }
            }

            // category does not exist yet. need to create it
            SnipplrFolder newFolder = new SnipplrFolder();
            newFolder.Name = category;
            newFolder.Parent = this;
            // The category name is used as a directory name as given, so the path holds whatever
            // characters it contains.
            newFolder.FilePath = string.Format("{0}{1}/", this.FilePath, category);
            if (!Directory.Exists(newFolder.FilePath))
            {
                Directory.CreateDirectory(newFolder.FilePath);
            }
            this.ChildFolders.Add(newFolder);

            return newFolder;
        } // end GetCategoryFolder

        /// <summary>
        /// retrieve SnipplrSnippet instance from folder structure that
        /// matches specified ID.
        /// </summary>
        /// <param name="ID">string value containing Snipplr ID value</param>
        /// <returns>SnipplrSnippet instance with matching ID or null.</returns>
        public SnipplrSnippet GetSnippetForID(string ID)
        {
            // need to look in child folders first
            foreach (Folder curFolder in this.ChildFolders)
            {
                SnipplrFolder snipFolder = curFolder as SnipplrFolder;
                if (snipFolder != null)
                {
                    SnipplrSnippet snipSnippet = snipFolder.GetSnippetForID(ID);
                    if (snipSnippet != null)
                    {
                        return snipSnippet;
                    }
                }
            }

            // match not found yet, go through snippets for match
            foreach (Snippet curSnip in this.Snippets)
            {
                SnipplrSnippet snipSnipplr = curSnip as SnipplrSnippet;
                if (snipSnipplr != null && snipSnipplr.SnipplrID == ID)
                {
                    return snipSnipplr;
                }
            }

            return null;
        } // end GetSnippetForID

        #region IComparable<SnipplrFolder> Members

        public int CompareTo(SnipplrFolder other)
        {
            return this.Name.CompareTo(other.Name);
        }

        #endregion

        // sorts the snippets and child folders of this folder
        public void Sort()
        {
            // Uses the IComparable implementations below, which order only SnipplrFolder children
            // by Name.
            this.ChildFolders.Sort();
            foreach (Folder curChild in this.ChildFolders)
            {
                SnipplrFolder snipplrFolder = curChild as SnipplrFolder;
                if (snipplrFolder != null)
                {
                    snipplrFolder.Sort();
                }
            }

            this.Snippets.Sort();
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            SnipplrFolder other = obj as SnipplrFolder;
            if (other != null)
            {
                return this.CompareTo(other);
            }

            // Any non-SnipplrFolder compares as equal, so mixed children keep no defined order
            // among themselves.
            return 0;
        }

        #endregion

    } // end SnipplrFolder
}
