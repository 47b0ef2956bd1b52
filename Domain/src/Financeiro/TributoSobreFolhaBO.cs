/*
 * Models a payroll-tax record with its items and each item's cost-center splits, and turns it into
 * a management-accounting entry. The record, its Item objects and their Rateio objects form a
 * three-level tree. Adding a child subscribes it to the parent's PropertyChanged event, so later
 * Id or Repositorio changes on the parent reach it, and removing the child unsubscribes it.
 * Atualiza rebuilds the tree from a DTO, and Contabiliza reads the tree to fill a
 * LancamentoContabilBO with debits per split or unsplit item and one credit for the total. Related
 * objects are looked up lazily through Repositorio, cached, and dropped when their key changes.
 */
namespace Domain.Financeiro
{
    using Domain.ContabilidadeGerencial;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    public class TributoSobreFolhaBO : BasicBO
    {
        int idEmpresa;
        int anoDeCompetencia;
        int mesDeCompetencia;
        DateTime dataDeLancamento;
        DateTime dataDeVencimento;
        decimal valor;
        /// <summary>
        /// Cache for AnoAgricola. A null value means it has not been looked up yet, and the
        /// DataDeLancamento setter resets it to null.
        /// </summary>
        AnoAgricolaBO anoAgricola;

        public int IdEmpresa
        {
            get => idEmpresa;
            set
            {
                // Each setter returns early on an unchanged value, so assigning the same value
                // raises no notification.
                if (idEmpresa == value) return;
                idEmpresa = value;
                NotifyChanged(nameof(IdEmpresa));
            }
        }
        public int AnoDeCompetencia
        {
            get => anoDeCompetencia;
            set
            {
                if (anoDeCompetencia == value) return;
                anoDeCompetencia = value;
                NotifyChanged(nameof(AnoDeCompetencia));
            }
        }
        public int MesDeCompetencia
        {
            get => mesDeCompetencia;
            set
            {
                if (mesDeCompetencia == value) return;
                mesDeCompetencia = value;
                NotifyChanged(nameof(MesDeCompetencia));
            }
        }
        public DateTime DataDeLancamento
        {
            get => dataDeLancamento;
            set
            {
                if (DateTime.Equals(dataDeLancamento, value)) return;
                dataDeLancamento = value;
                // The agricultural year depends on the posting date, so the cached year is dropped
                // and listeners are also told AnoAgricola changed. The next read looks the year up
                // again.
                anoAgricola = null;
                NotifyChanged(nameof(AnoAgricola));
                NotifyChanged(nameof(DataDeLancamento));
            }
        }
        public DateTime DataDeVencimento
        {
            get => dataDeVencimento;
            set
            {
                if (DateTime.Equals(dataDeVencimento, value)) return;
                dataDeVencimento = value;
                NotifyChanged(nameof(DataDeVencimento));
            }
        }
        public decimal Valor
        {
            get => valor;
            set
            {
                if (decimal.Equals(valor, value)) return;
                valor = value;
                NotifyChanged(nameof(Valor));
            }
        }
        /// <summary>
        /// AdicionaItem and AdicionaItens also give each item the repository and subscribe it to
        /// this object's events. Calling Itens.Add directly skips that wiring.
        /// </summary>
        public List<TributoSobreFolhaBO.Item> Itens { get; } = new List<TributoSobreFolhaBO.Item>();

        /// <summary>
        /// Lista de ids de centros de custos utilizados para rateios
        /// </summary>
        public List<int> IdsCentrosDeCustos
        {
            get
            {
                // The dictionary keys remove repeats: splits on centers 5, 7 and 5 give the two
                // ids 5 and 7. The list is rebuilt on every read.
                var ids = new Dictionary<int, int>();
                foreach (var item in Itens)
                    foreach (var rateio in item.Rateios)
                        if (!ids.ContainsKey(rateio.IdCentroDeCustos))
                            ids.Add(rateio.IdCentroDeCustos, rateio.IdCentroDeCustos);

                return ids.Values.ToList();
            }
        }

        /// <summary>
        /// Ano agrícola de acordo com a data de lançamento
        /// </summary>
        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                if (anoAgricola != null) return anoAgricola;

                // The year is looked up by posting date. A missing year throws instead of
                // returning null, so any read of this property, including the one in Contabiliza,
                // fails when no year matches the date.
                anoAgricola = Repositorio.AnosAgricolas.ConsultaAno(DataDeLancamento);
                if (anoAgricola == null) throw new Exception("Ano não encontrado!");
                // The fetched year only receives this repository when it has none of its own.
                anoAgricola.Repositorio = anoAgricola.Repositorio ?? Repositorio;
                return anoAgricola;
            }
        }

        /// <summary>
        /// Adiciona um item de tributo na lista
        /// </summary>
        public void AdicionaItem(TributoSobreFolhaBO.Item item)
        {
            Itens.Add(item);
            // The item takes this object's current repository now. Through the subscription below,
            // it also picks up any Id or Repositorio change raised later.
            item.Repositorio = Repositorio;
            PropertyChanged += item.TributoChanged;
        }
        /// <summary>
        /// Adiciona um conjunto de itens de tributos na lista
        /// </summary>
        public void AdicionaItens(IEnumerable<TributoSobreFolhaBO.Item> itens)
        {
            foreach (var item in itens)
            {
                AdicionaItem(item);
            }
        }
        /// <summary>
        /// Remove um item de tributo da lista
        /// </summary>
        public void RemoveItem(TributoSobreFolhaBO.Item item)
        {
            // The handler is detached first, so the removed item no longer follows this object's
            // changes. If the same item was added twice, one list entry and one subscription are
            // removed per call.
            PropertyChanged -= item.TributoChanged;
            Itens.Remove(item);
        }
        /// <summary>
        /// Remove todos os itens de tributos da lista
        /// </summary>
        public void RemoveItens()
        {
            // RemoveItem changes Itens, and enumerating a List while removing from it throws
            // InvalidOperationException, so a copy is walked instead.
            var aux = Itens.ToList();
            foreach (var item in aux)
            {
                RemoveItem(item);
            }
        }
        /// <summary>
        /// Atualiza propriedades e listas recebendo os dados da interface
        /// </summary>
        public void Atualiza(DataTransfer.DTO.TributoSobreFolhaDTO tributoDTO)
        {
            // The scalar fields go through their setters, so a different DataDeLancamento also
            // clears the cached agricultural year.
            AnoDeCompetencia = tributoDTO.AnoDeCompetencia;
            DataDeLancamento = tributoDTO.DataDeLancamento;
            DataDeVencimento = tributoDTO.DataDeVencimento;
            IdEmpresa = tributoDTO.IdEmpresa;
            MesDeCompetencia = tributoDTO.MesDeCompetencia;
            Valor = tributoDTO.Valor;
            TimeStamp = tributoDTO.TimeStamp;

            // Existing items are detached and discarded, and new Item objects are built from the
            // DTO, so item instances are not kept across calls.
            RemoveItens();
            foreach (var itemDTO in tributoDTO.Itens)
            {
                // IdTributoSobreFolha takes this object's Id as it is now. If Id changes later,
                // the subscription made by AdicionaItem updates it.
                var item = new TributoSobreFolhaBO.Item()
                {
                    Id = itemDTO.Id,
                    IdReceitaESocial = itemDTO.IdReceitaESocial,
                    IdTributoSobreFolha = Id,
                    Valor = itemDTO.Valor
                };
                // The item is added before its splits, so it already holds this object's
                // repository when AdicionaRateio copies the item's repository to each split.
                AdicionaItem(item);
                item.RemoveRateios();

                foreach (var rateioDTO in itemDTO.Rateios)
                {
                    var rateio = new TributoSobreFolhaBO.Rateio()
                    {
                        Id = rateioDTO.Id,
                        IdCentroDeCustos = rateioDTO.IdCentroDeCustos,
                        IdItemDeTributoSobreFolha = rateioDTO.IdItemDeTributoSobreFolha,
                        Valor = rateioDTO.Valor,
                    };
                    // AdicionaRateio overwrites IdItemDeTributoSobreFolha with this item's Id,
                    // replacing the value copied from the DTO.
                    item.AdicionaRateio(rateio);
                }
            }
        }
        /// <summary>
        /// Gera as partidas de contabilidade gerencial
        /// </summary>
        public void Contabiliza(LancamentoContabilBO lancamento)
        {
            // Both pools are created before the loop that reads ReceitaESocial and CentroDeCustos
            // for each item and split. The cost-center pool receives the deduplicated ids from
            // IdsCentrosDeCustos.
            Repositorio.ReceitasESocial.CriaPool();
            Repositorio.CentrosDeCustos.CriaPool(IdsCentrosDeCustos);
            lancamento.DataReferencia = this.DataDeLancamento;
            // The month is zero-padded to two digits, so month 3 appears as 03 before the slash
            // and the year.
            lancamento.Historico = $"IRRF/INSS SOBRE FOLHA DE PAGAMENTO REF. {MesDeCompetencia:00}/{AnoDeCompetencia}";
            // Reading AnoAgricola here may query the repository, and it throws if no year matches
            // DataDeLancamento.
            lancamento.IdAnoAgricola = AnoAgricola.Id;
            lancamento.IdEmpresa = IdEmpresa;
            lancamento.IdOrigem = Id;
            lancamento.Origem = "Tributo Sobre Folha";
            lancamento.Valor = Valor;
            // Earlier partidas are removed before the new ones are added to this lancamento.
            lancamento.RemovePartidas();

            foreach (var item in Itens)
            {
                // Every item needs a debit account on its e-Social revenue code. The first item
                // without one aborts with an exception, after the header fields above have already
                // been set on the lancamento.
                if (!item.ReceitaESocial.IdContaDebito.HasValue)
                    throw new Exception($"Código de receita {item.ReceitaESocial.Codigo} sem parametrização de conta contábil!");

                // With splits, each split becomes its own debit carrying its cost center and that
                // center's business unit, and the item's own Valor is not used. Without splits,
                // the item becomes one debit for its Valor with no cost center. Example: item A of
                // 600 split 400/200 plus unsplit item B of 400 give debits of 400, 200 and 400.
                if (item.Rateios.Any())
                {
                    foreach (var rateio in item.Rateios)
                    {
                        var partida = new LancamentoContabilBO.Partida()
                        {
                            IdContaContabil = item.ReceitaESocial.IdContaDebito.Value,
                            IdCentroDeCustos = rateio.IdCentroDeCustos,
                            IdUnidadeDeNegocios = rateio.CentroDeCustos.IdUnidade,
                            ValorDebito = rateio.Valor
                        };
                        lancamento.AdicionaPartida(partida);
                    }
                }
                else
                {
                    var partida = new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = item.ReceitaESocial.IdContaDebito.Value,
                        ValorDebito = item.Valor
                    };
                    lancamento.AdicionaPartida(partida);
                }
            }
            var idFornecedorTribFolha = Repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ID_FORNECEDOR_TRIBUTO_SOBRE_FOLHA");
            // A parameter value of 0 is treated as not configured.
            if (idFornecedorTribFolha == 0) throw new Exception("Código de fornecedor não parametrizado para esta operação!");
            var contaContabil = Repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_PROVISAO_TRIBUTOS_SOBRE_FOLHA");
            if (contaContabil == null) throw new Exception("Conta contábil para provisão do tributo não parametrizada!");
            // A single credit carries the header Valor, not the sum of items or splits. With Valor
            // 1000 and the example debits above, debits and credit both total 1000.
            var partidaFornecedor = new LancamentoContabilBO.Partida()
            {
                IdClienteFornecedor = idFornecedorTribFolha,
                IdContaContabil = contaContabil.Id,
                ValorCredito = Valor
            };
            lancamento.AdicionaPartida(partidaFornecedor);
            // Consolidation runs once, after every partida, including the credit, has been added.
            lancamento.ConsolidaPartidas();
        }

        /// <summary>
        /// One tax line tied to an e-Social revenue code, with an optional split of its value
        /// across cost centers in Rateios.
        /// </summary>
        public class Item : BasicBO
        {
            int idTributoSobreFolha;
            int idReceitaESocial;
            decimal valor;
            /// <summary>
            /// Cache for ReceitaESocial, cleared whenever IdReceitaESocial changes.
            /// </summary>
            ReceitaESocialBO receitaESocial;

            public int IdTributoSobreFolha
            {
                get => idTributoSobreFolha;
                set
                {
                    if (idTributoSobreFolha == value) return;
                    idTributoSobreFolha = value;
                    NotifyChanged(nameof(IdTributoSobreFolha));
                }
            }
            public int IdReceitaESocial
            {
                get => idReceitaESocial;
                set
                {
                    if (idReceitaESocial == value) return;
                    idReceitaESocial = value;
                    // The cached revenue code belongs to the old id, so it is dropped and a
                    // ReceitaESocial change is announced as well.
                    receitaESocial = null;
                    NotifyChanged(nameof(ReceitaESocial));
                    NotifyChanged(nameof(IdReceitaESocial));
                }
            }
            public decimal Valor
            {
                get => valor;
                set
                {
                    if (decimal.Equals(valor, value)) return;
                    valor = value;
                    NotifyChanged(nameof(Valor));
                }
            }
            public List<TributoSobreFolhaBO.Rateio> Rateios { get; } = new List<TributoSobreFolhaBO.Rateio>();
            public ReceitaESocialBO ReceitaESocial
            {
                get
                {
                    if (receitaESocial != null) return receitaESocial;

                    // The revenue code is looked up by id on first read. An unknown id throws, and
                    // the fetched object only receives this repository when it has none.
                    receitaESocial = Repositorio.ReceitasESocial.ConsultaReceita(idReceitaESocial);
                    if (receitaESocial == null) throw new Exception("Código de receita do e-Social não encontrado!");
                    receitaESocial.Repositorio = receitaESocial.Repositorio ?? Repositorio;
                    return receitaESocial;
                }
            }

            /// <summary>
            /// Adiciona um rateio de centro de custos na lista
            /// </summary>
            public void AdicionaRateio(TributoSobreFolhaBO.Rateio rateio)
            {
                Rateios.Add(rateio);
                // The split takes the item's Id at this moment. Later Id changes reach it through
                // the subscription below.
                rateio.IdItemDeTributoSobreFolha = Id;
                rateio.Repositorio = Repositorio;
                PropertyChanged += rateio.ItemDeTributoChanged;
            }
            /// <summary>
            /// Adiciona um conjunto de rateios de centro de custos na lista
            /// </summary>
            public void AdicionaRateios(IEnumerable<TributoSobreFolhaBO.Rateio> rateios)
            {
                foreach (var rateio in rateios)
                {
                    AdicionaRateio(rateio);
                }
            }
            /// <summary>
            /// Remove um rateio de centro de custos da lista
            /// </summary>
            public void RemoveRateio(TributoSobreFolhaBO.Rateio rateio)
            {
                PropertyChanged -= rateio.ItemDeTributoChanged;
                Rateios.Remove(rateio);
            }
            /// <summary>
            /// Remove todos os rateios de centro de custos da lista
            /// </summary>
            public void RemoveRateios()
            {
                // The rateios are walked through a copy because RemoveRateio changes Rateios
                // during the loop.
                var aux = Rateios.ToList();
                foreach (var rateio in aux)
                {
                    RemoveRateio(rateio);
                }
            }
            /// <summary>
            /// Invocado quando o Tributo da lista é mudado
            /// </summary>
            public void TributoChanged(object sender, PropertyChangedEventArgs e)
            {
                // Only Id and Repositorio are mirrored from the parent, and other property names
                // are ignored. The sender is cast with as, so the handler expects to be subscribed
                // to a TributoSobreFolhaBO.
                switch (e.PropertyName)
                {
                    case nameof(BasicBO.Id):
                        IdTributoSobreFolha = (sender as TributoSobreFolhaBO).Id;
                        break;

                    case nameof(BasicBO.Repositorio):
                        // The inherited field is written directly, not through the Repositorio
                        // property.
                        repositorio = (sender as TributoSobreFolhaBO).Repositorio;
                        break;
                }
            }
        }

        /// <summary>
        /// One cost-center share of an item's value, tied to its center through IdCentroDeCustos.
        /// </summary>
        public class Rateio : BasicBO
        {
            int idTributoSobreFolha;
            int idItemDeTributoSobreFolha;
            int idCentroDeCustos;
            decimal valor;
            /// <summary>
            /// Cache for CentroDeCustos, cleared whenever IdCentroDeCustos changes.
            /// </summary>
            CentroDeCustoBO centroDeCustos;

            public int IdTributoSobreFolha
            {
                get => idTributoSobreFolha;
                set
                {
                    if (idTributoSobreFolha == value) return;
                    idTributoSobreFolha = value;
                    NotifyChanged(nameof(IdTributoSobreFolha));
                }
            }
            public int IdItemDeTributoSobreFolha
            {
                get => idItemDeTributoSobreFolha;
                set
                {
                    if (idItemDeTributoSobreFolha == value) return;
                    idItemDeTributoSobreFolha = value;
                    NotifyChanged(nameof(IdItemDeTributoSobreFolha));
                }
            }
            public int IdCentroDeCustos
            {
                get => idCentroDeCustos;
                set
                {
                    if (idCentroDeCustos == value) return;
                    idCentroDeCustos = value;
                    // The cached center belongs to the old id, so it is dropped and a
                    // CentroDeCustos change is announced too.
                    centroDeCustos = null;
                    NotifyChanged(nameof(CentroDeCustos));
                    NotifyChanged(nameof(IdCentroDeCustos));
                }
            }
            public decimal Valor
            {
                get => valor;
                set
                {
                    if (decimal.Equals(valor, value)) return;
                    valor = value;
                    NotifyChanged(nameof(Valor));
                }
            }
            public CentroDeCustoBO CentroDeCustos
            {
                get
                {
                    if (centroDeCustos != null) return centroDeCustos;

                    // The center is looked up by id on first read, and the exception message
                    // includes the missing id. Contabiliza reads IdUnidade from this object.
                    centroDeCustos = Repositorio.CentrosDeCustos.Consulta(idCentroDeCustos);
                    if (centroDeCustos == null) throw new Exception($"Centro de custos {idCentroDeCustos} não encontrado!");
                    centroDeCustos.Repositorio = centroDeCustos.Repositorio ?? Repositorio;
                    return centroDeCustos;
                }
            }
            /// <summary>
            /// Invocado quando o Item da lista é mudado
            /// </summary>
            public void ItemDeTributoChanged(object sender, PropertyChangedEventArgs e)
            {
                // This handler mirrors the owning item's Id and repository in the same way
                // Item.TributoChanged does for the record. The sender is expected to be an Item.
                switch (e.PropertyName)
                {
                    case nameof(BasicBO.Id):
                        IdItemDeTributoSobreFolha = (sender as TributoSobreFolhaBO.Item).Id;
                        break;

                    case nameof(BasicBO.Repositorio):
                        repositorio = (sender as TributoSobreFolhaBO.Item).Repositorio;
                        break;
                }
            }
        }
    }
}
