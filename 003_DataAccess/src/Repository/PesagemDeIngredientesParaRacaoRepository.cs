using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class PesagemDeIngredientesParaRacaoRepository : RepositoryBase, IPesagemDeIngredientesParaRacaoRepository
    {
        public PesagemDeIngredientesParaRacaoBO ConsultaPesagem(int idPesagem)
        {
            throw new NotImplementedException();
        }

        public void ExcluiPesagem(int idDosagem)
        {
            throw new NotImplementedException();
        }

        public void SalvaPesagem(PesagemDeIngredientesParaRacaoBO pesagemBO)
        {
            throw new NotImplementedException();
        }
    }
}
