using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ExportacaoEFDRepository : RepositoryBase, IExportacaoEFDRepository
    {
        public void ExcluiExportacoes(IEnumerable<int> idsExportacoes)
        {
            throw new NotImplementedException();
        }

        public void SalvaExportacao(ExportacaoEFDDTO exportacao)
        {
            throw new NotImplementedException();
        }
    }
}
