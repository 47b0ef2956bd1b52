using DataAccess.Entity;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class TransferenciaDeAnimaisRepository : RepositoryBase, ITransferenciaDeAnimaisRepository
    {
        public TransferenciaDeAnimaisBO ConsultaTransferencia(int id)
        {
            throw new NotImplementedException();
        }

        public void ExcluiTransferencias(IEnumerable<int> idsBrirenixTransferencias)
        {
            throw new NotImplementedException();
        }

        public void ExcluiTransferenciasRelacionadasAPesagemVacinacao(int idPesagemVacinacao)
        {
            throw new NotImplementedException();
        }

        public void SalvaTransferencia(TransferenciaDeAnimaisBO bo)
        {
            throw new NotImplementedException();
        }

        public void SalvaTransferencias(IEnumerable<TransferenciaDeAnimaisBO> transferencias)
        {
            throw new NotImplementedException();
        }
    }
}
