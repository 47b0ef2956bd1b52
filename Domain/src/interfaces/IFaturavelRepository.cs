/*
 * Declares the storage contract for FaturavelBO, mixing business objects and DTOs: AlteraValores
 * takes a ValoresDeFaturavelDTO, SalvaFaturavel a FaturavelDTO, and
 * RegistraCancelamentoDeNotaFiscalDeCompra a NotaFiscalDeCompraDTO. Listings go by id set, by
 * origem with idOrigem values, or by a related nota de débito, nota de serviços or
 * OrdemDeServicoFrotasBO.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IFaturavelRepository
    {
        void AlteraValores(ValoresDeFaturavelDTO valores);
        FaturavelBO Consulta(int idFaturavel);
        void Exclui(IEnumerable<int> idsFaturaveis);
        List<FaturavelBO> Lista(IEnumerable<int> idsDosFaturaveis);
        List<FaturavelBO> ListaFaturaveisDasOrigens(string origem, IEnumerable<int> idsOrigens);
        List<FaturavelBO> ListaFaturaveisRelacionadosANotaDeDebito(int idNota);
        List<FaturavelBO> ListaFaturaveisRelacionadosANotaDeServicos(int id);
        /// <summary>
        /// Takes the whole OrdemDeServicoFrotasBO rather than its id.
        /// </summary>
        List<FaturavelBO> ListaFaturaveisRelacionadosAOrdemDeServicoFrotas(OrdemDeServicoFrotasBO ordem);
        void RegistraCancelamentoDeNotaFiscalDeCompra(NotaFiscalDeCompraDTO nota);
        void Salva(IEnumerable<FaturavelBO> faturaveisGerados);
        void Salva(FaturavelBO faturavel);
        void SalvaFaturavel(FaturavelDTO faturavelASerGerado);
    }
}
