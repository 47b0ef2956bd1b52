/*
 * Builds and revises per-fortnight storage cost rows for one stock item across a set of storage
 * locations. CalculaCustos creates one row per location and fortnight, then runs three local steps
 * in a fixed order on that shared list. The steps fill Entradas and Saidas from stock movements,
 * add reception charges from the weighing records, and then derive BaseDeCalculo, QuebraTecnica,
 * Estoque and CustoArmazenagem. ZeraQuebrasTecnicas zeroes QuebraTecnica on chosen saved rows and
 * re-chains Estoque for all rows of that location and item before saving.
 */
namespace Domain.Graos {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DataTransfer.DTO;
    using Domain.service;
    using Infra.Type;
    using Newtonsoft.Json;
    using Domain.Estoques;

    public class CustoDeArmazenagemService : BasicService {

        public CustoDeArmazenagemService( interfaces.IRepositorio repositorio ) {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// The local functions all read and write the captured custos list, so they must run in the
        /// order called below. QuebraTecnica depends on the Entradas and Saidas filled in by
        /// IncluiOsMovimentosDeEstoque.
        /// </summary>
        public List<CustoDeArmazenagemBO> CalculaCustos(
            ParametrosCustosDeArmazenagemDTO parametros, IEnumerable<UmidadePorRomaneioDTO> umidadesPorRomaneio) {
            var quinzenaDoPrimeiroMovimento = repositorio.MovimentosDeEstoque
                .ConsultaMenorDataDeReferencia(parametros.IdsLocaisDeArmazenagem, parametros.IdItemDeEstoque);
            // Rows start at the earliest movement fortnight rather than at QuinzenaInicial, so the
            // running balance includes stock received earlier. With no movements at all,
            // QuinzenaInicial is used.
            var quinzenaDoPrimeiroMovimentoQuinzena = !quinzenaDoPrimeiroMovimento.HasValue ? parametros.QuinzenaInicial.Clona() : new Quinzena(quinzenaDoPrimeiroMovimento.Value);
            var custos = InicializaCustos();
            IncluiOsMovimentosDeEstoque();
            IncluiOsCustosDeRecepcao();
            IncluiAQuebraTecnica();

            // Rows before QuinzenaInicial exist only to carry the balance forward and are dropped
            // here.
            return custos
                .Where(c => c.Quinzena.MaiorOuIgualA(parametros.QuinzenaInicial)).ToList();

            List<CustoDeArmazenagemBO> InicializaCustos() {
                var retorno = new List<CustoDeArmazenagemBO>();
                parametros.IdsLocaisDeArmazenagem.ForEach(idLocalDeArmazenagem => {
                    int idItemDeEstoque = parametros.IdItemDeEstoque;
                    var quinzena = quinzenaDoPrimeiroMovimentoQuinzena.Clona();
                    // The bound is inclusive: one row per fortnight up to and including
                    // QuinzenaFinal, for each location. If the first fortnight is already after
                    // QuinzenaFinal, that location gets no rows.
                    while (parametros.QuinzenaFinal.MaiorOuIgualA(quinzena)) {
                        var custoDeArmazenagem = new CustoDeArmazenagemBO {
                            IdLocalDeArmazenagem = idLocalDeArmazenagem,
                            IdItemDeEstoque      = idItemDeEstoque,
                            NumeroDaQuinzena     = quinzena.Numero,
                            Ano                  = quinzena.Ano,
                            Mes                  = quinzena.Mes,
                            Repositorio          = repositorio
                        };
                        retorno.Add(custoDeArmazenagem);
                        quinzena.Incrementa(1);
                    }
                });
                return retorno;
            }

            void IncluiOsMovimentosDeEstoque() {
                var movimentos = repositorio.MovimentosDeEstoque.QueryMovimentos.Where(movimento =>
                    parametros.IdsLocaisDeArmazenagem.Contains(movimento.IdLocal) &&
                    movimento.IdItem          == parametros.IdItemDeEstoque      &&
                    movimento.DataReferencia >= quinzenaDoPrimeiroMovimentoQuinzena.DataInicial &&
                    movimento.DataReferencia <= parametros.QuinzenaFinal.DataFinal);

                var result =
                    from movimento in movimentos
                    group movimento by new {
                        movimento.IdLocal,
                        movimento.IdItem,
                        Ano = movimento.DataReferencia.Year,
                        Mes = movimento.DataReferencia.Month,
                        NumeroDaQuinzena =
                            movimento.DataReferencia.Day <= 15 ? 1 : 2
                    } into grupo
                    select new {
                        grupo.Key.IdLocal,
                        grupo.Key.IdItem,
                        grupo.Key.Ano,
                        grupo.Key.Mes,
                        grupo.Key.NumeroDaQuinzena,
                        Entradas = grupo.Sum(m => m.Natureza == "ENTRADA" ? m.Quantidade : 0),
                        Saidas = grupo.Sum(m => m.Natureza == "SAIDA" ? m.Quantidade : 0)
                    };
                var lista = result.ToList();

                // ToDictionary throws if two rows report the same hash code.
                Dictionary<int, CustoDeArmazenagemBO> dicionario = custos.ToDictionary(c => c.GetHashCode());
                foreach (var custoDeArmazenagem in lista) {
                    // Each field is zero-padded before the string is hashed. For example, local 7,
                    // item 123, month 3, fortnight 2 contributes "007", "00123", the four-digit
                    // year, "03" and "2". A row is only found when its own GetHashCode equals the
                    // hash of this string.
                    var hashCodeIdentificador = (custoDeArmazenagem.IdLocal.ToString("000") +
                                                 custoDeArmazenagem.IdItem.ToString("00000") +
                                                 custoDeArmazenagem.Ano.ToString("0000") +
                                                 custoDeArmazenagem.Mes.ToString("00") +
                                                 custoDeArmazenagem.NumeroDaQuinzena.ToString("0"))
                        .GetHashCode();
                    // Groups with no matching row, for example a location outside the built range,
                    // are ignored.
                    if (!dicionario.ContainsKey(hashCodeIdentificador)) continue;
                    var custoArmazenagemBO = dicionario[hashCodeIdentificador];
                    // The summed quantities are cast to int. Assignment rather than +=, so each
                    // row takes its values from exactly one group.
                    custoArmazenagemBO.Entradas = (int)custoDeArmazenagem.Entradas;
                    custoArmazenagemBO.Saidas   = (int)custoDeArmazenagem.Saidas;
                }
            }

            void IncluiOsCustosDeRecepcao() {
                var tabelaVigente = repositorio.TabelasDeCustosDeRecepcao.Consulta(parametros.IdTabelaDeCustosDeRecepcao);
                if (tabelaVigente == null) throw new Exception("Tabela de custos de recepção não encontrada!");
                Dictionary<int, CustoDeArmazenagemBO> dicionario = custos.ToDictionary(c => c.GetHashCode());
                foreach (var romaneio in umidadesPorRomaneio) {
                    // Picks the band with the smallest Umidade still at or above the observed
                    // moisture. With bands 13, 14 and 16, an observation of 14.5 uses band 16. An
                    // observation of 17 finds no band and the record is skipped.
                    var faixaCompativel = tabelaVigente.Faixas
                        .Where(f => f.Umidade >= romaneio.PercentagemObservada).OrderBy(f => f.Umidade).FirstOrDefault();
                    if (faixaCompativel == null) continue;
                    var hashCodeIdentificador = (romaneio.IdLocalDestino.ToString("000") +
                                                 romaneio.IdItemDeEstoque.ToString("00000") +
                                                 romaneio.Ano.ToString("0000") +
                                                 romaneio.Mes.ToString("00") +
                                                 romaneio.Quinzena.ToString("0"))
                        .GetHashCode();
                    if (!dicionario.ContainsKey(hashCodeIdentificador)) continue;
                    var custoArmazenagemBO = dicionario[hashCodeIdentificador];
                    // The weight is divided by 1000 to get tonnes. For example, 30000 becomes 30.
                    var pesoEmToneladas = (decimal) romaneio.PesoLiquidoDestino / 1000;
                    // Monetary mode adds 30 t × CustoPorTonelada to CustoRecepcao, rounded to
                    // cents. The other mode adds a retained quantity back in the original weight
                    // unit: 30 × 0.5 / 100 × 1000 = 150. Both modes accumulate over every record
                    // that falls in the same fortnight.
                    if (parametros.FormaDeCobrancaDosCustosDeRecepcao == "Monetária")
                        custoArmazenagemBO.CustoRecepcao += decimal.Round(pesoEmToneladas * faixaCompativel.CustoPorTonelada, 2);
                    else
                        custoArmazenagemBO.RetencaoRecepcao += (int)decimal.Round(pesoEmToneladas * faixaCompativel.PercDeRetencao / 100m * 1000, 0);
                }
            }

            void IncluiAQuebraTecnica() {
                // Sorting each location/item group by Quinzena.ToInteger makes index i the i-th
                // fortnight. The loop relies on this because earlier rows' QuebraTecnica and
                // Estoque must already be computed.
                var agrupamentoPorLocalEItem = custos
                    .GroupBy(custo => new {
                        custo.IdLocalDeArmazenagem, custo.IdItemDeEstoque
                    })
                    .Select(grupo => new {
                        grupo.Key.IdLocalDeArmazenagem, grupo.Key.IdItemDeEstoque,
                        Custos = grupo.OrderBy(c => c.Quinzena.ToInteger).ToList()
                    });

                var grupos = agrupamentoPorLocalEItem.ToList();
                foreach (var grupo in grupos) {
                    for (var i = 0; i < grupo.Custos.Count; i++) {
                        var custo = grupo.Custos[i];
                        // Take(i - 1) sums Entradas of rows 0..i-2, so an entry counts toward the
                        // base only from two fortnights later. Exits, below, count from their own
                        // fortnight.
                        var estoqueQuinzenasAnteriores = i < 2 ? 0 : grupo.Custos.Take(i - 1).Sum(c => c.Entradas);
                        var saidas = grupo.Custos.Take(i + 1).Sum(c => c.Saidas);
                        var quebraTecnicaQuinzenaAnterior = i < 1 ? 0 : grupo.Custos.Take(i).Sum(c => c.QuebraTecnica);
                        custo.BaseDeCalculo = estoqueQuinzenasAnteriores - saidas - quebraTecnicaQuinzenaAnterior;
                        // A negative base is clamped to 0, so QuebraTecnica and CustoArmazenagem
                        // never go negative.
                        if (custo.BaseDeCalculo < 0) custo.BaseDeCalculo = 0;
                        // Worked with 0.5%, Entradas [1000, 500, 0, 0] and Saidas [0, 0, 200,
                        // 100]. At i=2 the base is 1000 − 200 − 0 = 800, giving 4. At i=3 the base
                        // is 1500 − 300 − 4 = 1196, giving 6. Rows before QuinzenaInicial get 0.
                        custo.QuebraTecnica = custo.Quinzena.MaiorOuIgualA(parametros.QuinzenaInicial)
                            ? (int) Math.Round(
                                custo.BaseDeCalculo * (parametros.PercentagemDeQuebraTecnica / 100),
                                0)
                            : 0;
                        var estoqueQuinzenaAnterior = i < 1 ? 0 : grupo.Custos[i - 1].Estoque;
                        var quebraTecnicaQuinzenaAnteriorNoCalculoDoEstoque = i < 1 ? 0 : grupo.Custos[i - 1].QuebraTecnica;
                        // The running balance subtracts the previous fortnight's QuebraTecnica,
                        // not the current one. The same chain is rebuilt in ZeraQuebrasTecnicas.
                        custo.Estoque = estoqueQuinzenaAnterior + custo.Entradas - custo.Saidas -
                                        quebraTecnicaQuinzenaAnteriorNoCalculoDoEstoque;
                        var toneladasBase = custo.BaseDeCalculo / 1000;
                        // The storage charge is priced on BaseDeCalculo in tonnes times
                        // TaxaDeArmazenagem, rounded to two decimals.
                        custo.CustoArmazenagem = decimal.Round(toneladasBase * parametros.TaxaDeArmazenagem, 2);
                    }
                }
            }
        }

        public void ZeraQuebrasTecnicas(IEnumerable<int> idsCustos) {
            var custos = repositorio.CustosDeArmazenagem.ListaCustos(idsCustos).ToDictionary(c => c.Id);
            // Any id that does not load aborts the whole operation before anything is changed. An
            // empty id list passes this check but then fails at First below.
            if (custos.Count != idsCustos.Count()) throw new Exception($"Falha ao recuperar os custos!");
            repositorio.Associa(custos.Values );
            // Location and item are taken from the first loaded row only, and the stock chain is
            // rebuilt for that pair.
            int idLocalDeArmazenagem = custos.Values.First().IdLocalDeArmazenagem;
            int idItemDeEstoque = custos.Values.First().IdItemDeEstoque;
            var custosDoItemNoLocal = repositorio.CustosDeArmazenagem.ListaCustos(idLocalDeArmazenagem, idItemDeEstoque);
            // The earliest fortnight is found step by step: minimum year, then minimum month
            // within it, then minimum fortnight within that month.
            var anoInicial = custosDoItemNoLocal.Min(c => c.Ano);
            var mesInicial = custosDoItemNoLocal.Where(c => c.Ano == anoInicial).Min(c => c.Mes);
            var quinzenaInicial = custosDoItemNoLocal.Where(c => c.Ano == anoInicial && c.Mes == mesInicial).Min(c => c.NumeroDaQuinzena);
            var quinzenaDoPrimeiroMovimentoQuinzena = new Quinzena(anoInicial, mesInicial, quinzenaInicial);
            var listaRevisada = new List<CustoDeArmazenagemBO>();
            var custoArmazenagemBO = new CustoDeArmazenagemBO();
            foreach (var custo in custosDoItemNoLocal) {
                if (quinzenaDoPrimeiroMovimentoQuinzena.MaiorQue(custo.Quinzena)) {
                    custoArmazenagemBO = custo;
                    continue;
                }
                // Each row's Estoque is the previous row's Estoque plus its own movements minus
                // the previous row's QuebraTecnica. The first row is chained to a freshly
                // constructed CustoDeArmazenagemBO.
                custo.Estoque = custoArmazenagemBO.Estoque + custo.Entradas - custo.Saidas - custoArmazenagemBO.QuebraTecnica;
                // Zeroing happens after this row's Estoque is set, so the change shows up in the
                // next row's Estoque.
                if (custos.ContainsKey(custo.Id)) custo.ZeraQuebraTecnica();
                listaRevisada.Add(custo);
                custoArmazenagemBO = custo;
            }
            // Every re-chained row is saved, not only the zeroed ones, because each later Estoque
            // may have changed.
            repositorio.CustosDeArmazenagem.SalvaCustos(listaRevisada);
            repositorio.SubmitChanges();
        }
    }
}
