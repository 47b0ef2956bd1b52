using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class DosagemDeMedicamentosParaRacaoRepository : RepositoryBase, IDosagemDeMedicamentosParaRacaoRepository
    {
        public DosagemDeMedicamentosParaRacaoBO ConsultaDosagem(int idDosagem)
        {
            throw new NotImplementedException();
        }

        public void ExcluiDosagem(int idDosagem)
        {
            throw new NotImplementedException();
        }

        public void SalvaDosagem(DosagemDeMedicamentosParaRacaoBO dosagemBO)
        {
            throw new NotImplementedException();
        }
    }
}
