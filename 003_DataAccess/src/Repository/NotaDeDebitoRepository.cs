using DataAccess.Entity;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class NotaDeDebitoRepository : RepositoryBase, INotaDeDebitoRepository
    {
        public NotaDeDebitoBO ConsultaNota(int idNotaDeDebito)
        {
            throw new NotImplementedException();
        }

        public NotaDeDebitoBO ConsultaNotaVinculadaAMovimentacaoFinanceira(int idMovimentacao)
        {
            throw new NotImplementedException();
        }

        public void ExcluiNota(int idNota)
        {
            throw new NotImplementedException();
        }

        public List<NotaDeDebitoBO> ListaNotas(IEnumerable<int> idsNotasOrigem)
        {
            throw new NotImplementedException();
        }

        public void SalvaNota(NotaDeDebitoBO notaDeDebito)
        {
            throw new NotImplementedException();
        }

        public void SalvaNotas(IEnumerable<NotaDeDebitoBO> notasOrigem)
        {
            throw new NotImplementedException();
        }
    }
}
