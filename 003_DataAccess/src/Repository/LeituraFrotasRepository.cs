using DataAccess.Entity;
using DataTransfer.Proxy;
using Domain.Frotas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class LeituraFrotasRepository : RepositoryBase, ILeituraFrotasRepository
    {
        public void AtualizaExcecoes(IEnumerable<ExcecaoFrotasProxy> excecoesProblematicasProcessadas)
        {
            throw new NotImplementedException();
        }

        public void ExcluiExcecoes(IEnumerable<ExcecaoFrotasProxy> excecoesProcessadasComSucesso)
        {
            throw new NotImplementedException();
        }

        public void Inclui(LeituraFrotasBO leitura)
        {
            throw new NotImplementedException();
        }
    }
}
