using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FaturavelRepository : RepositoryBase, IFaturavelRepository
    {
        public void AlteraValores(ValoresDeFaturavelDTO valores)
        {
            throw new NotImplementedException();
        }

        public FaturavelBO Consulta(int idFaturavel)
        {
            throw new NotImplementedException();
        }

        public void Exclui(IEnumerable<int> idsFaturaveis)
        {
            throw new NotImplementedException();
        }

        public List<FaturavelBO> Lista(IEnumerable<int> idsDosFaturaveis)
        {
            throw new NotImplementedException();
        }

        public List<FaturavelBO> ListaFaturaveisBrirenixOrigens(string origem, IEnumerable<int> idsOrigens)
        {
            throw new NotImplementedException();
        }

        public List<FaturavelBO> ListaFaturaveisRelacionadosANotaDeDebito(int idNota)
        {
            throw new NotImplementedException();
        }

        public List<FaturavelBO> ListaFaturaveisRelacionadosANotaDeServicos(int id)
        {
            throw new NotImplementedException();
        }

        public List<FaturavelBO> ListaFaturaveisRelacionadosAOrdemDeServicoFrotas(OrdemDeServicoFrotasBO ordem)
        {
            throw new NotImplementedException();
        }

        public void RegistraCancelamentoDeNotaFiscalDeCompra(NotaFiscalDeCompraDTO nota)
        {
            throw new NotImplementedException();
        }

        public void Salva(IEnumerable<FaturavelBO> faturaveisGerados)
        {
            throw new NotImplementedException();
        }

        public void Salva(FaturavelBO faturavel)
        {
            throw new NotImplementedException();
        }

        public void SalvaFaturavel(FaturavelDTO faturavelASerGerado)
        {
            throw new NotImplementedException();
        }
    }
}
