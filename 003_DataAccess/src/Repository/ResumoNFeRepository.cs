using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ResumoNFeRepository : RepositoryBase, IResumoNFeRepository
    {
        public ResumoNFeBO ConsultaResumo(int idResumo)
        {
            throw new NotImplementedException();
        }

        public List<ResumoNFeBO> ListaResumosUsandoChaveDeAcesso(IEnumerable<string> chavesDeAcesso)
        {
            throw new NotImplementedException();
        }

        public void SalvaResumo(ResumoNFeBO resumo)
        {
            throw new NotImplementedException();
        }

        public void SalvaResumos(IEnumerable<ResumoNFeBO> resumosExistentes)
        {
            throw new NotImplementedException();
        }
    }
}
