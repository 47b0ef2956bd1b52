/*
 * Lists invoice lines with a stock item, each beside its confirmed delivery, for every invoice the
 * joins reach, ordered by departure date, invoice number and line id. After the main query, the
 * confirmed-line ids limit two more queries: contract appropriations and summed classification
 * discounts. Both are attached to the lines in memory. The finished list is then normalized.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the items of the sales invoices that carry stock beside what the buyer confirmed
    /// receiving of each, normalized (names in the lookup dictionaries) for sending.
    /// </summary>
    public class ConfirmacoesDeEntregaReader : BasicReader
    {
        public ConfirmacoesDeEntregaDTO ListaConfirmacoes(FiltroDeConfirmacoesDeEntregaDTO filtro)
        {
            // Inner joins on company, client, stock item and operation nature drop any line
            // missing one of them. Left joins keep lines without unit, state registration, storage
            // location, contract, confirmation or confirmed row, and leave those fields null. The
            // confirmed-row join matches on invoice line id alone, so a line yields one row for
            // each confirmed row that points to it.
            var linhas = (from item in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                          join nota in Db.GetTable<NotaFiscalDeSaidaEntity>() on item.IdNota equals nota.Id
                          join empresa in Db.GetTable<EmpresaEntity>() on nota.IdEmpresa equals empresa.Id
                          join cliente in Db.GetTable<ClienteFornecedorEntity>() on nota.IdCliente equals cliente.Id
                          join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItem equals itemDeEstoque.Id
                          join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidade.Id into unidades
                          from unidade in unidades.DefaultIfEmpty()
                          join inscricao in Db.GetTable<InscricaoEstadualEntity>() on nota.IdInscricaoEstadual equals inscricao.Id into inscricoes
                          from inscricao in inscricoes.DefaultIfEmpty()
                          join natureza in Db.GetTable<NaturezaDeOperacaoEntity>() on nota.IdNaturezaDeOperacao equals natureza.Id
                          join local in Db.GetTable<LocalDeArmazenagemEntity>() on item.IdLocalDeArmazenagem equals local.Id into locais
                          from local in locais.DefaultIfEmpty()
                          join contrato in Db.GetTable<ContratoDeVendaDeGraosEntity>() on item.IdContratoDeVendaDeGraos equals contrato.Id into contratos
                          from contrato in contratos.DefaultIfEmpty()
                          join confirmacao in Db.GetTable<ConfirmacaoDeEntregaEntity>() on nota.Id equals confirmacao.IdNota into confirmacoes
                          from confirmacao in confirmacoes.DefaultIfEmpty()
                          join confirmado in Db.GetTable<ItemDeConfirmacaoDeEntregaEntity>() on item.Id equals confirmado.IdItemDeNota into confirmados
                          from confirmado in confirmados.DefaultIfEmpty()
                          orderby nota.DataDeSaida, nota.NumeroNotaFiscal, item.Id
                          select new ConfirmacoesDeEntregaDTO.Confirmacao
                          {
                              // Shipped gross and net quantity both come from the same line
                              // quantity. The confirmed fields stay null when no confirmed row
                              // matched.
                              IdNota = nota.Id,
                              IdItemDeNota = item.Id,
                              IdConfirmacao = confirmacao.Id,
                              IdItemDeConfirmacao = confirmado.Id,
                              IdEmpresa = nota.IdEmpresa,
                              NumeroNotaFiscal = nota.NumeroNotaFiscal,
                              SerieNotaFiscal = nota.SerieNotaFiscal,
                              IdInscricaoEstadual = nota.IdInscricaoEstadual ?? 0,
                              DataDeSaida = nota.DataDeSaida,
                              IdNaturezaDaOperacao = nota.IdNaturezaDeOperacao,
                              IdCliente = nota.IdCliente,
                              IdItemDeEstoque = itemDeEstoque.Id,
                              AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                              IdLocalDeArmazenagem = item.IdLocalDeArmazenagem,
                              IdContrato = item.IdContratoDeVendaDeGraos,
                              PlacaDoVeiculo = nota.PlacaDoVeiculo,
                              QuantidadeBrutaSaida = item.Quantidade,
                              QuantidadeLiquidaSaida = item.Quantidade,
                              ValorLiquidoSaida = item.ValorLiquido,
                              IsDispensaConfirmacao = nota.DispensaConfirmacao,
                              DataDaConfirmacaoDeEntrega = nota.DataDaConfirmacaoDeEntrega,
                              QuantidadeBrutaConfirmada = confirmado.PesoBruto,
                              QuantidadeLiquidaConfirmada = confirmado.Quantidade,
                              ValorLiquidoConfirmado = confirmado.ValorTotal,
                              NomeDaEmpresa = empresa.Nome,
                              CnpjDoCliente = cliente.Cnpj,
                              CpfDoCliente = cliente.Cpf,
                              NomeDoCliente = cliente.Nome,
                              NumeroDaInscricaoEstadual = inscricao.Numero,
                              NomeDaNaturezaDaOperacao = natureza.Descricao,
                              NomeDoItemDeEstoque = itemDeEstoque.Nome,
                              NomeDoLocalDeArmazenagem = local.Nome,
                              NumeroDoContrato = contrato.Numero,
                              NumeroDoContratoDoCliente = contrato.NumeroDoContratoDoCliente,
                              CriterioPesoEClassificacao = contrato.Criterio
                          }).ToList();
            // Only lines with a confirmed row contribute ids. When none do, the two queries below
            // return nothing.
            var idsConfirmados = linhas.Where(l => l.IdItemDeConfirmacao.HasValue).Select(l => l.IdItemDeConfirmacao.Value).ToList();
            // Grouped by confirmed line, so each line can take its own appropriations, already in
            // appropriation id order.
            var apropriacoes = (from apropriacao in Db.GetTable<ApropriacaoDeConfirmacaoDeEntregaEntity>()
                                join contrato in Db.GetTable<ContratoDeVendaDeGraosEntity>() on apropriacao.IdContrato equals contrato.Id
                                where idsConfirmados.Contains(apropriacao.IdItemDeConfirmacaoDeEntrega)
                                orderby apropriacao.Id
                                select new ConfirmacoesDeEntregaDTO.ApropriacaoPorContrato
                                {
                                    IdApropriacao = apropriacao.Id,
                                    IdItemDeConfirmacaoDeEntrega = apropriacao.IdItemDeConfirmacaoDeEntrega,
                                    IdContrato = apropriacao.IdContrato,
                                    NumeroDoContrato = contrato.Numero,
                                    NumeroDoContratoDoCliente = contrato.NumeroDoContratoDoCliente,
                                    CriterioDePesoEClassificacao = contrato.Criterio,
                                    Quantidade = apropriacao.Quantidade,
                                    Percentagem = apropriacao.Percentagem
                                }).ToList().ToLookup(a => a.IdItemDeConfirmacaoDeEntrega);
            // Total discount quantity of all classification readings per confirmed line. For
            // example, readings with discounts of 12.5 and 3 give 15.5.
            var descontos = (from leitura in Db.GetTable<ItemDeClassificacaoDeConfirmacaoDeEntregaEntity>()
                             where idsConfirmados.Contains(leitura.IdItemDeConfirmacaoDeEntrega)
                             group leitura by leitura.IdItemDeConfirmacaoDeEntrega into g
                             select new { IdItem = g.Key, Quantidade = g.Sum(l => l.QuantidadeDesconto) }).ToList().ToDictionary(d => d.IdItem, d => (decimal)d.Quantidade);
            foreach (var linha in linhas)
            {
                // A lookup returns an empty sequence for a missing key, so a confirmed line
                // without appropriations gets an empty list. A line that is not confirmed gets a
                // new empty list.
                linha.Apropriacoes = linha.IdItemDeConfirmacao.HasValue ? apropriacoes[linha.IdItemDeConfirmacao.Value].ToList() : new List<ConfirmacoesDeEntregaDTO.ApropriacaoPorContrato>();
                // A line with no readings keeps the default value of
                // QuantidadeDescontosConfirmada.
                if (linha.IdItemDeConfirmacao.HasValue && descontos.ContainsKey(linha.IdItemDeConfirmacao.Value))
                    linha.QuantidadeDescontosConfirmada = descontos[linha.IdItemDeConfirmacao.Value];
            }

            var dto = new ConfirmacoesDeEntregaDTO { Confirmacoes = linhas };
            // Runs only after appropriations and discounts are set on every line, so it works on
            // complete lines.
            dto.Normaliza();
            return dto;
        }
    }
}
