using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ToleranciasPesagemIngredientesParaRacoesRepository : RepositoryBase, IToleranciasPesagemIngredientesParaRacoesRepository
    {
        public ToleranciasPesagemIngredientesParaRacoesBO Consulta()
        {
            throw new NotImplementedException();
        }

        public void Salva(ToleranciasPesagemIngredientesParaRacoesBO tolerancias)
        {
            throw new NotImplementedException();
        }
    }
}
