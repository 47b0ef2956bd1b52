using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ExportacaoContabilRepository : RepositoryBase, IExportacaoContabilRepository
    {
        public void ExcluiExportacoes(IEnumerable<int> idsExportacoes)
        {
            throw new NotImplementedException();
        }

        public void SalvaExportacao(ExportacaoContabilBO exportacao)
        {
            throw new NotImplementedException();
        }
    }
}
