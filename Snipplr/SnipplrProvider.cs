/*
 * Connects the add-in to the Snipplr XML-RPC service and mirrors a user's remote snippets into
 * local files. Each operation reads the configuration from the work item's services and reaches
 * the service through one lazily built proxy that is cached across calls. Local file work is
 * handed to the file snippet service. GetPersisted fills a folder tree from disk, and
 * ProcessUpdates then matches a remote snippet list against that folder by ID, refetching changed
 * snippets, creating unknown ones and finally asking the folder to reconcile.
 */
using System;
using System.Collections.Generic;
using LanraFen.Services.Interface;
using LanraFen.Snipplr.Interface.Services;
using Microsoft.Practices.CompositeUI;
using LanraFen.Snipplr;
using CookComputing.XmlRpc;
using System.Windows.Forms;
using System.Web;
using System.IO;
using System.Net;
using Microsoft.Practices.ObjectBuilder;

namespace LanraFen.Snipplr
{
    public class SnipplrProvider : ISnipplrProvider
    {


        #region Member Variables

        /// <summary>
        /// Container whose services (configuration, category utility, file snippets) are looked up
        /// on demand in each method rather than held.
        /// </summary>
        private WorkItem WorkItem;
        /// <summary>
        /// Cached by GetSnipplrProxy; null until first use and again after ClearProxy.
        /// </summary>
        private ISnipplrAPI SnipplrProxy;
      
        #endregion
        #region Constructors

        /// <summary>
        /// ObjectBuilder uses this constructor when it builds the provider, passing the owning work
        /// item.
        /// </summary>
        [InjectionConstructor]
        public SnipplrProvider(WorkItem item)
        {
            this.WorkItem = item;
        }

        #endregion

        #region ISnipplrProvider Members

        /// <summary>
        /// Only a reply of exactly 1 counts as valid; any exception, from the configuration lookup
        /// or the remote call, yields false.
        /// </summary>
        public bool IsKeyValid()
        {
            try
            {
                IConfigurationService cs = this.WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig config = cs.GetConfiguration();

                ISnipplrAPI api = GetSnipplrProxy();
                return api.ValidateAPIKey(config.SnipplrAPIKey) == 1;

            }
            catch (Exception ex)
            {
                string m = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Snippets that aren't SnipplrSnippet are ignored. The remote call runs before the local
        /// delete, so if it throws, the local file is kept.
        /// </summary>
        public void DeleteSnipplrSnippet(Snippet snippet)
        {
            SnipplrSnippet ts = snippet as SnipplrSnippet;
            if (ts != null)
            {
                IConfigurationService cs = this.WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig config = cs.GetConfiguration();

                ISnipplrAPI api = GetSnipplrProxy();
                // A favorite is only removed from the account's favorites, while an owned snippet
                // is deleted on the service. Convert.ToInt32 throws FormatException if SnipplrID
                // isn't numeric.
                if (ts.IsFavorite)
                    api.RemoveFavorite(config.SnipplrAPIKey, Convert.ToInt32(ts.SnipplrID));
                else
                    api.DeleteSnippet(config.SnipplrAPIKey, Convert.ToInt32(ts.SnipplrID));

                IFileSnippetService fileSnip = this.WorkItem.Services.Get<IFileSnippetService>();
                fileSnip.DeleteSnippet(snippet);
            }
        }

        public void PublishSnippet(Snippet snippet)
        {
            IConfigurationService cs = this.WorkItem.Services.Get<IConfigurationService>();
            ICategoryUtil utility = this.WorkItem.Services.Get<ICategoryUtil>();
            SnipItConfig config = cs.GetConfiguration();

            ISnipplrAPI api = GetSnipplrProxy();
            // Commas in the tag string become spaces, so "c#,xml io" is sent as "c# xml io"; the
            // category goes by its internal name. Exceptions reach the caller.
            api.AddSnippet(config.SnipplrAPIKey, snippet.Description, snippet.Content, snippet.TagString.Replace(",", " "), utility.GetCategory(snippet.Category).InternalName);
        }

        /// <summary>
        /// Returns the service's list, or null for any failure except an XML-RPC fault with a code
        /// above 1, which is rethrown: fault code 1 gives null, fault code 2 throws.
        /// </summary>
        public SnippetListResult[] GetUserSnippets()
        {
            try
            {
                IConfigurationService cs = this.WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig config = cs.GetConfiguration();

                ISnipplrAPI api = GetSnipplrProxy();
                return api.GetUserSnippets(config.SnipplrAPIKey);
            }
            catch (XmlRpcFaultException ex)
            {
                if (ex.FaultCode > 1)
                    throw ex;
            }
            catch
            {
            }
            return null;
        }


        /// <summary>
        /// Same error handling as GetUserSnippets: null for fault codes up to 1 and for any other
        /// exception, rethrow above 1.
        /// </summary>
        public SnippetListResult[] GetFavorites()
        {
            try
            {
                IConfigurationService cs = this.WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig config = cs.GetConfiguration();

                ISnipplrAPI api = GetSnipplrProxy();
                return api.GetUserFavorites(config.SnipplrAPIKey);

            }
            catch (XmlRpcFaultException ex)
            {
                if (ex.FaultCode >1)
                    throw ex;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// The next GetSnipplrProxy call then rebuilds the proxy from the current configuration,
        /// picking up changed proxy settings.
        /// </summary>
        public void ClearProxy()
        {
            SnipplrProxy = null;

        }

        /// <summary>
        /// Configuration is read only while building; later changes have no effect on the cached
        /// proxy until ClearProxy is called.
        /// </summary>
        public ISnipplrAPI GetSnipplrProxy()
        {
            if (SnipplrProxy == null)
            {
                IConfigurationService cs = this.WorkItem.Services.Get<IConfigurationService>();
                SnipItConfig config = cs.GetConfiguration();

                SnipplrProxy = XmlRpcProxyGen.Create<ISnipplrAPI>();

                // Both flags may be set; the custom block runs second and replaces the default
                // proxy.
                if (config.UseDefaultProxy)
                {
                    SnipplrProxy.Proxy = WebRequest.DefaultWebProxy;
                    SnipplrProxy.Proxy.Credentials = CredentialCache.DefaultCredentials;
                }

                if (config.UseCustomProxySettings)
                {
                    WebProxy myproxy = new WebProxy(config.ProxyServerAddress);
                    if (config.UseProxyCredentials)
                    {
                        CredentialCache credentials = new CredentialCache();
                        // The credential applies only to the Basic scheme at the proxy server's
                        // own address.
                        credentials.Add(new Uri(config.ProxyServerAddress), "Basic",
                           new NetworkCredential(config.ProxyUserName, config.ProxyPassword, config.ProxyDomain));
                       
                        myproxy.Credentials = credentials;
                    }
                    else
                    {
                        myproxy.Credentials = CredentialCache.DefaultCredentials;
                    }
                       
                    SnipplrProxy.Proxy = myproxy;
                }
            }
            return SnipplrProxy;
        }

        /// <summary>
        /// Loads only the direct subdirectories of the folder's path as child folders and the files
        /// directly inside each as snippets; files in the root path and deeper levels are not read.
        /// A non-SnipplrFolder or a missing directory leaves the folder unchanged.
        /// </summary>
        public void GetPersisted(Folder folder)
        {
            SnipplrFolder snipplrFolder = folder as SnipplrFolder;
            if (snipplrFolder != null)
            {
                if (Directory.Exists(snipplrFolder.FilePath))
                {
                    DirectoryInfo di = new DirectoryInfo(snipplrFolder.FilePath);
                    foreach (DirectoryInfo cdi in di.GetDirectories())
                    {
                        SnipplrFolder cf = new SnipplrFolder();
                        cf.FilePath = cdi.FullName;
                        cf.Name = cdi.Name;
                        cf.Parent = snipplrFolder;

                        foreach (string file in Directory.GetFiles(cdi.FullName))
                        {
                            IFileSnippetService svc = this.WorkItem.Services.Get<IFileSnippetService>();
                            SnipplrSnippet cs = svc.GetSnippet<SnipplrSnippet>(file);
                            cs.ParentFolder = cf;
                            // Favorite status comes from the top folder's name, not from the file,
                            // and is set the same way in UpdateSnippet and AddNewSnippet.
                            cs.IsFavorite = folder.Name == "Favorite Snippets";
                            cf.Snippets.Add(cs);
                        }
                        snipplrFolder.ChildFolders.Add(cf);
                    }
                }
            }
        }

        /// <summary>
        /// Each remote entry is looked up in the folder by its ID: a known snippet is refetched
        /// only when the remote timestamp is newer, an unknown one is created.
        /// </summary>
        public void ProcessUpdates(Folder folder, SnippetListResult[] snippetInfo)
        {
            SnipplrFolder snipplrFolder = folder as SnipplrFolder;
            if (snipplrFolder != null)
            {
                if (snippetInfo != null)
                {
                    foreach (SnippetListResult si in snippetInfo)
                    {
                        SnipplrSnippet tsnip = snipplrFolder.GetSnippetForID(si.id);

                        if (tsnip != null)
                        {
                            // A failed update or add is swallowed so the remaining entries are
                            // still processed.
                            if (si.updated.datetime > tsnip.LastSnipplrUpdated)
                            {
                                try
                                {
                                    UpdateSnippet(tsnip, snipplrFolder, si.updated.datetime);
                                }
                                catch{}
                               
                            }
                            // Set even when the update failed or wasn't needed, so every snippet
                            // that appears in the remote list is flagged.
                            tsnip.WasReconcilled = true;
                        }
                        else
                        {
                            try
                            {
                                AddNewSnippet(si.id, snipplrFolder, si.updated.datetime);
                            }
                            catch{}
                            
                        }

                    }
                   
                }
                // Runs even when snippetInfo is null, in which case no snippet was flagged in this
                // pass.
                snipplrFolder.ReconcileSnippets();

            }
        }

           

            /// <summary>
            /// Fetches the full details and overwrites the snippet's fields from them, then saves.
            /// When the remote language differs from the local category, the old file is deleted
            /// and the fields are written to a new snippet in that language's category folder
            /// instead.
            /// </summary>
            private void UpdateSnippet(SnipplrSnippet snippet, SnipplrFolder folder, DateTime lastUpdated)
        {
            IFileSnippetService svc = this.WorkItem.Services.Get<IFileSnippetService>();

            SnippetDetails sd = GetSnippetDetails(snippet.SnipplrID);
            
            // The stored category is compared with the remote language value as is, and the same
            // value selects the category folder.
            if (snippet.Category != sd.language)
            {
                svc.DeleteSnippet(snippet);
                SnipplrFolder cf = folder.GetCategoryFolder(sd.language);
                // The replacement snippet takes the service ID and the reconciled flag, as in
                // AddNewSnippet, so it stays in the view.
                snippet = cf.CreateSnippet<SnipplrSnippet>(sd.title);
                snippet.SnipplrID = sd.id;
                snippet.WasReconcilled = true;

            }

                snippet.Description = sd.title;
                snippet.Category = sd.language;
                // Source arrives HTML-encoded; decoding turns "&lt;b&gt;" into "<b>".
                snippet.Content = HttpUtility.HtmlDecode(sd.source);
                snippet.PreviewText = HttpUtility.HtmlDecode(sd.source);
                snippet.Tags.Clear();
                // Split keeps empty entries, so the tag text "a, b" yields "a", "" and "b".
                snippet.Tags.AddRange(sd.tags.Split(new char[] { ' ', ',' }));
                snippet.Notes = sd.comment;
                snippet.ReferenceUrl = sd.snipplr_url;
                // Stores the list result's timestamp, not one from the details, since that is what
                // the next ProcessUpdates compares against.
                snippet.LastSnipplrUpdated = lastUpdated;
                snippet.IsFavorite = folder.Name == "Favorite Snippets";
                snippet.FileVersion = 2;

            svc.SaveSnippet<SnipplrSnippet>(snippet);
        }

        /// <summary>
        /// Creates the local snippet in the category folder for the remote language, fills it from
        /// the details, flags it as reconciled like an updated snippet, and saves it.
        /// </summary>
        private SnipplrSnippet AddNewSnippet(string ID, SnipplrFolder folder, DateTime lastUpdated)
        {
            SnippetDetails sd = GetSnippetDetails(ID);
            SnipplrFolder cf = folder.GetCategoryFolder(sd.language);
            SnipplrSnippet snippet = cf.CreateSnippet<SnipplrSnippet>(sd.title);

            snippet.Description = sd.title;
            snippet.Category = sd.language;
            snippet.Content = HttpUtility.HtmlDecode(sd.source);
            snippet.PreviewText = HttpUtility.HtmlDecode(sd.source);
            snippet.Tags.AddRange(sd.tags.Split(new char[] { ' ', ',' }));
            snippet.Notes = sd.comment;
            snippet.ReferenceUrl = sd.snipplr_url;
            snippet.LastSnipplrUpdated = lastUpdated;
            snippet.WasReconcilled = true;
            snippet.SnipplrID = sd.id;
            snippet.IsFavorite = folder.Name == "Favorite Snippets";
            snippet.FileVersion = 2;
            

            IFileSnippetService svc = this.WorkItem.Services.Get<IFileSnippetService>();
            svc.SaveSnippet<SnipplrSnippet>(snippet);

            return snippet;

        }

        /// <summary>
        /// Each call is a separate remote request through the shared proxy; an ID that doesn't
        /// parse as an int throws before any request.
        /// </summary>
        private SnippetDetails GetSnippetDetails(string ID)
        {
            ISnipplrAPI api = GetSnipplrProxy();
            return api.GetSnippetDetails(Convert.ToInt32(ID));

        }
        #endregion

    }
}
