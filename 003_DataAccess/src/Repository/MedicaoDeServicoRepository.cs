using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class MedicaoDeServicoRepository : RepositoryBase, IMedicaoDeServicoRepository
    {
        public MedicaoDeServicoBO ConsultaMedicao(int idOrigem)
        {
            throw new NotImplementedException();
        }

        public void ExcluiMedicoes(IEnumerable<int> ids)
        {
            throw new NotImplementedException();
        }

        public List<MedicaoDeServicoBO> ListaMedicoesDeOrdemDeCompra(int id)
        {
            throw new NotImplementedException();
        }

        public void SalvaMedicao(MedicaoDeServicoBO med)
        {
            throw new NotImplementedException();
        }
    }
}
