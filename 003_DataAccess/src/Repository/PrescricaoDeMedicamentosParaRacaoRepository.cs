using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class PrescricaoDeMedicamentosParaRacaoRepository : RepositoryBase, IPrescricaoDeMedicamentosParaRacaoRepository
    {
        public PrescricaoDeMedicamentosParaRacaoBO ConsultaPrescricao(int idPrescricao)
        {
            throw new NotImplementedException();
        }

        public void ExcluiPrescricao(int idPrescricao)
        {
            throw new NotImplementedException();
        }

        public void SalvaPrescricao(PrescricaoDeMedicamentosParaRacaoBO prescricaoBO)
        {
            throw new NotImplementedException();
        }
    }
}
