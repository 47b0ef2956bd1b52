using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FaturaRepository : RepositoryBase, IFaturaRepository
    {
        public FaturaBO ConsultaFatura(int idOrigem)
        {
            throw new NotImplementedException();
        }

        public FaturaBO ConsultaFaturaDeNotaDeDebito(int id)
        {
            throw new NotImplementedException();
        }

        public FaturaBO ConsultaFaturaDeNotaFiscalDeServicos(int idNota)
        {
            throw new NotImplementedException();
        }

        public void ExcluiFatura(int idFatura)
        {
            throw new NotImplementedException();
        }

        public List<FaturaBO> ListaFaturasDeNotaFiscalDeSaida(int idNota)
        {
            throw new NotImplementedException();
        }

        public List<RetencaoDeContaAReceberDTO> ListaRetencoesDeContaAReceber(int idContaAReceber)
        {
            throw new NotImplementedException();
        }

        public void SalvaFatura(FaturaBO fatura)
        {
            throw new NotImplementedException();
        }

        public void SalvaFaturas(IEnumerable<FaturaBO> faturas)
        {
            throw new NotImplementedException();
        }
    }
}
