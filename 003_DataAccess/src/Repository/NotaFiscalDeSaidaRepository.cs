using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class NotaFiscalDeSaidaRepository : RepositoryBase, INotaFiscalDeSaidaRepository
    {
        public void CancelaDispensaDeConfirmacaoDeEntrega(int idNota)
        {
            throw new NotImplementedException();
        }

        public NotaFiscalDeSaidaBO Consulta(int idOrigem)
        {
            throw new NotImplementedException();
        }

        public int ConsultaNumeroDaUltimaNota(int idInscricaoEstadual)
        {
            throw new NotImplementedException();
        }

        public void DispensaConfirmacaoDeEntrega(IEnumerable<int> idsNotas)
        {
            throw new NotImplementedException();
        }

        public void Exclui(int idNota)
        {
            throw new NotImplementedException();
        }

        public List<NotaFiscalDeSaidaBO> Lista(IEnumerable<int> idsNotasFiscaisDeSaida)
        {
            throw new NotImplementedException();
        }

        public List<NotaFiscalDeSaidaBO> Lista(IEnumerable<string> chavesDeAcesso)
        {
            throw new NotImplementedException();
        }

        public void Salva(NotaFiscalDeSaidaBO nf)
        {
            throw new NotImplementedException();
        }

        public void SalvaEvento(NotaFiscalDeSaidaBO.Evento eventoBO)
        {
            throw new NotImplementedException();
        }
    }
}
