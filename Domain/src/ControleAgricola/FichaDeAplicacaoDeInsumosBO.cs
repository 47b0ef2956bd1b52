/*
 * Holds an input-application record and its list of applications, each linking a stock item, a
 * quantity and a crop field to the record, and turns that list into stock outflows and accounting
 * entries. Atualiza loads the record and its applications from a DTO. The stock methods add or
 * edit "SAIDA" items on FichaDeEstoqueBO records, call Recalcula, and copy each item's
 * ValorMovimento into the application's ValorTotal. Contabiliza builds entries from those values,
 * so it must run after the stock step: applications with a ValorTotal of zero or less are skipped.
 * Each application shares the record's repositorio and listens to its PropertyChanged so it
 * follows the record's Id and repository.
 */
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Evento;
using Domain.PlanejamentoAgricola;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Domain.ControleAgricola
{
    public class FichaDeAplicacaoDeInsumosBO : BasicBO
    {
        private int idAnoAgricola;

        /// <summary>
        /// Cache filled on the first read of AnoAgricola. The IdAnoAgricola setter clears it, so a
        /// new id reloads the year.
        /// </summary>
        private AnoAgricolaBO anoAgricola;

        private int idFazenda;

        private int idLocalDeArmazenagem;

        private DateTime dataDaAplicacao;

        private string nomeDoAutor;

        private DateTime? dataAtualizacao;

        /// <summary>
        /// Every setter compares with the stored value first, so assigning an equal value calls no
        /// Changed. This setter also reports AnoAgricola as changed and drops the cached year,
        /// because the year depends on the id.
        /// </summary>
        public int IdAnoAgricola { get { return idAnoAgricola; } set { if (idAnoAgricola != value) { idAnoAgricola = value; Changed(PropertyNames.AnoAgricola); Changed(PropertyNames.IdAnoAgricola); anoAgricola = null; } } }

        public int IdFazenda { get { return idFazenda; } set { if (idFazenda != value) { idFazenda = value; Changed(PropertyNames.IdFazenda); } } }

        public int IdLocalDeArmazenagem { get { return idLocalDeArmazenagem; } set { if (idLocalDeArmazenagem != value) { idLocalDeArmazenagem = value; Changed(PropertyNames.IdLocalDeArmazenagem); } } }

        public DateTime DataDaAplicacao { get { return dataDaAplicacao; } set { if (!DateTime.Equals(dataDaAplicacao, value)) { dataDaAplicacao = value; Changed(PropertyNames.DataDaAplicacao); } } }

        /// <summary>
        /// The comparison is ordinal, so names that differ only in letter case count as a change.
        /// </summary>
        public string NomeDoAutor { get { return nomeDoAutor; } set { if (!string.Equals(nomeDoAutor, value, StringComparison.Ordinal)) { nomeDoAutor = value; Changed(PropertyNames.NomeDoAutor); } } }

        /// <summary>
        /// Nullable.Equals treats two nulls as equal, so going from null to null reports no change.
        /// </summary>
        public DateTime? DataAtualizacao { get { return dataAtualizacao; } set { if (!Nullable.Equals(dataAtualizacao, value)) { dataAtualizacao = value; Changed(PropertyNames.DataAtualizacao); } } }
        public List<int> IdsItensDeEstoque
        {
            get
            {
                // Gives each item id once; for example, applications on items 5, 5 and 7 give 5
                // and 7.
                return Aplicacoes == null ? new List<int>() : Aplicacoes.Select(a => a.IdItemDeEstoque).Distinct().ToList();
            }
        }

        /// <summary>
        /// The list is getter-only and set here, so its instance never changes. Go through the
        /// Adiciona and Remove methods rather than the list's own Add and Remove, so the event
        /// subscriptions stay in step with the list.
        /// </summary>
        public List<Aplicacao> Aplicacoes { get; } = new List<Aplicacao>();

        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                // On the first read the year is loaded from the repository and cached. The getter
                // throws if the year does not exist, and it passes the repository on to the loaded
                // object.
                if (anoAgricola != null)
                    return anoAgricola;

                anoAgricola = repositorio.AnosAgricolas.ConsultaAno(idAnoAgricola);

                if (anoAgricola == null)
                    throw new Exception("Ano agrícola não encontrado!");

                anoAgricola.Repositorio = repositorio;

                return anoAgricola;
            }
        }

        /// <summary>
        /// Stamps the application with the record's current Id and repository. It also subscribes
        /// the application to PropertyChanged, so a later change of the record's Id or Repositorio
        /// is copied into it through FichaChanged. Adding the same instance twice lists it twice
        /// and subscribes it twice.
        /// </summary>
        public void AdicionaAplicacao(Aplicacao aplicacao)
        {
            aplicacao.IdFicha = Id;

            Aplicacoes.Add(aplicacao);

            aplicacao.Repositorio = repositorio;

            PropertyChanged += aplicacao.FichaChanged;
        }

        public void AdicionaAplicacoes(IEnumerable<Aplicacao> aplicacoes)
        {
            foreach (var aplicacao in aplicacoes)
            {
                AdicionaAplicacao(aplicacao);
            }
        }

        /// <summary>
        /// Does nothing when no application has that Uid.
        /// </summary>
        public void RemoveAplicacao(Guid uidAplicacao)
        {
            var aplicacao = Aplicacoes.FirstOrDefault(a => a.Uid == uidAplicacao);

            if (aplicacao != null)
                RemoveAplicacao(aplicacao);
        }

        public void RemoveAplicacao(Aplicacao aplicacao)
        {
            // The handler is detached before removal, so a removed application no longer follows
            // the record.
            PropertyChanged -= aplicacao.FichaChanged;
            Aplicacoes.Remove(aplicacao);
        }

        public void RemoveAplicacoes()
        {
            // Handlers are detached in the loop and the list is cleared afterwards, because
            // removing items inside the foreach would break the enumeration.
            foreach (var aplicacao in Aplicacoes)
            {
                PropertyChanged -= aplicacao.FichaChanged;
            }

            Aplicacoes.Clear();
        }

        public void Atualiza(FichaDeAplicacaoDeInsumosDTO fichaDTO)
        {
            // Header fields go through the property setters. Each one reports a change only if the
            // value differs, and a new IdAnoAgricola drops the cached year.
            DataAtualizacao = fichaDTO.DataAtualizacao;
            DataDaAplicacao = fichaDTO.DataDaAplicacao;
            IdAnoAgricola = fichaDTO.IdAnoAgricola;
            IdFazenda = fichaDTO.IdFazenda;
            IdLocalDeArmazenagem = fichaDTO.IdLocalDeArmazenagem;
            NomeDoAutor = fichaDTO.NomeDoAutor;
            TimeStamp = fichaDTO.TimeStamp;

            // Snapshot of the current applications by Id, taken before clearing. A DTO entry with
            // a matching Id reuses the existing object, which keeps its Uid, instead of getting a
            // new one. ToDictionary throws if two current applications share an Id.
            var aplicacoes = Aplicacoes.ToDictionary(a => a.Id);

            // Clearing first detaches every handler, so each reused application ends up subscribed
            // exactly once by AdicionaAplicacao. Current applications absent from the DTO are
            // dropped.
            RemoveAplicacoes();

            foreach (var aplicacaoDTO in fichaDTO.Aplicacoes)
            {
                // DTO ids not found in the snapshot get a new object with a fresh Uid.
                var aplicacao = !aplicacoes.ContainsKey(aplicacaoDTO.Id) ? new Aplicacao() { Uid = Guid.NewGuid() } : aplicacoes[aplicacaoDTO.Id];

                aplicacao.Area = aplicacaoDTO.Area;
                aplicacao.Dose = aplicacaoDTO.Dose;
                // AdicionaAplicacao below overwrites this with the record's own Id.
                aplicacao.IdFicha = aplicacaoDTO.IdFicha;
                aplicacao.IdItemDeEstoque = aplicacaoDTO.IdItemDeEstoque;
                aplicacao.IdLavoura = aplicacaoDTO.IdLavoura;
                aplicacao.QuantidadeTotal = aplicacaoDTO.QuantidadeTotal;
                aplicacao.TimeStamp = aplicacaoDTO.TimeStamp;

                AdicionaAplicacao(aplicacao);
            }
        }

        /// <summary>
        /// Posts one outflow per application to the stock record of its item, recalculates every
        /// record, and fills each application's ValorTotal from its posted item. It throws if an
        /// application's item has no record; items already added for earlier applications stay on
        /// their records.
        /// </summary>
        public List<EventoBO> BaixaEstoques(IEnumerable<FichaDeEstoqueBO> fichasDeEstoque)
        {
            var usuarioDaSessao = repositorio.Usuarios.ConsultaUsuarioDaSessao();
            // One stock record per item is expected. ToDictionary throws when two records are for
            // the same item.
            var estoques = fichasDeEstoque.ToDictionary(f => f.IdItemDeEstoque);

            foreach (var aplicacao in Aplicacoes)
            {
                if (!estoques.ContainsKey(aplicacao.IdItemDeEstoque))
                    throw new Exception($"Ficha de estoque do produto {aplicacao.IdItemDeEstoque} não encontrada!");

                var estoque = estoques[aplicacao.IdItemDeEstoque];

                // Measure and volume units are both the item's unit, with a multiple of 1 and one
                // volume. Reading Lavoura and AnoAgricola here may load them from the repository
                // and throw if they are missing.
                var itemDeEstoque = new FichaDeEstoqueBO.Item
                {
                    DataEHora = DateTime.Now,
                    DataReferencia = DataDaAplicacao,
                    Historico = "APLICAÇÃO NA LAVOURA " + aplicacao.Lavoura.Descricao + " SAFRA " + AnoAgricola.AnoFormatado,
                    IdItemDeEstoque = aplicacao.IdItemDeEstoque,
                    IdOrigem = aplicacao.Id,
                    IdUnidadeDeMedida = estoque.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = estoque.ItemDeEstoque.IdUnidade,
                    IdUsuario = usuarioDaSessao.Id,
                    Multiplo = 1,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = 1,
                    NumeroDocumento = $"Ficha {Id}",
                    Origem = "AplicacaoDeInsumos",
                    QuantidadeMovimento = aplicacao.QuantidadeTotal,
                    Repositorio = repositorio
                };

                estoque.Itens.Add(itemDeEstoque);
            }

            var sbErros = new StringBuilder();
            var eventos = new List<EventoBO>();

            // Every record is recalculated even after one fails. The error messages are gathered
            // one per line and thrown together, so on any failure no ValorTotal is updated.
            foreach (var estoque in estoques.Values)
            {
                try
                {
                    var evento = estoque.Recalcula();

                    if (evento.Any())
                        eventos.AddRange(evento);
                }
                catch (Exception ex)
                {
                    sbErros.AppendLine(ex.Message);
                }
            }

            if (sbErros.Length > 0)
                throw new Exception(sbErros.ToString());

            foreach (var aplicacao in Aplicacoes)
            {
                var estoque = estoques[aplicacao.IdItemDeEstoque];

                // The posted item is found again by origin and application Id. Its ValorMovimento,
                // read after recalculation, becomes the application's cost.
                var itemDeEstoque = estoque.Itens.FirstOrDefault(i => i.Origem == "AplicacaoDeInsumos" && i.IdOrigem == aplicacao.Id);

                if (itemDeEstoque == null)
                    throw new Exception("Movimento de estoque não encontrado!");

                aplicacao.ValorTotal = itemDeEstoque.ValorMovimento;
            }

            return eventos;
        }

        /// <summary>
        /// Single-application form of BaixaEstoques. It builds the same item fields, runs one
        /// Recalcula, and reads ValorTotal straight from the created item instead of searching the
        /// record.
        /// </summary>
        public List<EventoBO> BaixaEstoque(FichaDeEstoqueBO fichaDeEstoque, Aplicacao aplicacao)
        {
            var usuarioDaSessao = repositorio.Usuarios.ConsultaUsuarioDaSessao();

            var item = new FichaDeEstoqueBO.Item
            {
                DataEHora = DateTime.Now,
                DataReferencia = DataDaAplicacao,
                Historico = "APLICAÇÃO NA LAVOURA " + aplicacao.Lavoura.Descricao + " SAFRA " + AnoAgricola.AnoFormatado,
                IdItemDeEstoque = aplicacao.IdItemDeEstoque,
                IdOrigem = aplicacao.Id,
                IdUnidadeDeMedida = fichaDeEstoque.ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = fichaDeEstoque.ItemDeEstoque.IdUnidade,
                IdUsuario = usuarioDaSessao.Id,
                Multiplo = 1,
                Natureza = "SAIDA",
                NumeroDeVolumes = 1,
                NumeroDocumento = $"Ficha {Id}",
                Origem = "AplicacaoDeInsumos",
                QuantidadeMovimento = aplicacao.QuantidadeTotal,
                Repositorio = repositorio
            };

            fichaDeEstoque.Itens.Add(item);

            var sbErros = new StringBuilder();
            var eventos = new List<EventoBO>();

            // A failure is rethrown as a plain Exception that carries only the message. The item
            // stays added and ValorTotal is left unchanged.
            try
            {
                eventos = fichaDeEstoque.Recalcula();
            }
            catch (Exception ex)
            {
                sbErros.AppendLine(ex.Message);
            }

            if (sbErros.Length > 0)
                throw new Exception(sbErros.ToString());

            aplicacao.ValorTotal = item.ValorMovimento;

            return eventos;
        }

        /// <summary>
        /// Rewrites the outflow already posted for an application. When novaFichaDeEstoque is not
        /// null, the item is first moved to that record. It throws if the original record holds no
        /// item for this application.
        /// </summary>
        public List<EventoBO> AlteraBaixaDeEstoque(FichaDeEstoqueBO fichaDeEstoqueOriginal, FichaDeEstoqueBO novaFichaDeEstoque, Aplicacao aplicacao)
        {
            var usuarioDaSessao = repositorio.Usuarios.ConsultaUsuarioDaSessao();
            var item = fichaDeEstoqueOriginal.RecuperaItem("AplicacaoDeInsumos", aplicacao.Id);

            if (item == null) throw new Exception("Item não encontrado na ficha de estoque.");

            // O item está sendo movido pra outra ficha de estoque
            if (novaFichaDeEstoque != null)
            {
                fichaDeEstoqueOriginal.RemoveItem("AplicacaoDeInsumos", aplicacao.Id);
                novaFichaDeEstoque.Itens.Add(item);
            }

            // Every field is rebuilt from the current application and header, the same way
            // BaixaEstoque builds them, so changes in date, crop field, quantity or user are
            // carried into the item.
            item.DataEHora = DateTime.Now;
            item.DataReferencia = DataDaAplicacao;
            item.Historico = "APLICAÇÃO NA LAVOURA " + aplicacao.Lavoura.Descricao + " SAFRA " + AnoAgricola.AnoFormatado;
            item.IdItemDeEstoque = aplicacao.IdItemDeEstoque;
            item.IdOrigem = aplicacao.Id;
            // Units come from the stock record that holds the item, the new one when it has been
            // moved.
            item.IdUnidadeDeMedida = (novaFichaDeEstoque ?? fichaDeEstoqueOriginal).ItemDeEstoque.IdUnidade;
            item.IdUnidadeDeVolume = (novaFichaDeEstoque ?? fichaDeEstoqueOriginal).ItemDeEstoque.IdUnidade;
            item.IdUsuario = usuarioDaSessao.Id;
            item.Multiplo = 1;
            item.Natureza = "SAIDA";
            item.NumeroDeVolumes = 1;
            item.NumeroDocumento = $"Ficha {Id}";
            item.Origem = "AplicacaoDeInsumos";
            item.QuantidadeMovimento = aplicacao.QuantidadeTotal;
            item.Repositorio = repositorio;

            var sbErros = new StringBuilder();
            var eventos = new List<EventoBO>();

            try
            {
                // The original record is recalculated in both cases, because it has either lost
                // the item or holds it with new values. If this call throws, the new record is not
                // recalculated.
                eventos = fichaDeEstoqueOriginal.Recalcula();

                if (novaFichaDeEstoque != null)
                    eventos.AddRange(novaFichaDeEstoque.Recalcula());
            }
            catch (Exception ex)
            {
                sbErros.AppendLine(ex.Message);
            }

            if (sbErros.Length > 0)
                throw new Exception(sbErros.ToString());

            aplicacao.ValorTotal = item.ValorMovimento;

            return eventos;
        }

        /// <summary>
        /// Removes the application's outflow and recalculates the record. The application's
        /// ValorTotal is left as it was.
        /// </summary>
        public List<EventoBO> ExcluiBaixaDeEstoque(FichaDeEstoqueBO fichaDeEstoque, Aplicacao aplicacao)
        {
            var item = fichaDeEstoque.RecuperaItem("AplicacaoDeInsumos", aplicacao.Id);

            if (item == null)
                throw new Exception("Item não encontrado na ficha de estoque.");

            fichaDeEstoque.RemoveItem(item);

            var sbErros = new StringBuilder();
            var eventos = new List<EventoBO>();

            try
            {
                eventos = fichaDeEstoque.Recalcula();
            }
            catch (Exception ex)
            {
                sbErros.AppendLine(ex.Message);
            }

            if (sbErros.Length > 0)
                throw new Exception(sbErros.ToString());

            return eventos;
        }

        /// <summary>
        /// Builds one accounting entry per company that owns the applications' crop fields. Each
        /// entry reuses the Id of the entry already stored for this record and company, and stored
        /// entries of companies no longer present are deleted. ValorTotal must already be filled by
        /// the stock methods.
        /// </summary>
        public List<LancamentoContabilBO> Contabiliza()
        {
            // Stored entries are keyed by company. Two stored entries for the same company would
            // make ToDictionary throw.
            var lancamentos = repositorio.LancamentosContabeis.Lista("FichaDeAplicacaoDeInsumos", Id).ToDictionary(l => l.IdEmpresa);

            repositorio.Associa(lancamentos.Values);

            var lancamentosNovos = new Dictionary<int, LancamentoContabilBO>();

            foreach (var aplicacao in Aplicacoes)
            {
                // Applications without value are skipped. A company whose applications are all
                // unvalued gets no entry, and its stored entry is deleted below.
                if (aplicacao.ValorTotal <= 0) continue;

                LancamentoContabilBO lancamento;

                if (lancamentosNovos.ContainsKey(aplicacao.Lavoura.IdEmpresa))
                {
                    lancamento = lancamentosNovos[aplicacao.Lavoura.IdEmpresa];
                }
                else
                {
                    // The first valued application of a company creates that company's entry with
                    // a value of 0. The entry takes the stored entry's Id, or 0 when there is
                    // none.
                    lancamento = new LancamentoContabilBO
                    {
                        DataReferencia = DataDaAplicacao,
                        Historico = $"APLICAÇÃO DE INSUMOS EM LAVOURAS CONFORME FICHA DE APLICAÇÃO NÚMERO {Id}",
                        Id = lancamentos.ContainsKey(aplicacao.Lavoura.IdEmpresa) ? lancamentos[aplicacao.Lavoura.IdEmpresa].Id : 0,
                        IdAnoAgricola = IdAnoAgricola,
                        IdEmpresa = aplicacao.Lavoura.IdEmpresa,
                        IdOrigem = Id,
                        NumeroDocumento = $"Ficha {Id}",
                        Origem = "FichaDeAplicacaoDeInsumos",
                        Repositorio = repositorio,
                        Valor = 0
                    };
                    lancamentosNovos.Add(lancamento.IdEmpresa, lancamento);
                }

                // Taking the matched stored entry out of lancamentos leaves only stored entries
                // with no new counterpart, which are the ones deleted below.
                if (lancamentos.ContainsKey(lancamento.IdEmpresa))
                {
                    var lancAntigo = lancamentos[lancamento.IdEmpresa];
                    lancamento.Id = lancAntigo.Id;
                    lancamentos.Remove(lancamento.IdEmpresa);
                }

                // Credits are merged per stock-group account. For example, two applications worth
                // 100 and 50 whose items share account 10 give one credit of 150 and an entry
                // Valor of 150. The debits below stay one per application, at 100 and 50.
                var partidaCredito = lancamento.Creditos.FirstOrDefault(p => p.IdContaContabil == aplicacao.ItemDeEstoque.GrupoDeEstoque.IdContaContabil);

                if (partidaCredito == null)
                {
                    partidaCredito = new LancamentoContabilBO.Partida { IdContaContabil = aplicacao.ItemDeEstoque.GrupoDeEstoque.IdContaContabil, ValorCredito = 0 };

                    lancamento.AdicionaPartida(partidaCredito);
                }

                partidaCredito.ValorCredito += aplicacao.ValorTotal;

                lancamento.Valor += aplicacao.ValorTotal;

                // This check runs after the credit has been added. A missing cost account stops
                // the whole run with an error naming the item.
                if (!aplicacao.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.HasValue)
                    throw new Exception($"Conta de custos de {aplicacao.ItemDeEstoque.Nome} não parametrizada!");

                // The debit charges the crop field's cost centre and that centre's business unit,
                // and carries the applied quantity.
                var partidaDebito = new LancamentoContabilBO.Partida
                {
                    IdCentroDeCustos = aplicacao.Lavoura.IdCentroDeCusto,
                    IdUnidadeDeNegocios = aplicacao.Lavoura.CentroDeCusto.IdUnidade,
                    IdContaContabil = aplicacao.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.Value,
                    Quantidade = aplicacao.QuantidadeTotal,
                    ValorDebito = aplicacao.ValorTotal
                };

                lancamento.AdicionaPartida(partidaDebito);
            }

            // Stored entries left unmatched, other than any that are also among the new entries,
            // are passed to the repository's Exclui.
            var lancamentosExcluidos = lancamentos.Values.Except(lancamentosNovos.Values);

            repositorio.LancamentosContabeis.Exclui(lancamentosExcluidos);

            foreach (var lancamento in lancamentosNovos.Values)
            {
                // Each built entry goes through Valida before the list is returned.
                lancamento.Valida();
            }

            return lancamentosNovos.Values.ToList();
        }

        /// <summary>
        /// One application line: a stock item used on a crop field, with dose, area, total
        /// quantity, and the cost set by the stock methods.
        /// </summary>
        public class Aplicacao : BasicBO
        {
            private int idLavoura;

            private int idItemDeEstoque;

            private LavouraBO lavoura;

            private ItemDeEstoqueBO itemDeEstoque;

            private int idFicha;

            private decimal dose;

            private decimal area;

            private decimal quantidadeTotal;

            private decimal valorTotal;

            public int IdFicha { get { return idFicha; } set { if (idFicha != value) { idFicha = value; Changed(PropertyNames.IdFicha); } } }

            /// <summary>
            /// Changing the item id also reports ItemDeEstoque as changed and clears its cache, so
            /// the next read loads the new item. IdLavoura below does the same for Lavoura.
            /// </summary>
            public int IdItemDeEstoque { get { return idItemDeEstoque; } set { if (idItemDeEstoque != value) { idItemDeEstoque = value; Changed(PropertyNames.ItemDeEstoque); Changed(PropertyNames.IdItemDeEstoque); itemDeEstoque = null; } } }

            public int IdLavoura { get { return idLavoura; } set { if (idLavoura != value) { idLavoura = value; Changed(PropertyNames.Lavoura); Changed(PropertyNames.IdLavoura); lavoura = null; } } }

            public decimal Dose { get { return dose; } set { if (!decimal.Equals(dose, value)) { dose = value; Changed(PropertyNames.Dose); } } }

            public decimal Area { get { return area; } set { if (!decimal.Equals(area, value)) { area = value; Changed(PropertyNames.Area); } } }

            public decimal QuantidadeTotal { get { return quantidadeTotal; } set { if (!decimal.Equals(quantidadeTotal, value)) { quantidadeTotal = value; Changed(PropertyNames.QuantidadeTotal); } } }

            /// <summary>
            /// Set from the stock movement's value. Contabiliza ignores values of zero or less.
            /// </summary>
            public decimal ValorTotal { get { return valorTotal; } set { if (!decimal.Equals(valorTotal, value)) { valorTotal = value; Changed(PropertyNames.ValorTotal); } } }

            /// <summary>
            /// On the first read the crop field is loaded from the repository and cached. The
            /// getter throws if the field is not found and passes the repository on to it.
            /// </summary>
            public LavouraBO Lavoura
            {
                get
                {
                    if (lavoura != null)
                        return lavoura;

                    lavoura = repositorio.Lavouras.Consulta(idLavoura);

                    if (lavoura == null)
                        throw new Exception("Lavoura não encontrada!");

                    lavoura.Repositorio = repositorio;

                    return lavoura;
                }
            }

            /// <summary>
            /// Loaded and cached the same way as Lavoura, from idItemDeEstoque; it throws when the
            /// item is missing.
            /// </summary>
            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (itemDeEstoque != null)
                        return itemDeEstoque;

                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);

                    if (itemDeEstoque == null)
                        throw new Exception("Item de estoque não encontrado!");

                    itemDeEstoque.Repositorio = repositorio;

                    return itemDeEstoque;
                }
            }

            /// <summary>
            /// Handler attached by AdicionaAplicacao. When the record's Id changes it copies that
            /// Id into IdFicha, and when Repositorio changes it takes the record's repository.
            /// Other property names are ignored. The sender is cast with as, so it expects a
            /// FichaDeAplicacaoDeInsumosBO.
            /// </summary>
            public void FichaChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdFicha = (sender as FichaDeAplicacaoDeInsumosBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as FichaDeAplicacaoDeInsumosBO).Repositorio;
                        break;
                }
            }
        }
    }
}
