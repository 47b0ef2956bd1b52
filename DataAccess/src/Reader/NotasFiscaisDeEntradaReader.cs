/*
 * Builds lists of supplier purchase invoices for screens and for the fleet integration. Most
 * public methods only narrow an IQueryable of NotaFiscalDeCompraEntity, by period, company, state
 * registration, supplier, storage place, link to payables or a search field. They then hand it to
 * Monta. Monta runs one joined query for the header data, a second for the items and their
 * purchase orders, and two lookups for place and client names, and then assembles the DTOs in
 * memory. NoPeriodo is the shared date filter for PeriodoDTO and treats the final date as
 * inclusive. The fleet overload builds its own lines instead, one per invoice and service order,
 * with tax sums and last payment dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.Constants;
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Frotas = DataTransfer.IntegracaoFrotas;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the supplier invoices entered (the NotaFiscalDeCompra rows) by period, company, state
    /// registration, supplier, storage place or a search field, each with its company, supplier
    /// and town, state registration, business unit, client, storage places, purchase orders, the
    /// part of it linked to payables and its freight; and, for the fleet system, the invoices of
    /// a client's fleet service orders.
    /// </summary>
    public class NotasFiscaisDeEntradaReader : BasicReader
    {
        /// <summary>
        /// Each active part of the filter adds another Where, so the conditions combine with AND. A
        /// null Periodo applies no date limit.
        /// </summary>
        public NotasFiscaisDeEntradaDTO ListaNotas(FiltroDeNotasFiscaisDeEntradaDTO filtro)
        {
            var notas = Db.GetTable<NotaFiscalDeCompraEntity>().AsQueryable();
            if (filtro.Periodo != null)
            {
                var inicio = filtro.Periodo.DataInicial.Date;
                var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
                notas = notas.Where(n => n.DataDeEntrada >= inicio && n.DataDeEntrada < fim);
            }
            // A flag that is set with a null id list falls back to an empty list, so Contains is
            // false and no invoice passes, rather than every invoice. Invoices with no company are
            // always excluded under this flag.
            if (filtro.IsFiltrarEmpresas)
            {
                var ids = (filtro.IdsEmpresas ?? new List<int>()).ToList();
                notas = notas.Where(n => n.IdEmpresa != null && ids.Contains(n.IdEmpresa.Value));
            }
            if (filtro.IsFiltrarFornecedores)
            {
                var ids = (filtro.IdsFornecedores ?? new List<int>()).ToList();
                notas = notas.Where(n => ids.Contains(n.IdFornecedor));
            }
            // An invoice is kept when at least one of its items is stored in a chosen place.
            // Invoices with no items, or with only items that have no place, drop out.
            if (filtro.IsFiltrarLocaisDeArmazenagem)
            {
                var ids = (filtro.IdsLocaisDeArmazenagem ?? new List<int>()).ToList();
                var itens = Db.GetTable<ItemDeNotaFiscalDeCompraEntity>();
                notas = notas.Where(n => itens.Any(i => i.IdNota == n.Id && i.IdLocalDeArmazenagem != null && ids.Contains(i.IdLocalDeArmazenagem.Value)));
            }
            return Monta(notas);
        }

        public NotasFiscaisDeEntradaDTO ListaNotas(int idInscricaoEstadual, PeriodoDTO periodo)
        {
            // The state registration is fixed first, then NoPeriodo adds each end of the period
            // only when its flag is set; a null periodo means all dates.
            return Monta(NoPeriodo(Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => n.IdInscricaoEstadual == idInscricaoEstadual), periodo));
        }

        public NotasFiscaisDeEntradaDTO ListaNotasPorEmpresaEPeriodo(int idEmpresa, PeriodoDTO periodo)
        {
            return Monta(NoPeriodo(Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => n.IdEmpresa == idEmpresa), periodo));
        }

        /// <summary>
        /// The invoices entered between the dates (either may be missing), those already linked
        /// to a payable, those not yet linked, or both.
        /// </summary>
        public NotasFiscaisDeEntradaDTO ListaNotas(DateTime? dataDeEntradaInicial, DateTime? dataDeEntradaFinal, bool lancadasEmContasAPagar, bool naoLancadasEmContasAPagar)
        {
            // A missing date leaves that side of the range open. The end moves to midnight of the
            // next day so the whole final day is included: a final date of 10 June 15:30 gives fim
            // of 11 June 00:00.
            var inicio = dataDeEntradaInicial?.Date;
            var fim = dataDeEntradaFinal?.Date.AddDays(1);
            var contaAPagar = TiposDeIntegracaoDeNotasFiscaisDeFornecedores.ContaAPagar;
            var integracoes = Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>();
            // lancada is true when any ContaAPagar integration points to the invoice. With both
            // flags true every invoice in the range is returned; with both false none is.
            var notas = Db.GetTable<NotaFiscalDeCompraEntity>()
                .Where(n => (inicio == null || n.DataDeEntrada >= inicio) && (fim == null || n.DataDeEntrada < fim))
                .Select(n => new { nota = n, lancada = integracoes.Any(i => i.IdNotaFiscal == n.Id && i.TipoDeIntegracao == contaAPagar) })
                .Where(n => (lancadasEmContasAPagar && n.lancada) || (naoLancadasEmContasAPagar && !n.lancada))
                .Select(n => n.nota);
            return Monta(notas);
        }

        /// <summary>
        /// The invoices whose field chosen in the arguments matches the content: the invoice
        /// number, the fleet service order number, or the supplier's name (part of it), CNPJ or
        /// CPF.
        /// </summary>
        public NotasFiscaisDeEntradaDTO ListaNotas(ArgumentosParaBuscaDTO argumentos)
        {
            var notas = Db.GetTable<NotaFiscalDeCompraEntity>().AsQueryable();
            var fornecedores = Db.GetTable<ClienteFornecedorEntity>();
            // A null Campo gives a null name, which matches none of the fields below and so
            // reaches the exception.
            var nome = argumentos.Campo == null ? null : argumentos.Campo.Nome;
            // conteudo is used only by the three supplier fields and numero only by the two number
            // fields; a null Conteudo becomes an empty string before trimming.
            var conteudo = (argumentos.Conteudo ?? "").Trim();
            var numero = argumentos.ConteudoAsNullableInt;

            // Fields are told apart by comparing Nome with the names of the
            // CamposDeBuscaDeNotasFiscaisDeFornecedores constants.
            if (nome == CamposDeBuscaDeNotasFiscaisDeFornecedores.NumeroDaNotaFiscal.Nome)
                notas = notas.Where(n => n.NumeroNotaFiscal == numero);
            else if (nome == CamposDeBuscaDeNotasFiscaisDeFornecedores.NumeroDaOS.Nome)
            {
                // An invoice matches a service order number when one of its items points to the
                // purchase order item recorded on an order with that number, either as its parts
                // item or as its services item.
                var itens = Db.GetTable<ItemDeNotaFiscalDeCompraEntity>();
                var ordens = Db.GetTable<OrdemDeServicoFrotasEntity>().Where(os => os.Numero == numero);
                notas = notas.Where(n => itens.Any(i => i.IdNota == n.Id
                    && ordens.Any(os => os.IdItemDeOrdemDeCompraPecas == i.IdItemDeOrdemDeCompra || os.IdItemDeOrdemDeCompraServicos == i.IdItemDeOrdemDeCompra)));
            }
            else if (nome == CamposDeBuscaDeNotasFiscaisDeFornecedores.NomeDoFornecedor.Nome)
                notas = notas.Where(n => fornecedores.Any(f => f.Id == n.IdFornecedor && (f.Nome.Contains(conteudo) || f.NomeFantasia.Contains(conteudo))));
            else if (nome == CamposDeBuscaDeNotasFiscaisDeFornecedores.CNPJDoFornecedor.Nome)
                notas = notas.Where(n => fornecedores.Any(f => f.Id == n.IdFornecedor && f.Cnpj == conteudo));
            else if (nome == CamposDeBuscaDeNotasFiscaisDeFornecedores.CPFDoFornecedor.Nome)
                notas = notas.Where(n => fornecedores.Any(f => f.Id == n.IdFornecedor && f.Cpf == conteudo));
            else
                throw new Exception("Campo de busca inválido!");

            return Monta(notas);
        }

        /// <summary>
        /// The company's fiscal receipts from the supplier (purchases with a fiscal receipt and a
        /// later invoice) issued up to the date, not yet covered by an invoice other than idNota.
        /// </summary>
        public NotasFiscaisDeEntradaDTO ListaCuponsFiscaisNaoAcobertados(int idEmpresa, int idFornecedor, DateTime dataLimite, int idNota)
        {
            // The limit is the start of the day after dataLimite, so receipts issued at any hour
            // on that day count. IdNotaMae null means no invoice covers the receipt yet. Matching
            // idNota keeps the receipts already linked to that invoice, so they still appear in
            // the list.
            var tipo = TipoDeEntradaVO.CompraComCFePosteriorEmissaoDeNF.Id;
            var limite = dataLimite.Date.AddDays(1);
            return Monta(Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => n.IdEmpresa == idEmpresa
                && n.IdFornecedor == idFornecedor
                && n.IdTipoDeEntrada == tipo
                && n.DataDeEmissao < limite
                && (n.IdNotaMae == null || n.IdNotaMae == idNota)));
        }

        /// <summary>
        /// For the fleet system: the invoices entered in the period for the fleet service orders
        /// of the client with this CNPJ, one line per invoice and order, with the order's and the
        /// invoice's parts and services values, the supplier, the taxes of the items and the date
        /// the invoice's payable was last paid. Withholdings are not kept per invoice here, so they
        /// go as zero.
        /// </summary>
        public Frotas.NotasFiscaisDeEntradaDTO ListaNotas(string cnpjDoCliente, PeriodoDTO periodo)
        {
            // The client is found by exact CNPJ. If several rows share it, only the one the
            // database returns first is used; if none match, the method throws.
            var cliente = Db.GetTable<ClienteFornecedorEntity>().FirstOrDefault(c => c.Cnpj == cnpjDoCliente);
            if (cliente == null) throw new Exception("Cliente não encontrado!");
            var idCliente = cliente.Id;

            // Only NoPeriodo limits the invoices here; the client restriction comes through the
            // service orders in the query below.
            var notas = NoPeriodo(Db.GetTable<NotaFiscalDeCompraEntity>(), periodo);
            // The join gives one line per item and per service order of the client whose parts or
            // services purchase order item is the item's. IsPecas is true when the parts link
            // matches, so an order whose two links name the same purchase order item counts that
            // item as parts.
            var linhas = (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                          join nota in notas on item.IdNota equals nota.Id
                          from os in Db.GetTable<OrdemDeServicoFrotasEntity>()
                          where os.IdCliente == idCliente
                              && (os.IdItemDeOrdemDeCompraPecas == item.IdItemDeOrdemDeCompra || os.IdItemDeOrdemDeCompraServicos == item.IdItemDeOrdemDeCompra)
                          select new
                          {
                              IdNota = nota.Id,
                              nota.IdFornecedor,
                              nota.DataDeEmissao,
                              nota.NumeroNotaFiscal,
                              nota.SerieNotaFiscal,
                              nota.ValorDoDesconto,
                              IdOS = os.Id,
                              os.Numero,
                              os.PlacaOuIdentificacao,
                              os.ValorLiquidoPecas,
                              os.ValorLiquidoServicos,
                              IsPecas = os.IdItemDeOrdemDeCompraPecas == item.IdItemDeOrdemDeCompra,
                              item.Valor,
                              item.ValorFinalLiquido,
                              item.ValorIcms,
                              item.ValorIcmsSt,
                              item.ValorIpi,
                              item.ValorPis,
                              item.ValorPisSt,
                              item.ValorCofins,
                              item.ValorCofinsSt
                          }).ToList();

            // Suppliers are loaded once for every line. The left join to the town keeps a supplier
            // that has no town, with a null Municipio, and Cnpj falls back to Cpf when the
            // supplier has no CNPJ.
            var idsFornecedores = linhas.Select(l => l.IdFornecedor).Distinct().ToList();
            var fornecedores = (from fornecedor in Db.GetTable<ClienteFornecedorEntity>()
                                where idsFornecedores.Contains(fornecedor.Id)
                                join municipio in Db.GetTable<MunicipioEntity>() on fornecedor.IdMunicipio equals (int?)municipio.Id into municipios
                                from municipio in municipios.DefaultIfEmpty()
                                select new Frotas.NotasFiscaisDeEntradaDTO.FornecedorDTO
                                {
                                    Id = fornecedor.Id,
                                    Cnpj = fornecedor.Cnpj ?? fornecedor.Cpf,
                                    InscricaoEstadual = fornecedor.InscricaoEstadual,
                                    InscricaoMunicipal = fornecedor.InscricaoMunicipal,
                                    Nome = fornecedor.Nome,
                                    Municipio = municipio.Nome
                                }).ToList().ToDictionary(f => f.Id);

            // For each invoice with ContaAPagar integrations, the latest DataPagamento among the
            // payments of the linked payables is taken. An invoice with no payment gets no entry,
            // so TryGetValue leaves its date null.
            var idsNotas = linhas.Select(l => l.IdNota).Distinct().ToList();
            var contaAPagar = TiposDeIntegracaoDeNotasFiscaisDeFornecedores.ContaAPagar;
            var pagamentos = (from integracao in Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>()
                              where integracao.TipoDeIntegracao == contaAPagar && idsNotas.Contains(integracao.IdNotaFiscal)
                              join pagamento in Db.GetTable<PagamentoDeTitulo>() on integracao.IdObjeto equals pagamento.IdContaAPagar
                              group pagamento by integracao.IdNotaFiscal into g
                              select new { IdNota = g.Key, Data = g.Max(p => p.DataPagamento) }).ToList().ToDictionary(p => p.IdNota, p => (DateTime?)p.Data);

            // Lines are grouped per invoice and service order. For example, invoice 7 with two
            // items on order 3's parts and one on its services gives one item: ValorPecas is the
            // sum of the two net values, ValorServicos is the one net value, and ValorBruto is the
            // sum of all three gross values. Groups are ordered by the invoice's issue date, then
            // by its id.
            var itens = linhas
                .GroupBy(l => new { l.IdNota, l.IdOS })
                .OrderBy(g => g.First().DataDeEmissao).ThenBy(g => g.Key.IdNota)
                .Select(g =>
                {
                    var primeira = g.First();
                    // The discount is the grossed items' value minus their net value. The
                    // invoice's own ValorDoDesconto, although selected above, is not used.
                    var valorBruto = g.Sum(l => l.Valor);
                    var valorLiquido = g.Sum(l => l.ValorFinalLiquido);
                    DateTime? dataDePagamento;
                    pagamentos.TryGetValue(g.Key.IdNota, out dataDePagamento);
                    Frotas.NotasFiscaisDeEntradaDTO.FornecedorDTO fornecedor;
                    // A supplier id missing from the dictionary leaves Fornecedor null instead of
                    // throwing.
                    fornecedores.TryGetValue(primeira.IdFornecedor, out fornecedor);
                    return new Frotas.NotasFiscaisDeEntradaDTO.Item
                    {
                        OS = new Frotas.NotasFiscaisDeEntradaDTO.OrdemDeServicoDTO
                        {
                            Numero = primeira.Numero,
                            Placa = primeira.PlacaOuIdentificacao,
                            ValorPecas = primeira.ValorLiquidoPecas ?? 0,
                            ValorServicos = primeira.ValorLiquidoServicos ?? 0
                        },
                        NF = new Frotas.NotasFiscaisDeEntradaDTO.NotaFiscalDTO
                        {
                            Id = g.Key.IdNota,
                            DataDeEmissaoAsDate = primeira.DataDeEmissao,
                            Numero = primeira.NumeroNotaFiscal,
                            Serie = primeira.SerieNotaFiscal,
                            ValorBruto = valorBruto,
                            ValorDesconto = valorBruto - valorLiquido,
                            ValorLiquido = valorLiquido,
                            ValorPecas = g.Where(l => l.IsPecas).Sum(l => l.ValorFinalLiquido),
                            ValorServicos = g.Where(l => !l.IsPecas).Sum(l => l.ValorFinalLiquido),
                            DataDePagamentoAsDate = dataDePagamento
                        },
                        Fornecedor = fornecedor,
                        Impostos = new Frotas.NotasFiscaisDeEntradaDTO.ValoresImpostosDTO
                        {
                            Icms = g.Sum(l => l.ValorIcms),
                            IcmsSt = g.Sum(l => l.ValorIcmsSt),
                            Ipi = g.Sum(l => l.ValorIpi),
                            Pis = g.Sum(l => l.ValorPis),
                            PisSt = g.Sum(l => l.ValorPisSt),
                            Cofins = g.Sum(l => l.ValorCofins),
                            CofinsSt = g.Sum(l => l.ValorCofinsSt)
                        },
                        Retencoes = new Frotas.NotasFiscaisDeEntradaDTO.ValoresRetencoesDTO()
                    };
                }).ToList();

            return new Frotas.NotasFiscaisDeEntradaDTO { Itens = itens };
        }

        /// <summary>
        /// Each end is applied only when its flag is set. The end is exclusive and falls on the day
        /// after DataFinal, so DataDeEntrada values late on the last day are still inside the
        /// range.
        /// </summary>
        private static IQueryable<NotaFiscalDeCompraEntity> NoPeriodo(IQueryable<NotaFiscalDeCompraEntity> notas, PeriodoDTO periodo)
        {
            if (periodo == null) return notas;
            if (periodo.ConsiderarDataInicial)
            {
                var inicio = periodo.DataInicial.Date;
                notas = notas.Where(n => n.DataDeEntrada >= inicio);
            }
            if (periodo.ConsiderarDataFinal)
            {
                var fim = periodo.DataFinal.Date.AddDays(1);
                notas = notas.Where(n => n.DataDeEntrada < fim);
            }
            return notas;
        }

        /// <summary>
        /// Every join is a left join, so an invoice still appears when its company, supplier, town,
        /// state, registration or unit is missing; those values are then null. ValorContasAPagar
        /// sums the ContaAPagar integration values and is 0 when there are none. IdConhecimento is
        /// the lowest id among the freight documents that come from this invoice, and ValorDoFrete
        /// is their total net value, null when there are none. Rows are ordered by entry date, then
        /// by id, and this order carries into the result.
        /// </summary>
        private NotasFiscaisDeEntradaDTO Monta(IQueryable<NotaFiscalDeCompraEntity> query)
        {
            var contaAPagar = TiposDeIntegracaoDeNotasFiscaisDeFornecedores.ContaAPagar;
            var integracoes = Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>();
            var conhecimentos = Db.GetTable<ConhecimentoDeTransporteEntity>().Where(c => c.Origem == "NotaFiscalDeFornecedor");

            var linhas = (from nota in query
                          join empresa in Db.GetTable<EmpresaEntity>() on nota.IdEmpresa equals empresa.Id into empresas
                          from empresa in empresas.DefaultIfEmpty()
                          join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on nota.IdFornecedor equals fornecedor.Id into fornecedores
                          from fornecedor in fornecedores.DefaultIfEmpty()
                          join municipio in Db.GetTable<MunicipioEntity>() on fornecedor.IdMunicipio equals (int?)municipio.Id into municipios
                          from municipio in municipios.DefaultIfEmpty()
                          join estado in Db.GetTable<UnidadeDaFederacaoEntity>() on municipio.IdEstado equals estado.Id into estados
                          from estado in estados.DefaultIfEmpty()
                          join inscricao in Db.GetTable<InscricaoEstadualEntity>() on nota.IdInscricaoEstadual equals inscricao.Id into inscricoes
                          from inscricao in inscricoes.DefaultIfEmpty()
                          join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on nota.IdUnidadeDeNegocio equals unidade.Id into unidades
                          from unidade in unidades.DefaultIfEmpty()
                          orderby nota.DataDeEntrada, nota.Id
                          select new
                          {
                              nota,
                              NomeDaEmpresa = empresa.Nome,
                              Fornecedor = new NotasFiscaisDeEntradaDTO.Fornecedor
                              {
                                  Id = nota.IdFornecedor,
                                  Nome = fornecedor.Nome,
                                  NomeFantasia = fornecedor.NomeFantasia,
                                  Cnpj = fornecedor.Cnpj,
                                  Cpf = fornecedor.Cpf,
                                  NumeraDaInscricaoEstadual = fornecedor.InscricaoEstadual
                              },
                              IdMunicipio = (int?)municipio.Id,
                              NomeDoMunicipio = municipio.Nome,
                              CodigoIbge = municipio.CodigoIBGE,
                              IdEstado = (int?)municipio.IdEstado,
                              SiglaDoEstado = estado.Sigla,
                              NumeroDaInscricao = inscricao.Numero,
                              NomeDaUnidade = unidade.Nome,
                              ValorContasAPagar = integracoes.Where(i => i.IdNotaFiscal == nota.Id && i.TipoDeIntegracao == contaAPagar).Sum(i => (decimal?)i.Valor) ?? 0,
                              IdConhecimento = conhecimentos.Where(c => c.IdOrigem == nota.Id).Min(c => (int?)c.Id),
                              ValorDoFrete = conhecimentos.Where(c => c.IdOrigem == nota.Id).Sum(c => (decimal?)c.ValorTotalLiquido)
                          }).ToList();

            var idsNotas = linhas.Select(l => l.nota.Id).ToList();
            // The items are read in a second query limited to the listed invoices. Left joins to
            // the purchase order item and its order keep items that have no order. ToLookup groups
            // the items by invoice.
            var itens = (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                         where idsNotas.Contains(item.IdNota)
                         join itemDaOrdem in Db.GetTable<ItemDeOrdemDeCompraEntity>() on item.IdItemDeOrdemDeCompra equals itemDaOrdem.Id into itensDaOrdem
                         from itemDaOrdem in itensDaOrdem.DefaultIfEmpty()
                         join ordem in Db.GetTable<OrdemDeCompraEntity>() on itemDaOrdem.IdOrdem equals ordem.Id into ordens
                         from ordem in ordens.DefaultIfEmpty()
                         select new { item.IdNota, item.IdLocalDeArmazenagem, item.IdCliente, IdOrdem = (int?)ordem.Id, ordem.NumeroDoPedido }).ToList().ToLookup(i => i.IdNota);

            // Place and client names are fetched once for all the invoices, using only the ids the
            // items mention.
            var idsLocais = itens.SelectMany(g => g).Where(i => i.IdLocalDeArmazenagem.HasValue).Select(i => i.IdLocalDeArmazenagem.Value).Distinct().ToList();
            var locais = Db.GetTable<LocalDeArmazenagemEntity>().Where(l => idsLocais.Contains(l.Id))
                .Select(l => new NotasFiscaisDeEntradaDTO.LocalDeArmazenagem { Id = l.Id, Nome = l.Nome }).ToList().ToDictionary(l => l.Id);
            var idsClientes = itens.SelectMany(g => g).Where(i => i.IdCliente.HasValue).Select(i => i.IdCliente.Value).Distinct().ToList();
            var clientes = Db.GetTable<ClienteFornecedorEntity>().Where(c => idsClientes.Contains(c.Id))
                .Select(c => new NotasFiscaisDeEntradaDTO.Cliente { Id = c.Id, Nome = c.Nome }).ToList().ToDictionary(c => c.Id);

            var notas = new List<NotasFiscaisDeEntradaDTO.Nota>();
            foreach (var linha in linhas)
            {
                var nota = linha.nota;
                // The lookup indexer returns an empty sequence for an invoice with no items, so
                // such an invoice gets empty lists and a null client.
                var itensDaNota = itens[nota.Id].ToList();
                var idsLocaisDaNota = itensDaNota.Where(i => i.IdLocalDeArmazenagem.HasValue).Select(i => i.IdLocalDeArmazenagem.Value).Distinct().ToList();
                // The invoice's client is taken from the first item that names one, in the order
                // the items came back. If the items name different clients, only that one is kept.
                var idCliente = itensDaNota.Where(i => i.IdCliente.HasValue).Select(i => i.IdCliente).FirstOrDefault();
                // NumerosDasOrdensDeCompra holds purchase order ids, sorted, and NumerosDosPedidos
                // skips blank order numbers. A missing company, town or state id becomes 0.
                // InscricaoEstadual and UnidadeDeNegocio are built only when the invoice has that
                // id. A place id with no row is dropped from LocaisDeArmazenagem.
                notas.Add(new NotasFiscaisDeEntradaDTO.Nota
                {
                    Id = nota.Id,
                    IdEmpresa = nota.IdEmpresa ?? 0,
                    IdFornecedor = nota.IdFornecedor,
                    DataDeEmissao = nota.DataDeEmissao,
                    DataDeEntrada = nota.DataDeEntrada,
                    DataDeVencimento = nota.DataDeVencimento,
                    NumeroNotaFiscal = nota.NumeroNotaFiscal,
                    SerieNotaFiscal = nota.SerieNotaFiscal,
                    ValorBruto = nota.ValorTotalDosProdutos,
                    ValorLiquido = nota.ValorLiquido,
                    NumerosDasOrdensDeCompra = itensDaNota.Where(i => i.IdOrdem.HasValue).Select(i => i.IdOrdem.Value).Distinct().OrderBy(i => i).ToList(),
                    NumerosDosPedidos = itensDaNota.Where(i => !string.IsNullOrWhiteSpace(i.NumeroDoPedido)).Select(i => i.NumeroDoPedido).Distinct().ToList(),
                    ValorContasAPagar = linha.ValorContasAPagar,
                    Tag1 = nota.Tag1,
                    CodigoDocumentoFiscalIcms = nota.CodigoDocumentoFiscalIcms,
                    ModalidadeFrete = nota.ModalidadeFrete,
                    IdConhecimentoDeTransporte = linha.IdConhecimento,
                    ChaveDeAcesso = nota.ChaveDeAcesso,
                    IdInscricaoEstadual = nota.IdInscricaoEstadual,
                    IdTipoDeEntrada = nota.IdTipoDeEntrada,
                    IdUnidadeDeNegocio = nota.IdUnidadeDeNegocio,
                    ValorTotalLiquidoFrete = linha.ValorDoFrete,
                    IdsLocaisDeArmazenagem = idsLocaisDaNota,
                    IdCliente = idCliente,
                    IdMunicipioDoFornecedor = linha.IdMunicipio ?? 0,
                    SituacaoDeCompraSemOrdem = nota.SituacaoDeCompraSemOrdem,
                    Empresa = new NotasFiscaisDeEntradaDTO.Empresa { Id = nota.IdEmpresa ?? 0, Nome = linha.NomeDaEmpresa },
                    Fornecedor = linha.Fornecedor,
                    MunicipioDoFornecedor = new NotasFiscaisDeEntradaDTO.Municipio
                    {
                        Id = linha.IdMunicipio ?? 0,
                        Nome = linha.NomeDoMunicipio,
                        CodigoIbge = linha.CodigoIbge,
                        IdEstado = linha.IdEstado ?? 0,
                        SiglaDoEstado = linha.SiglaDoEstado
                    },
                    InscricaoEstadual = nota.IdInscricaoEstadual.HasValue ? new NotasFiscaisDeEntradaDTO.InscricaoEstadual { Id = nota.IdInscricaoEstadual.Value, Numero = linha.NumeroDaInscricao } : null,
                    UnidadeDeNegocio = nota.IdUnidadeDeNegocio.HasValue ? new NotasFiscaisDeEntradaDTO.UnidadeDeNegocio { Id = nota.IdUnidadeDeNegocio.Value, Nome = linha.NomeDaUnidade } : null,
                    Cliente = idCliente.HasValue && clientes.ContainsKey(idCliente.Value) ? clientes[idCliente.Value] : null,
                    LocaisDeArmazenagem = idsLocaisDaNota.Where(locais.ContainsKey).Select(id => locais[id]).ToList()
                });
            }

            // Normaliza runs once Notas is set, and the dictionary of every place seen in these
            // invoices is then attached, keyed by id.
            var dto = new NotasFiscaisDeEntradaDTO { Notas = notas };
            dto.Normaliza();
            dto.LocaisDeArmazenagem = locais;
            return dto;
        }
    }
}
