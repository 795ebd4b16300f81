/*
 * Adds two folder-name constants, "personal" and "favorites", to the shared interface constants.
 */
using System.Xml.Serialization;
using System.Web;

namespace LanraFen.Snipplr.Constants
{
    public class Constants : LanraFen.Snipplr.Interface.Constants.Constants
    {

        public const string PersonalFolder = "personal";
        public const string FavoriteFolder = "favorites";
    }

}
