using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ContaDeAdiantamentoRepository : RepositoryBase, IContaDeAdiantamentoRepository
    {
        public ContaDeAdiantamentoBO Consulta(int idContaDeAdiantamento)
        {
            throw new NotImplementedException();
        }

        public ContaDeAdiantamentoBO Consulta(int idEmpresaDestino, int idFornecedorDestino)
        {
            throw new NotImplementedException();
        }

        public decimal ConsultaSaldo(int idContaDeAdiantamento, DateTime data)
        {
            throw new NotImplementedException();
        }

        public void Exclui(int idConta)
        {
            throw new NotImplementedException();
        }

        public void Salva(ContaDeAdiantamentoBO adiantamentoBO)
        {
            throw new NotImplementedException();
        }
    }
}
