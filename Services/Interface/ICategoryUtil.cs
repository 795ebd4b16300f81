/*
 * Declares category lookup by public name, a default category, and replacement of the whole
 * category list.
 */
using System.Collections.Generic;

namespace LanraFen.Services.Interface
{
    public interface ICategoryUtil
    {
        List<Category> GetCategories();

        string GetInternalName(string publicName);

        Category GetCategory(string publicName);

        Category GetDefaultCategory();

        void UpdateCategories(List<Category> categories);
    }
}
