using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class JustificativaDeDiferencaDePesagemRepository : RepositoryBase, IJustificativaDeDiferencaDePesagemRepository
    {
        public JustificativaDeDiferencaDePesagemBO ConsultaJustificativaDaPesagem(int idPesagem)
        {
            throw new NotImplementedException();
        }

        public void ExcluiJustificativa(int idPesagem)
        {
            throw new NotImplementedException();
        }

        public void SalvaJustificativa(JustificativaDeDiferencaDePesagemBO justificativaBO)
        {
            throw new NotImplementedException();
        }
    }
}
