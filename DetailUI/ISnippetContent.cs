/*
 * Defines the snippet content editor: the selected snippet and folder, content as plain text and
 * RTF, a category chosen from a settable list, and the indentation settings used to configure its
 * syntax box.
 */
using System.Collections.Generic;
using LanraFen.Services.Interface;
namespace LanraFen.DetailUI
{
    public interface ISnippetContent
    {
        Snippet SelectedSnippet { get; set; }
        Folder SelectedFolder { get; set; }
        void ViewChanged();
        string ContentText { get; set; }
        string ContentRtf { get; set; }
        string Category { get; set; }
        void ClearValues();
        void SetupCategories();
        
        List<Category> Categories { get; set; }
        bool Enabled { set; }
        bool UseSpaces { get; set; }
        int NumSpaces { get; set; }
        void ConfigureSyntaxBox();
    }
}
