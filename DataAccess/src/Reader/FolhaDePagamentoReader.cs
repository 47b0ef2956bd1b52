/*
 * Loads one payroll by id in four steps. The first query reads the payroll row and outer-joins its
 * cost centre, agricultural year, employee and rural property for their names. Further queries,
 * each filtered by the same id, read its event values, its accounting items and its supplier
 * commitments. In memory, the event rows are split by their type text into earnings, deductions
 * and taxes, and every list is wrapped in a BindingList on the DTO. The DTO's total methods run
 * last, once every list is in place.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// One payroll with its events (earnings, deductions and taxes), its debits and credits (each
    /// value also in the debit or credit column of its side) and its commitments to suppliers.
    /// </summary>
    public class FolhaDePagamentoReader : BasicReader
    {
        /// <summary>
        /// Null when there is no such payroll.
        /// </summary>
        public FolhaDePagamentoDTO Consulta(int idFolha)
        {
            // Each DefaultIfEmpty turns its join into a left join, so the payroll is still found
            // when its cost centre, year, employee or property id matches no row.
            var folha = (from f in Db.GetTable<FolhaDePagamentoEntity>()
                         where f.Id == idFolha
                         join centro in Db.GetTable<CentroDeCustoEntity>() on f.IdCentroDeCusto equals centro.Id into centros
                         from centro in centros.DefaultIfEmpty()
                         join ano in Db.GetTable<AnoAgricolaEntity>() on f.IdAnoAgricola equals ano.Id into anos
                         from ano in anos.DefaultIfEmpty()
                         join funcionario in Db.GetTable<ClienteFornecedorEntity>() on f.IdFuncionario equals funcionario.Id into funcionarios
                         from funcionario in funcionarios.DefaultIfEmpty()
                         join imovel in Db.GetTable<ImovelRuralEntity>() on f.IdImovel equals imovel.Id into imoveis
                         from imovel in imoveis.DefaultIfEmpty()
                         select new { f, NomeDoCentro = centro.Nome, IdUnidade = centro.IdUnidadeDeNegocio, NomeDoAno = ano.AnoFormatado, NomeDoFuncionario = funcionario.Nome, imovel.Matricula, NomeDoImovel = imovel.Nome })
                        .FirstOrDefault();
            // Returning here means the event, item and commitment queries never run for an id with
            // no payroll.
            if (folha == null) return null;

            // The inner join drops values whose event is missing. Rows are sorted by event code,
            // then value id. The earnings, deductions and taxes lists are filtered from this list
            // and keep that order. A value whose type is not exactly "PROVENTO", "DESCONTO" or
            // "TRIBUTO" lands in none of them.
            var eventos = (from valor in Db.GetTable<ValorDeEventoDeFolhaDePagamentoEntity>()
                           where valor.IdFolha == idFolha
                           join evento in Db.GetTable<EventoDeFolhaDePagamentoEntity>() on valor.IdEvento equals evento.Id
                           orderby evento.Codigo, valor.Id
                           select new { valor, evento.Codigo, evento.Nome }).ToList();

            // Sorted by nature in descending text order, then by account classification and item
            // id. The inner join drops items whose account is missing.
            var itens = (from item in Db.GetTable<ItemDeFolhaDePagamentoEntity>()
                         where item.IdFolha == idFolha
                         join conta in Db.GetTable<ContaContabilEntity>() on item.IdContaContabil equals conta.Id
                         orderby item.Natureza descending, conta.Classificacao, item.Id
                         select new FolhaDePagamentoDTO.Item
                         {
                             Id = item.Id,
                             TimeStamp = item.TimeStamp,
                             IdFolha = item.IdFolha,
                             IdContaContabil = item.IdContaContabil,
                             Natureza = item.Natureza,
                             Valor = item.Valor,
                             CodigoReduzido = conta.CodigoReduzido,
                             NomeDaContaContabil = conta.Nome
                         }).ToList();
            // Splits each value into the debit or credit column by an exact comparison with
            // "DEBITO". Any other nature, including null or lower-case text, goes to the credit
            // column. For example, Valor 150 with Natureza "DEBITO" sets ValorDebito to 150 and
            // leaves ValorCredito as it was.
            foreach (var item in itens)
            {
                if (item.Natureza == "DEBITO") item.ValorDebito = item.Valor;
                else item.ValorCredito = item.Valor;
            }

            // Commitments are sorted by due date, then id. The inner join drops any commitment
            // whose account is missing.
            var compromissos = (from compromisso in Db.GetTable<CompromissoDeFolhaDePagamentoEntity>()
                                where compromisso.IdFolha == idFolha
                                join conta in Db.GetTable<ContaContabilEntity>() on compromisso.IdContaContabil equals conta.Id
                                orderby compromisso.Vencimento, compromisso.Id
                                select new FolhaDePagamentoDTO.Compromisso
                                {
                                    Id = compromisso.Id,
                                    TimeStamp = compromisso.TimeStamp,
                                    IdFolha = compromisso.IdFolha,
                                    IdContaContabil = compromisso.IdContaContabil,
                                    IdFornecedor = compromisso.IdFornecedor,
                                    IdContaAPagar = compromisso.IdContaAPagar,
                                    Vencimento = compromisso.Vencimento,
                                    Valor = compromisso.Valor,
                                    CodigoReduzido = conta.CodigoReduzido,
                                    NomeDaContaContabil = conta.Nome
                                }).ToList();

            // IdUnidadeDeNegocio comes from the cost centre, not from the payroll row.
            // DescricaoDoImovel is null when the payroll has no property id. Otherwise it joins
            // registration and name, so Matricula "123" and name "Sede" give "123 - Sede".
            var dto = new FolhaDePagamentoDTO
            {
                Id = folha.f.Id,
                TimeStamp = folha.f.TimeStamp,
                IdEmpresa = folha.f.IdEmpresa,
                IdCentroDeCusto = folha.f.IdCentroDeCusto,
                IdUnidadeDeNegocio = folha.IdUnidade,
                IdAnoAgricola = folha.f.IdAnoAgricola,
                Categoria = folha.f.Categoria,
                DataDeReferencia = folha.f.DataDeReferencia,
                DataDeLancamento = folha.f.DataDeLancamento,
                Historico = folha.f.Historico,
                NomeDoAnoAgricola = folha.NomeDoAno,
                NomeDoCentroDeCusto = folha.NomeDoCentro,
                ContemProventos = folha.f.ContemProventos,
                ValorTotalLiquido = folha.f.ValorTotalLiquido,
                MatriculaCEI = folha.f.MatriculaCEI,
                IdFuncionario = folha.f.IdFuncionario,
                NomeDoFuncionario = folha.NomeDoFuncionario,
                IdImovel = folha.f.IdImovel,
                DescricaoDoImovel = folha.f.IdImovel == null ? null : folha.Matricula + " - " + folha.NomeDoImovel,
                Proventos = new BindingList<FolhaDePagamentoDTO.Provento>(eventos.Where(e => e.valor.Tipo == "PROVENTO").Select(e => new FolhaDePagamentoDTO.Provento
                {
                    Id = e.valor.Id,
                    TimeStamp = e.valor.TimeStamp,
                    IdFolha = e.valor.IdFolha,
                    IdEvento = e.valor.IdEvento,
                    Valor = e.valor.Valor,
                    Codigo = e.Codigo,
                    Nome = e.Nome
                }).ToList()),
                Descontos = new BindingList<FolhaDePagamentoDTO.Desconto>(eventos.Where(e => e.valor.Tipo == "DESCONTO").Select(e => new FolhaDePagamentoDTO.Desconto
                {
                    Id = e.valor.Id,
                    TimeStamp = e.valor.TimeStamp,
                    IdFolha = e.valor.IdFolha,
                    IdEvento = e.valor.IdEvento,
                    Valor = e.valor.Valor,
                    Codigo = e.Codigo,
                    Nome = e.Nome
                }).ToList()),
                Tributos = new BindingList<FolhaDePagamentoDTO.Tributo>(eventos.Where(e => e.valor.Tipo == "TRIBUTO").Select(e => new FolhaDePagamentoDTO.Tributo
                {
                    Id = e.valor.Id,
                    TimeStamp = e.valor.TimeStamp,
                    IdFolha = e.valor.IdFolha,
                    IdEvento = e.valor.IdEvento,
                    Valor = e.valor.Valor,
                    Codigo = e.Codigo,
                    Nome = e.Nome
                }).ToList()),
                Itens = new BindingList<FolhaDePagamentoDTO.Item>(itens),
                Compromissos = new BindingList<FolhaDePagamentoDTO.Compromisso>(compromissos)
            };
            // These calls take no arguments and work on the DTO's own lists. That is why they come
            // after every list has been assigned.
            dto.CalculaTotalDosProventos();
            dto.CalculaTotalDosDescontos();
            dto.CalculaTotalDosItens();
            dto.CalculaTotalDosCompromissos();
            return dto;
        }
    }
}
