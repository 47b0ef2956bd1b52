using DataAccess.Context;
using DataAccess.Entity;
using Domain.interfaces;
using Domain.Integracao;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The access tokens of the integration API. A token is checked before any database is chosen,
    /// so it is looked for in each configured database in turn.
    /// </summary>
    public class TokenDeAutenticacaoRepository : RepositoryBase, ITokenDeAutenticacaoRepository
    {
        /// <summary>
        /// Null when no configured database knows the token. A token row that names no database
        /// opens the database it is kept in.
        /// </summary>
        public TokenDeAutenticacaoBO Consulta(string token)
        {
            if (token == null) return null;
            foreach (var nomeDoBanco in AppDataContext.Parameters.DatabaseNames)
            {
                WorkingUnit.InitWithoutSession(nomeDoBanco);
                try
                {
                    var registro = Db.GetTable<TokenDeAutenticacaoEntity>().FirstOrDefault(t => t.Token == token);
                    if (registro != null)
                        return new TokenDeAutenticacaoBO { Token = registro.Token, NomeDoBancoDeDados = string.IsNullOrEmpty(registro.NomeDoBancoDeDados) ? nomeDoBanco : registro.NomeDoBancoDeDados };
                }
                finally
                {
                    WorkingUnit.FinalizeWork();
                }
            }
            return null;
        }
    }
}
