/*
 * Exposes the fleet integration repository, unchanged, under a plural class name.
 */
namespace DataAccess.Repository
{
    public class ParametrosDeIntegracaoFrotasRepository : ParametroDeIntegracaoFrotasRepository { }
}
