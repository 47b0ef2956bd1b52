using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Obrigacoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ObrigacaoAgendadaRepository : RepositoryBase, IObrigacaoAgendadaRepository
    {
        public List<ObrigacaoAgendadaBO> Lista(int idCliente, int idObrigacao, DateTime dataInicial, DateTime dataFinal)
        {
            throw new NotImplementedException();
        }

        public List<ObrigacaoAgendadaBO> Lista(DateTime dataFinal)
        {
            throw new NotImplementedException();
        }

        public void Salva(ObrigacaoAgendadaDTO obrigacaoAgendada)
        {
            throw new NotImplementedException();
        }

        public void Salva(IEnumerable<ObrigacaoAgendadaBO> lista)
        {
            throw new NotImplementedException();
        }
    }
}
