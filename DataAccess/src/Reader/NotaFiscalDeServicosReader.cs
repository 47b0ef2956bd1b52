/*
 * Reads service invoices as DTOs. The public methods choose invoices by company and month, by id,
 * by a list of ids or by bill, and pass the query to lista. lista joins each invoice to its
 * company and customer and orders them by series and number. It then loads the taxes, items,
 * revenues and reimbursements of all returned invoices in four queries, grouped by invoice id and
 * attached to each DTO. An invoice's bill is its own IdFatura or, when that is null, the lowest
 * bill id among bill items that point at it.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.Reader
{
    public class NotaFiscalDeServicosReader : BasicReader
    {
        /// <summary>
        /// The company's service invoices issued in the month (cancelled ones included), by series
        /// and number, each with its customer, items, taxes, revenues and reimbursements.
        /// </summary>
        public List<NotaFiscalDeServicosDTO> ListaNotas(int idEmpresa, int ano, int mes)
        {
            // Half-open month window: month 12 runs from the first of December up to the first of
            // the next January, since AddMonths rolls the year over. Times on the month's last day
            // fall inside it. A month outside 1 to 12 makes the DateTime constructor throw.
            var inicio = new DateTime(ano, mes, 1);
            var fim = inicio.AddMonths(1);

            return lista(Db.GetTable<NotaFiscalDeServicosEntity>().Where(nota => nota.IdEmpresa == idEmpresa && nota.DataDeEmissao >= inicio && nota.DataDeEmissao < fim));
        }

        /// <summary>
        /// The invoice with its customer and taxes, or null when there is none with this id.
        /// </summary>
        public NotaFiscalDeServicosDTO ConsultaNota(int idNota)
        {
            // Null when no invoice has this id, or when its company or customer row is missing,
            // because lista uses inner joins.
            return lista(Db.GetTable<NotaFiscalDeServicosEntity>().Where(nota => nota.Id == idNota)).FirstOrDefault();
        }

        /// <summary>
        /// The invoices with the given ids; ids with no invoice are left out.
        /// </summary>
        public List<NotaFiscalDeServicosDTO> ListaNotasIdentificadas(List<int> idsNotas)
        {
            return lista(Db.GetTable<NotaFiscalDeServicosEntity>().Where(nota => idsNotas.Contains(nota.Id)));
        }

        /// <summary>
        /// The invoices billed by the given bills (faturas).
        /// </summary>
        public List<NotaFiscalDeServicosDTO> ListaNotasDasFaturas(List<int> idsFaturas)
        {
            // Bill items point at a service invoice through TipoDeOrigem and IdOrigem. The origin
            // text must match this literal exactly to count.
            var faturadas = Db.GetTable<ItemDeFaturaEntity>().Where(i => i.TipoDeOrigem == "NOTA FISCAL DE SERVIÇOS" && idsFaturas.Contains(i.IdFatura)).Select(i => i.IdOrigem).ToList();
            // An invoice is taken if its own IdFatura is one of the bills or if any bill item
            // points at it. Because this filters the invoice table, an invoice matching both ways
            // is still listed once.
            return lista(Db.GetTable<NotaFiscalDeServicosEntity>().Where(nota => (nota.IdFatura != null && idsFaturas.Contains(nota.IdFatura.Value)) || faturadas.Contains(nota.Id)));
        }

        private List<NotaFiscalDeServicosDTO> lista(IQueryable<NotaFiscalDeServicosEntity> selecao)
        {
            // Inner joins: an invoice whose company or customer row is missing is dropped from the
            // result.
            var notas = (from nota in selecao
                         join empresa in Db.GetTable<EmpresaEntity>() on nota.IdEmpresa equals empresa.Id
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on nota.IdCliente equals cliente.Id
                         orderby nota.Serie, nota.NumeroDaNota
                         select new NotaFiscalDeServicosDTO
                         {
                             // At the end of this projection, IdFatura falls back to the lowest
                             // bill id among bill items that point at this invoice. Cast to int?
                             // inside Min, it stays null when there are none.
                             Id = nota.Id,
                             IdCfop = nota.IdCfop,
                             IdEmpresa = nota.IdEmpresa,
                             NomeDaEmpresa = empresa.Nome,
                             IdCliente = nota.IdCliente,
                             NomeDoCliente = cliente.Nome,
                             CnpjDoCliente = cliente.Cnpj,
                             CpfDoCliente = cliente.Cpf,
                             InscricaoEstadualDoCliente = cliente.InscricaoEstadual,
                             Serie = nota.Serie,
                             NumeroDaNota = nota.NumeroDaNota,
                             CodigoDeVerificacao = nota.CodigoDeVerificacao,
                             DataDeEmissao = nota.DataDeEmissao,
                             DataDeVencimento = nota.DataDeVencimento,
                             CondicoesDePagamento = nota.CondicoesDePagamento,
                             ValorTotalDosServicos = nota.ValorTotalDosServicos,
                             ValorImpostosRetidos = nota.ValorImpostosRetidos,
                             ValorTotalLiquido = nota.ValorTotalLiquido,
                             DataDoCancelamento = nota.DataDoCancelamento,
                             NumeroDoRPS = nota.NumeroDoRPS,
                             IdLoteDeRPS = nota.IdLoteDeRPS,
                             IdAnoAgricola = nota.IdAnoAgricola,
                             DiscriminacaoDosServicos = nota.DiscriminacaoDosServicos,
                             DataDeReferencia = nota.DataDeReferencia,
                             NomeFantasiaDoCliente = nota.NomeFantasiaDoCliente,
                             EnderecoDoCliente = nota.EnderecoDoCliente,
                             CepDoCliente = nota.CepDoCliente,
                             MunicipioDoCliente = nota.MunicipioDoCliente,
                             EstadoDoCliente = nota.EstadoDoCliente,
                             EmailDoCliente = nota.EmailDoCliente,
                             ValorDeducoes = nota.ValorDeducoes,
                             ValorDescontoIncondicionado = nota.ValorDescontoIncondicionado,
                             ValorDescontoCondicionado = nota.ValorDescontoCondicionado,
                             ValorDoReembolso = nota.ValorDoReembolso,
                             ValorTotalDaNota = nota.ValorTotalDaNota,
                             ModoDeDescricaoDosServicos = nota.ModoDeDescricaoDosServicos,
                             NaturezaTributacaoMunicipal = nota.NaturezaTributacaoMunicipal,
                             OptanteSimplesNacional = nota.OptanteSimplesNacional,
                             IncentivadorCultural = nota.IncentivadorCultural,
                             IdRegimeTributacaoMunicipal = nota.IdRegimeTributacaoMunicipal,
                             IdServicoISS = nota.IdServicoISS,
                             NumeroDoEnderecoDoCliente = nota.NumeroDoEnderecoDoCliente,
                             ComplementoDoEnderecoDoCliente = nota.ComplementoDoEnderecoDoCliente,
                             BairroDoCliente = nota.BairroDoCliente,
                             CodigoDoIbgeDoMunicipioDoCliente = nota.CodigoDoIbgeDoMunicipioDoCliente,
                             BaseDeCalculoPersonalizada = nota.BaseDeCalculoPersonalizada,
                             InscricaoMunicipalDoCliente = nota.InscricaoMunicipalDoCliente,
                             NomeDoMunicipioDePrestacao = nota.NomeDoMunicipioDePrestacao,
                             CodigoDoIbgeDoMunicipioDePrestacao = nota.CodigoDoIbgeDoMunicipioDePrestacao,
                             CodigoCnae = nota.CodigoCnae,
                             ChaveDeAcesso = nota.ChaveDeAcesso,
                             LinkNFSe = nota.LinkNFSe,
                             DescricaoResumida = nota.DescricaoResumida,
                             IdFatura = nota.IdFatura ?? Db.GetTable<ItemDeFaturaEntity>()
                                 .Where(i => i.TipoDeOrigem == "NOTA FISCAL DE SERVIÇOS" && i.IdOrigem == nota.Id).Select(i => (int?)i.IdFatura).Min()
                         }).ToList();

            // Ids of the invoices just read. The four queries below use them, and match nothing
            // when the list is empty.
            var idsNotas = notas.Select(n => n.Id).ToList();
            // The TipoDeNota filter keeps out tax rows of other note types that share an IdNota.
            // The inner join drops rows whose IdImposto has no tax, and takes the minimum
            // retention value from the tax record. No order is set, so taxes within an invoice
            // come in whatever order the database returns.
            var impostos = (from impostoDaNota in Db.GetTable<ImpostoDeNotaEntity>()
                            join imposto in Db.GetTable<ImpostoEntity>() on impostoDaNota.IdImposto equals imposto.Id
                            where impostoDaNota.TipoDeNota == "Serviços" && idsNotas.Contains(impostoDaNota.IdNota)
                            select new NotaFiscalDeServicosDTO.Imposto
                            {
                                Id = impostoDaNota.Id,
                                TimeStamp = impostoDaNota.TimeStamp,
                                TipoDeNota = impostoDaNota.TipoDeNota,
                                IdNota = impostoDaNota.IdNota,
                                IdImposto = impostoDaNota.IdImposto,
                                NomeDoImposto = imposto.Nome,
                                Aliquota = impostoDaNota.Aliquota,
                                PercentagemRetencao = impostoDaNota.PercentagemRetencao,
                                BaseDeCalculoDoImposto = impostoDaNota.BaseDeCalculoDoImposto,
                                BaseDeCalculoDaRetencao = impostoDaNota.BaseDeCalculoDaRetencao,
                                ValorDevido = impostoDaNota.ValorDevido,
                                ValorRetido = impostoDaNota.ValorRetido,
                                AliquotaFormacaoDePreco = impostoDaNota.AliquotaFormacaoDePreco,
                                ValorFormacaoDePreco = impostoDaNota.ValorFormacaoDePreco,
                                ValorMinimoRetencao = imposto.ValorMinimoRetencao
                            }).ToLookup(i => i.IdNota);

            // Left joins: an item with no billable entry or no contract is still listed, with the
            // fields taken from them left null. Items are ordered by Id.
            var itens = (from item in Db.GetTable<ItemDeNotaFiscalDeServicosEntity>()
                         join faturavel in Db.GetTable<FaturavelEntity>() on item.IdFaturavel equals faturavel.Id into faturaveis
                         from faturavel in faturaveis.DefaultIfEmpty()
                         join contrato in Db.GetTable<ContratoDeServicosEntity>() on item.IdContrato equals contrato.Id into contratos
                         from contrato in contratos.DefaultIfEmpty()
                         where idsNotas.Contains(item.IdNota)
                         orderby item.Id
                         select new NotaFiscalDeServicosDTO.Item
                         {
                             Id = item.Id,
                             TimeStamp = item.TimeStamp,
                             IdNota = item.IdNota,
                             IdServico = item.IdServico,
                             Descricao = item.Descricao,
                             Quantidade = item.Quantidade,
                             UnidadeDeMedida = item.UnidadeDeMedida,
                             ValorUnitario = item.ValorUnitario,
                             Valor = item.Valor,
                             IdContrato = item.IdContrato,
                             IdFaturavel = item.IdFaturavel,
                             FormaDeCobranca = contrato.FormaDeCobranca,
                             NomeDoDepartamento = faturavel.NomeDoDepartamento,
                             NomeDaUnidade = faturavel.NomeDaUnidade,
                             NomeDoCentroDeCustos = faturavel.NomeDoCentroDeCustos
                         }).ToLookup(i => i.IdNota);

            // The contract and business unit are left-joined, so revenues without them keep null
            // names. The account join is inner, so a revenue whose account is missing is dropped.
            var receitas = (from receita in Db.GetTable<ReceitaDeNotaFiscalDeServicosEntity>()
                            join conta in Db.GetTable<ContaContabilEntity>() on receita.IdContaContabil equals conta.Id
                            join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on receita.IdUnidadeDeNegocio equals unidade.Id into unidades
                            from unidade in unidades.DefaultIfEmpty()
                            join contrato in Db.GetTable<ContratoDeServicosEntity>() on receita.IdContrato equals contrato.Id into contratos
                            from contrato in contratos.DefaultIfEmpty()
                            where idsNotas.Contains(receita.IdNota)
                            orderby receita.Id
                            select new NotaFiscalDeServicosDTO.Receita
                            {
                                Id = receita.Id,
                                IdNota = receita.IdNota,
                                IdContaContabil = receita.IdContaContabil,
                                IdUnidadeDeNegocio = receita.IdUnidadeDeNegocio,
                                IdContrato = receita.IdContrato,
                                Valor = receita.Valor,
                                CodigoReduzidoDaContaContabil = conta.CodigoReduzido,
                                NomeDaContaContabil = conta.Nome,
                                NomeDaUnidadeDeNegocio = unidade.Nome,
                                NumeroDoContrato = contrato.NumeroContrato
                            }).ToLookup(r => r.IdNota);

            // Ordered by Id, then grouped by invoice like the other three collections.
            var reembolsos = Db.GetTable<ReembolsoDeNotaFiscalDeServicosEntity>().Where(r => idsNotas.Contains(r.IdNota)).OrderBy(r => r.Id)
                .Select(r => new NotaFiscalDeServicosDTO.Reembolso
                {
                    Id = r.Id,
                    IdNota = r.IdNota,
                    Descricao = r.Descricao,
                    ValorDoReembolso = r.ValorDoReembolso,
                    ValorDoDesconto = r.ValorDoDesconto,
                    ValorLiquido = r.ValorLiquido
                }).ToLookup(r => r.IdNota);

            // A lookup yields an empty sequence for an invoice with no rows, so each collection is
            // set and never null. Taxes, items and revenues are wrapped in BindingList, while
            // reimbursements stay a plain List.
            foreach (var nota in notas)
            {
                nota.Impostos = new BindingList<NotaFiscalDeServicosDTO.Imposto>(impostos[nota.Id].ToList());
                nota.Itens = new BindingList<NotaFiscalDeServicosDTO.Item>(itens[nota.Id].ToList());
                nota.Receitas = new BindingList<NotaFiscalDeServicosDTO.Receita>(receitas[nota.Id].ToList());
                nota.Reembolsos = reembolsos[nota.Id].ToList();
            }

            // Keeps the series and number order of the first query.
            return notas;
        }
    }
}
