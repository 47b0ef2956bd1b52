using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ExportacaoIRPFRepository : RepositoryBase, IExportacaoIRPFRepository
    {
        public void ExcluiExportacoes(IEnumerable<int> idsExportacoes)
        {
            throw new NotImplementedException();
        }

        public void SalvaExportacao(ExportacaoIRPFDTO exportacao)
        {
            throw new NotImplementedException();
        }
    }
}
