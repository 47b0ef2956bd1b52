using DataAccess.Entity;
using Domain.Ixverencao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ImportacaoDeDadosRepository : RepositoryBase, IImportacaoDeDadosRepository
    {
        public void SalvaImportacao(ImportacaoDeDadosBO importacaoBO)
        {
            throw new NotImplementedException();
        }
    }
}
