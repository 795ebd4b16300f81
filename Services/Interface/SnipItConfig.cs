/*
 * Holds the application's settings as one serializable object: shell layout and docking, clipboard
 * history, proxy and online-service options, editor behavior, auto-comment options, export
 * settings and hot-key bindings. Nearly all members are get/set pairs over fields that keep their
 * default values, because the constructor sets nothing; HotKeys and ExpandedNodes instead create
 * empty collections on first read. DisplayScreen maps DisplayIndex onto the monitors present now
 * and rewrites an out-of-range index. Hot-key bindings live in HotKeySettings, a list of
 * HotKeySetting entries whose Snippet object is excluded from XML, so each binding is saved with
 * its SnippetPath.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace LanraFen.Services.Interface
{
    [Serializable()]
    public class SnipItConfig
    {
        /// <summary>
        /// Null until set, unlike ExpandedNodes, which creates its collection on first read.
        /// </summary>
        private StringCollection topLevelFolders; //List of all folders added at the top level
        public StringCollection TopLevelFolders
        {
            get { return topLevelFolders; }
            set { topLevelFolders = value; }
        }

        private TreeControlStyles style; //Tree-based display or Explorer Style display
        public TreeControlStyles Style
        {
            get { return style; }
            set { style = value; }
        }

        private bool _StartUpMinimized; //Whether or not the shell is displayed on startup
        public bool StartUpMinimized
        {
            get { return _StartUpMinimized; }
            set { _StartUpMinimized = value; }
        }

        /// <summary>
        /// 0 until set, since the constructor assigns nothing.
        /// </summary>
        private int width; //Width of the shell
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        private DockingEdges dockPosition; //Which edge is the shell docked at?
        public DockingEdges DockPosition
        {
            get { return dockPosition; }
            set { dockPosition = value; }
        }

        private bool showClipboardHistory; //Show clipboard history?
        public bool ShowClipboardHistory
        {
            get { return showClipboardHistory; }
            set { showClipboardHistory = value; }
        }

        private bool minimizeToTray; //Minimize snippet drawer to taskbar or to system tray?
        public bool MinimizeToTray
        {
            get { return minimizeToTray; }
            set { minimizeToTray = value; }
        }


        private bool lockToolbar; //Is the toolbar locked, or not?  Usually only the shell would use this.
        public bool LockToolbar
        {
            get { return lockToolbar; }
            set { lockToolbar = value; }
        }

        private bool hideLoadWarnings; //Hide load warnings
        public bool HideLoadWarnings
        {
            get { return hideLoadWarnings; }
            set { hideLoadWarnings = value; }
        }

        private bool logErrors; //Log execution errors to a log file?
        public bool LogErrors
        {
            get { return logErrors; }
            set { logErrors = value; }
        }


        /// <summary>
        /// 0 until set; nothing here enforces a minimum or maximum.
        /// </summary>
        private int clipboardHistoryLimit; //Number of clippings to keep in history
        public int ClipboardHistoryLimit
        {
            get { return clipboardHistoryLimit; }
            set { clipboardHistoryLimit = value; }
        }


        private string clipboardHistoryLocation; //Where should clipboards be stored?
        public string ClipboardHistoryLocation
        {
            get { return clipboardHistoryLocation; }
            set { clipboardHistoryLocation = value; }
        }

        private bool excludeClipboardSearchResults; //Should search return results that only appear in the clipboard?
        public bool ExcludeClipboardSearchResults
        {
            get { return excludeClipboardSearchResults; }
            set { excludeClipboardSearchResults = value; }
        }

        private string licenseKey; //The license key entered
        public string LicenseKey
        {
            get { return licenseKey; }
            set { licenseKey = value; }
        }

        private string snipplrAPIKey; //Snipplr API key
        public string SnipplrAPIKey
        {
            get { return snipplrAPIKey; }
            set { snipplrAPIKey = value; }
        }


        /// <summary>
        /// Stored independently of UseCustomProxySettings, so this class allows both flags to be
        /// true at once.
        /// </summary>
        private bool useDefaultProxy; //Is it to use the default proxy settings for app?
        public bool UseDefaultProxy
        {
            get { return useDefaultProxy; }
            set { useDefaultProxy = value; }
        }

        private bool useCustomProxySettings; //Is it to use custom proxy settings for the app?
        public bool UseCustomProxySettings
        {
            get { return useCustomProxySettings; }
            set { useCustomProxySettings = value; }
        }

        private string proxyServerAddress; //What is the address and port of the ip?
        public string ProxyServerAddress
        {
            get { return proxyServerAddress; }
            set { proxyServerAddress = value; }
        }


        private bool useProxyCredentials; //Whether or not the proxy server requires credentials
        public bool UseProxyCredentials
        {
            get { return useProxyCredentials; }
            set { useProxyCredentials = value; }
        }

        /// <summary>
        /// ProxyUserName, ProxyPassword and ProxyDomain are plain strings that stay null until set.
        /// </summary>
        private string proxyUserName;
        public string ProxyUserName
        {
            get { return proxyUserName; }
            set { proxyUserName = value; }
        }

        private string proxyPassword;
        public string ProxyPassword
        {
            get { return proxyPassword; }
            set { proxyPassword = value; }
        }

        private string proxyDomain;
        public string ProxyDomain
        {
            get { return proxyDomain; }
            set { proxyDomain = value; }
        }


        /// <summary>
        /// False until set, like every bool field in this class.
        /// </summary>
        private bool _ShowSnipplrFolder; //If the Snipplr Folder should be visible or not
        public bool ShowSnipplrFolder
        {
            get { return _ShowSnipplrFolder; }
            set { _ShowSnipplrFolder = value; }
        }




        private string rootFolderDefaultLocation; //Where is the default location for the root folder
        public string RootFolderDefaultLocation
        {
            get { return rootFolderDefaultLocation; }
            set { rootFolderDefaultLocation = value; }
        }

        /// <summary>
        /// Defaults to TextSize.Medium, the enum's first member, because the field starts at zero.
        /// </summary>
        private TextSize textSize; //What is text size?
        public TextSize TextSize
        {
            get { return textSize; }
            set { textSize = value; }
        }
        private int displayIndex; //What screen, index-wise, should the snipit window be on?
        /// <summary>
        /// 0 by default, meaning the first entry of Screen.AllScreens; DisplayScreen corrects
        /// values that fall outside the current screen list.
        /// </summary>
        public int DisplayIndex
        {
            get { return displayIndex; }
            set { displayIndex = value; }
        }
        private HotKeySettings _HotKeys;
        /// <summary>
        /// Created empty on first read, so callers can add bindings without a null check; assigning
        /// null makes the next read create a fresh empty list.
        /// </summary>
        public HotKeySettings HotKeys
        {
            get
            {
                if (_HotKeys == null)
                {
                    _HotKeys = new HotKeySettings();
                }
                return _HotKeys;
            }
            set { _HotKeys = value; }
        }
        /// <summary>
        /// Computed on every read and has no setter, so it is not a stored setting. For example,
        /// with two screens, DisplayIndex 1 returns the second screen, while DisplayIndex 2 or -1
        /// falls through to the primary screen and rewrites DisplayIndex.
        /// </summary>
        public System.Windows.Forms.Screen DisplayScreen
        {
            get
            {
                // AllScreens is read on each access, so the result follows monitors added or
                // removed between reads.
                System.Windows.Forms.Screen[] Screens = System.Windows.Forms.Screen.AllScreens;
                if (this.DisplayIndex >= 0 && this.DisplayIndex < Screens.Length)
                {
                    return Screens[this.DisplayIndex];
                }
                else
                {
                    // Finds the index of the screen reporting Primary; if more than one does, the
                    // last one wins.
                    for (int i = 0; i < Screens.Length; i++)
                    {
                        if (Screens[i].Primary == true)
                        {
                            // This getter has a side effect: after a fallback, DisplayIndex holds
                            // the primary screen's index, so later reads take the direct branch.
                            this.DisplayIndex = i;
                        }
                    }
                    // Returns the PrimaryScreen property itself rather than an element of the
                    // array.
                    return System.Windows.Forms.Screen.PrimaryScreen;
                }
            }
        }
        private StringCollection expandedNodes;
        /// <summary>
        /// Lazily created like HotKeys, so reading it never returns null; assigning null only lasts
        /// until the next read.
        /// </summary>
        public StringCollection ExpandedNodes
        {
            get
            {
                if (expandedNodes == null)
                {
                    expandedNodes = new StringCollection();
                }
                return expandedNodes;
            }
            set
            {
                expandedNodes = value;
            }
        }

        private bool firstRun;
        /// <summary>
        /// False until set, as the constructor leaves it unassigned.
        /// </summary>
        public bool FirstRun
        {
            get { return firstRun; }
            set { firstRun = value; }
        }

        /// <summary>
        /// The AutoComment flags and their two format strings below are stored values only; this
        /// class does not combine or validate them.
        /// </summary>
        private bool _AutoCommentID;
        public bool AutoCommentID
        {
            get { return _AutoCommentID; }
            set { _AutoCommentID = value; }
        }
        private bool _AutoCommentReferenceUrl;
        public bool AutoCommentReferenceUrl
        {
            get { return _AutoCommentReferenceUrl; }
            set { _AutoCommentReferenceUrl = value; }
        }
        private bool _AutoCommentUserID;
        public bool AutoCommentUserID
        {
            get { return _AutoCommentUserID; }
            set { _AutoCommentUserID = value; }
        }
        private bool _AutoCommentDate;
        public bool AutoCommentDate
        {
            get { return _AutoCommentDate; }
            set { _AutoCommentDate = value; }
        }
        private string _AutoCommentIDFormatString;
        /// <summary>
        /// Null until set; nothing here checks that it is a valid format string.
        /// </summary>
        public string AutoCommentIDFormatString
        {
            get { return _AutoCommentIDFormatString; }
            set { _AutoCommentIDFormatString = value; }
        }
        private string _AutoCommentDateFormatString;
        public string AutoCommentDateFormatString
        {
            get { return _AutoCommentDateFormatString; }
            set { _AutoCommentDateFormatString = value; }
        }

        private bool _WordWrap;
        public bool WordWrap
        {
            get { return _WordWrap; }
            set { _WordWrap = value; }
        }

        private bool _WarnUnsaved;
        public bool WarnUnsaved
        {
            get { return _WarnUnsaved; }
            set { _WarnUnsaved = value; }
        }

        private bool _UseSpaces;
        public bool UseSpaces
        {
            get { return _UseSpaces; }
            set { _UseSpaces = value; }
        }

        private int _NumSpacesPerTab;
        /// <summary>
        /// 0 until set; no range is enforced here.
        /// </summary>
        public int NumSpacesPerTab
        {
            get { return _NumSpacesPerTab; }
            set { _NumSpacesPerTab = value; }
        }
        
        private bool _EncodeHotKeys;
        public bool EncodeHotKeys
        {
            get { return _EncodeHotKeys; }
            set { _EncodeHotKeys = value; }
        }

        private bool _HideQueuePreview;
        public bool HideQueuePreview
        {
            get { return _HideQueuePreview; }
            set { _HideQueuePreview = value; }
        }
        
        private string _ExportExtension;
        /// <summary>
        /// ExportExtension and ExportTemplate are null until set.
        /// </summary>
        public string ExportExtension
        {
            get { return _ExportExtension; }
            set { _ExportExtension = value; }
        }

        private string _ExportTemplate;
        public string ExportTemplate
        {
            get { return _ExportTemplate; }
            set { _ExportTemplate = value; }
        }

        private string _DefaultCategory;

        /// <summary>
        /// Held as text rather than as a Category object, so it must be resolved against the
        /// category list by its readers.
        /// </summary>
        public string DefaultCategory
        {
            get { return _DefaultCategory; }
            set { _DefaultCategory = value; }
        }
        /// <summary>
        /// Leaves every field at its default (false, 0 or null); HotKeys and ExpandedNodes fill
        /// themselves on first read.
        /// </summary>
        public SnipItConfig()
        {
        }
    }
    [Serializable()]
    public class HotKeySetting
    {
        private System.Windows.Forms.Keys _HotKeyKey;
        public System.Windows.Forms.Keys HotKeyKey
        {
            get { return _HotKeyKey; }
            set { _HotKeyKey = value; }
        }

        private ModifierKeys _HotKeyModifiers;
        public ModifierKeys HotKeyModifiers
        {
            get { return _HotKeyModifiers; }
            set { _HotKeyModifiers = value; }
        }

        private string _SnippetPath;
        /// <summary>
        /// The saved link to the snippet. Because Snippet is excluded from XML, only this path is
        /// restored after XML loading, and Snippet stays null until code assigns it.
        /// </summary>
        public string SnippetPath
        {
            get { return _SnippetPath; }
            set { _SnippetPath = value; }
        }

        /// <summary>
        /// XmlIgnore keeps the object reference out of XML output; it lives only in memory.
        /// </summary>
        private Snippet _Snippet;
        [XmlIgnore()]
        public Snippet Snippet
        {
            get { return _Snippet; }
            set { _Snippet = value; }
        }
    }

    /// <summary>
    /// A List of bindings with lookups by snippet, by modifier-and-key pair, or by file path. Add
    /// comes from List and accepts duplicates; the Contains overloads report whether any entry
    /// matches, and the HotKeyFor methods return the first match or null.
    /// </summary>
    public class HotKeySettings : List<HotKeySetting>
    {
        /// <summary>
        /// Visits every entry even after a match, since ForEach cannot stop early, and returns true
        /// if any Snippet equals the argument under Snippet's == operator.
        /// </summary>
        public bool Contains(Snippet snippet)
        {
            bool result = false;
            this.ForEach(setting =>
            {
                if (setting.Snippet == snippet)
                {
                    result = true;
                }
            });
            return result;
        }

        /// <summary>
        /// True when any entry has both the same modifier value and the same key; the modifier
        /// value must be equal as a whole, not merely overlap.
        /// </summary>
        public bool Contains(ModifierKeys modifiers, System.Windows.Forms.Keys key)
        {
            bool result = false;
            this.ForEach(setting =>
            {
                if (setting.HotKeyModifiers == modifiers
                   && setting.HotKeyKey == key)
                {
                    result = true;
                }
            });
            return result;
        }

        /// <summary>
        /// Case-insensitive path match made by lowercasing both sides; for example,
        /// "C:\Snips\Loop.cs" matches a stored "c:\snips\loop.cs", but paths that differ in
        /// separators or relative form do not.
        /// </summary>
        public bool Contains(string filePath)
        {
            // The parameter is lowercased once, outside the loop; each stored path is lowercased
            // per comparison.
            filePath = filePath.ToLower();
            bool result = false;
            this.ForEach(setting =>
            {
                if (setting.SnippetPath.ToLower() == filePath)
                {
                    result = true;
                }
            });
            return result;
        }

        /// <summary>
        /// Returns the first entry whose Snippet equals the argument, or null; unlike Contains, it
        /// stops at the first match.
        /// </summary>
        public HotKeySetting HotKeyForSnippet(Snippet snippet)
        {
            foreach (HotKeySetting setting in this)
            {
                if (setting.Snippet == snippet)
                {
                    return setting;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same lowercased comparison as Contains(string) and returns the first matching
        /// entry or null.
        /// </summary>
        public HotKeySetting HotKeyForFilePath(string filePath)
        {
            filePath = filePath.ToLower();

            foreach (HotKeySetting setting in this)
            {
                if (setting.SnippetPath.ToLower() == filePath)
                {
                    return setting;
                }
            }

            return null;
        }
    }

}
