using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AutorizacaoDePagamentoRepository : RepositoryBase, IAutorizacaoDePagamentoRepository
    {
        public AutorizacaoDePagamentoBO Consulta(int idAutorizacaoDePagamento)
        {
            throw new NotImplementedException();
        }

        public void Exclui(IEnumerable<int> idsAutorizacoes)
        {
            throw new NotImplementedException();
        }

        public List<AutorizacaoDePagamentoBO> Lista(IEnumerable<int> idsAutorizacoes)
        {
            throw new NotImplementedException();
        }

        public void Salva(AutorizacaoDePagamentoBO autorizacao)
        {
            throw new NotImplementedException();
        }

        public void Salva(IEnumerable<AutorizacaoDePagamentoBO> autorizacoes)
        {
            throw new NotImplementedException();
        }
    }
}
