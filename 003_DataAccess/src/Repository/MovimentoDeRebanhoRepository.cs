using DataAccess.Entity;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class MovimentoDeRebanhoRepository : RepositoryBase, IMovimentoDeRebanhoRepository
    {
        public MovimentoDeRebanhoBO Consulta(int id)
        {
            throw new NotImplementedException();
        }

        public void DesvinculaNotasDeFornecedores(int idMovimento)
        {
            throw new NotImplementedException();
        }

        public void DesvinculaNotasDeSaida(int idMovimento)
        {
            throw new NotImplementedException();
        }

        public void ExcluiMovimentos(IEnumerable<int> idsDosMovimentos)
        {
            throw new NotImplementedException();
        }

        public void ExcluiMovimentosRelacionadosAPesagemVacinacao(int idPesagemVacinacao)
        {
            throw new NotImplementedException();
        }

        public void Salva(MovimentoDeRebanhoBO bo)
        {
            throw new NotImplementedException();
        }

        public void Salva(IEnumerable<MovimentoDeRebanhoBO> movimentos)
        {
            throw new NotImplementedException();
        }

        public void VinculaNotaDeFornecedor(int idMovimento, int idNotaDeFornecedor)
        {
            throw new NotImplementedException();
        }

        public void VinculaNotaDeSaida(int idMovimento, int idNotaDeSaida)
        {
            throw new NotImplementedException();
        }
    }
}
