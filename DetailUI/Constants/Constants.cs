/*
 * Extends the shared constants with a tab layout path under the snippet config folder.
 */
namespace LanraFen.DetailUI.Constants
{
    public class Constants : Interface.Constants.Constants
    {
        public static string TabConfigPath => LanraFen.Infrastructure.Interface.Constants.Constants.SnippetConfigFolder + "TabLayout.config";
    }
}
