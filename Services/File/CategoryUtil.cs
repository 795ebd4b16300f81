using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using LanraFen.Services.Interface;

namespace LanraFen.Services.File
{
    /// <summary>
    /// The snippet categories (languages): public and internal names, syntax file and comment
    /// markers. The list ships beside the program as Categories.xml; once the user edits it, the
    /// edited copy in the settings folder is used instead.
    /// </summary>
    public class CategoryUtil : ICategoryUtil
    {
        #region Fields
        /// <summary>
        /// The file name of the category list, beside the program and in the settings folder.
        /// </summary>
        public const string CategoriesFileName = "Categories.xml";

        private IConfigurationService _ConfigurationService;
        private List<Category> _Categories;
        #endregion

        #region Constructors
        [InjectionConstructor]
        public CategoryUtil([ServiceDependency] IConfigurationService configurationService)
        {
            _ConfigurationService = configurationService;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The user's edited list.
        /// </summary>
        public static string UserCategoriesPath
        {
            get { return LanraFen.Infrastructure.Interface.Constants.Constants.SnippetConfigFolder + CategoriesFileName; }
        }

        /// <summary>
        /// The list that ships with the program.
        /// </summary>
        public static string ShippedCategoriesPath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(CategoryUtil).Assembly.Location), CategoriesFileName); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The categories, sorted by public name.
        /// </summary>
        public List<Category> GetCategories()
        {
            if (_Categories == null)
                _Categories = _Load();
            return _Categories;
        }

        public string GetInternalName(string publicName)
        {
            Category category = GetCategory(publicName);
            return category == null ? null : category.InternalName;
        }

        /// <summary>
        /// The category with this public name, else the one with this internal name (Snipplr
        /// stores its language id), else null.
        /// </summary>
        public Category GetCategory(string publicName)
        {
            if (string.IsNullOrEmpty(publicName))
                return null;
            List<Category> categories = GetCategories();
            Category found = categories.Find(c => c.Equals(publicName));
            if (found == null)
                found = categories.Find(c => string.Equals(c.InternalName, publicName, StringComparison.OrdinalIgnoreCase));
            return found;
        }

        /// <summary>
        /// The category named by the settings' DefaultCategory, else the first one.
        /// </summary>
        public Category GetDefaultCategory()
        {
            Category category = GetCategory(_ConfigurationService.GetConfiguration().DefaultCategory);
            if (category == null && GetCategories().Count > 0)
                category = GetCategories()[0];
            return category;
        }

        /// <summary>
        /// Replaces the list and saves it as the user's copy.
        /// </summary>
        public void UpdateCategories(List<Category> categories)
        {
            List<Category> sorted = new List<Category>(categories);
            sorted.Sort();
            Directory.CreateDirectory(LanraFen.Infrastructure.Interface.Constants.Constants.SnippetConfigFolder);
            using (FileStream stream = new FileStream(UserCategoriesPath, FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(typeof(List<Category>)).Serialize(stream, sorted);
            }
            _Categories = sorted;
        }

        private static List<Category> _Load()
        {
            string path = System.IO.File.Exists(UserCategoriesPath) ? UserCategoriesPath : ShippedCategoriesPath;
            List<Category> categories;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                categories = (List<Category>)new XmlSerializer(typeof(List<Category>)).Deserialize(stream);
            }
            categories.Sort();
            return categories;
        }
        #endregion
    }
}
