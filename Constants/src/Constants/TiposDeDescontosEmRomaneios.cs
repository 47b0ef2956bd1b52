/*
 * Two uppercase labels, "ORIGEM" and "DESTINO", with no list helper.
 */
namespace Constants.Constants
{
    public class TiposDeDescontosEmRomaneios
    {
        
        public const string Origem = "ORIGEM";
        public const string Destino = "DESTINO";
    }
}
