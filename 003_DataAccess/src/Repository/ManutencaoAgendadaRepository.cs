using DataAccess.Entity;
using Domain.Frota;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ManutencaoAgendadaRepository : RepositoryBase, IManutencaoAgendadaRepository
    {
        public ManutencaoAgendadaBO ConsultaManutencao(int idManutencaoAgendada)
        {
            throw new NotImplementedException();
        }

        public int ConsultaUltimoId()
        {
            throw new NotImplementedException();
        }

        public void ExcluiManutencoes(IEnumerable<int> idsManutencoes)
        {
            throw new NotImplementedException();
        }

        public List<ManutencaoAgendadaBO> ListaManutencoesFuturas(int idRegraDeManutencao)
        {
            throw new NotImplementedException();
        }

        public List<ManutencaoAgendadaBO> ListaManutencoesFuturas()
        {
            throw new NotImplementedException();
        }

        public void SalvaManutencao(ManutencaoAgendadaBO manutencaoAgendada)
        {
            throw new NotImplementedException();
        }

        public void SalvaManutencoes(IEnumerable<ManutencaoAgendadaBO> manutencoesAgendadas)
        {
            throw new NotImplementedException();
        }
    }
}
