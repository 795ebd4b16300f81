using LanraFen.Services.Interface;

namespace LanraFen.Snipplr.Interface.Services
{
    /// <summary>
    /// Mirrors the user's Snipplr snippets into local folders and publishes and removes snippets
    /// on the service.
    /// </summary>
    public interface ISnipplrProvider
    {
        /// <summary>
        /// Whether the service accepts the configured API key; false on any error.
        /// </summary>
        bool IsKeyValid();

        /// <summary>
        /// Removes a favourite from the favourites or deletes an own snippet on the service, then
        /// deletes its local file.
        /// </summary>
        void DeleteSnipplrSnippet(Snippet snippet);

        /// <summary>
        /// Sends a local snippet to the service as a new snippet of the user.
        /// </summary>
        void PublishSnippet(Snippet snippet);

        /// <summary>
        /// The user's own snippets, or null when no list could be had.
        /// </summary>
        SnippetListResult[] GetUserSnippets();

        /// <summary>
        /// The user's favourites, or null when no list could be had.
        /// </summary>
        SnippetListResult[] GetFavorites();

        /// <summary>
        /// Drops the cached service client, so the next call uses the current proxy settings.
        /// </summary>
        void ClearProxy();

        /// <summary>
        /// Loads the saved copies under the folder's category folders.
        /// </summary>
        void GetPersisted(Folder folder);

        /// <summary>
        /// Fetches new and changed snippets of the list into the folder and drops the ones the list
        /// no longer has.
        /// </summary>
        void ProcessUpdates(Folder folder, SnippetListResult[] snippetInfo);
    }
}
