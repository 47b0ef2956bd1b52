using DataAccess.Entity;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class PesagemVacinacaoRepository : RepositoryBase, IPesagemVacinacaoRepository
    {
        public PesagemVacinacaoBO Consulta(int idPesagemVacinacao)
        {
            throw new NotImplementedException();
        }

        public void Exclui(int idPesagemVacinacao)
        {
            throw new NotImplementedException();
        }

        public void Salva(PesagemVacinacaoBO pesagemVacinacao)
        {
            throw new NotImplementedException();
        }
    }
}
