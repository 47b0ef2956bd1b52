/*
 * Three string constants, each value spelled exactly like its member name.
 */
namespace Constants.Constants
{
     public class Visibilidade
    {
        public const string Collapsed = "Collapsed";
        public const string Hidden = "Hidden";
        public const string Visible = "Visible";
    }
}
