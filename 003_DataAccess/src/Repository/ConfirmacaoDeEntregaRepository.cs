using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ConfirmacaoDeEntregaRepository : RepositoryBase, IConfirmacaoDeEntregaRepository
    {
        public ConfirmacaoDeEntregaBO ConsultaConfirmacao(int idConfirmacao)
        {
            throw new NotImplementedException();
        }

        public ConfirmacaoDeEntregaBO ConsultaConfirmacaoDaNota(int id)
        {
            throw new NotImplementedException();
        }

        public void ExcluiConfirmacao(int idConfirmacao)
        {
            throw new NotImplementedException();
        }

        public List<ConfirmacaoDeEntregaBO> ListaConfirmacoesBrirenixNotas(IEnumerable<int> idsNotasFiscais)
        {
            throw new NotImplementedException();
        }

        public void SalvaConfirmacao(ConfirmacaoDeEntregaBO confirmacao)
        {
            throw new NotImplementedException();
        }
    }
}
