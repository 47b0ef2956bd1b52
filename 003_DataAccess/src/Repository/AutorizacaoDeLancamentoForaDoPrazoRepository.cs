using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AutorizacaoDeLancamentoForaDoPrazoRepository : RepositoryBase, IAutorizacaoDeLancamentoForaDoPrazoRepository
    {
        public List<AutorizacaoDeLancamentoForaDoPrazoBO> ListaAutorizacoesIdentificadas(IEnumerable<string> uidsAutorizacoes)
        {
            throw new NotImplementedException();
        }

        public List<AutorizacaoDeLancamentoForaDoPrazoBO> ListaAutorizacoesVigentes(int idUsuario)
        {
            throw new NotImplementedException();
        }

        public void Salva(AutorizacaoDeLancamentoForaDoPrazoBO autorizacao)
        {
            throw new NotImplementedException();
        }
    }
}
