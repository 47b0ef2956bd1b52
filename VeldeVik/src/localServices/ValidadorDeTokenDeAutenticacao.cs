/*
 * Looks up a token in a new Repositorio and returns the database name stored with it, throwing
 * when the token is null or unknown.
 */
using DataAccess.Context;

namespace VeldeVik.localServices
{
    public class ValidadorDeTokenDeAutenticacao
    {
        public string ValidaToken(string token)
        {
            var repositorio = new Repositorio();
            var tokenBO = repositorio.TokensDeAutenticacao.Consulta(token);
            if (token == null || tokenBO == null)
                throw new System.Exception("Token inválido!");

            return tokenBO.NomeDoBancoDeDados;
        }
    }
}
