using DataAccess.Entity;
using Domain.Ixverencao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ExportacaoDeDadosRepository : RepositoryBase, IExportacaoDeDadosRepository
    {
        public void SalvaExportacao(ExportacaoDeDadosBO exportacaoBO)
        {
            throw new NotImplementedException();
        }
    }
}
