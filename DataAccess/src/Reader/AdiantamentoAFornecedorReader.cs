/*
 * Loads one supplier advance movement by id, together with the name of the user who recorded it.
 * When the movement is linked to a purchase order, it also carries a summary of that order with
 * its current value and the debits advanced against it. Everything comes from a single query that
 * takes the first matching row.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one movement of a supplier advance account, with the user who recorded it and the
    /// purchase order it was paid for, if any, with the total advanced on that order.
    /// </summary>
    public class AdiantamentoAFornecedorReader : BasicReader
    {
        /// <summary>
        /// Returns null when no movement has the given id, because FirstOrDefault then finds no
        /// row.
        /// </summary>
        public AdiantamentoAFornecedorDTO Consulta(int idAdiantamento)
        {
            // The left joins keep the movement when its user or purchase order is absent. With no
            // order, the ordem == null check sets OrdemDeCompra to null instead of building an
            // empty summary.
            var adiantamentos = from adiantamento in Db.GetTable<Adiantamento>()
                                join usuario in Db.GetTable<UsuarioEntity>() on adiantamento.IdUsuario equals usuario.Id into usuarios
                                from usuario in usuarios.DefaultIfEmpty()
                                join ordem in Db.GetTable<OrdemDeCompraEntity>() on adiantamento.IdOrdemDeCompra equals ordem.Id into ordens
                                from ordem in ordens.DefaultIfEmpty()
                                where adiantamento.Id == idAdiantamento
                                select new AdiantamentoAFornecedorDTO
                                {
                                    // ValorTotalDosAdiantamentos sums only the DEBITO movements
                                    // linked to the same purchase order, whatever advance account
                                    // they sit on, and this movement is included. For example,
                                    // debits of 300 and 200 plus a credit of 100 give 500. The
                                    // (decimal?) cast lets Sum return null over no rows, and ??
                                    // turns that into 0.
                                    Id = adiantamento.Id,
                                    TimeStamp = adiantamento.TimeStamp,
                                    IdContaDeAdiantamento = adiantamento.IdContaDeAdiantamento,
                                    Natureza = adiantamento.Natureza,
                                    Data = adiantamento.Data,
                                    Historico = adiantamento.Historico,
                                    Valor = adiantamento.Valor,
                                    NumeroDocumento = adiantamento.NumeroDocumento,
                                    Tipo = adiantamento.Tipo,
                                    IdLocalArmazenagem = adiantamento.IdLocalArmazenagem,
                                    IdItemDeEstoque = adiantamento.IdItemDeEstoque,
                                    Quantidade = adiantamento.Quantidade,
                                    PrecoUnitario = adiantamento.PrecoUnitario,
                                    IdContaCorrente = adiantamento.IdContaCorrente,
                                    IdAnoAgricola = adiantamento.IdAnoAgricola,
                                    IdMovimentacaoFinanceira = adiantamento.IdMovimentacaoFinanceira,
                                    IdUsuario = adiantamento.IdUsuario,
                                    NomeDoUsuario = usuario.Nome,
                                    DataEHora = adiantamento.DataEHora,
                                    IdUnidadeDeNegocio = adiantamento.IdUnidadeDeNegocio,
                                    IdImovelRural = adiantamento.IdImovelRural,
                                    IdEmpresa = adiantamento.IdEmpresa,
                                    OrdemDeCompra = ordem == null ? null : new AdiantamentoAFornecedorDTO.OrdemDeCompraDTO
                                    {
                                        Id = ordem.Id,
                                        NumeroDoPedido = ordem.NumeroDoPedido,
                                        ValorTotal = ordem.ValorAtualEmMoedaCorrente,
                                        ValorTotalDosAdiantamentos = Db.GetTable<Adiantamento>()
                                            .Where(a => a.IdOrdemDeCompra == ordem.Id && a.Natureza == "DEBITO")
                                            .Sum(a => (decimal?)a.Valor) ?? 0m
                                    }
                                };
            // The where clause is on the primary key, so at most one row is expected here.
            return adiantamentos.FirstOrDefault();
        }
    }
}
