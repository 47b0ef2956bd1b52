/*
 * Records how much feed a livestock site consumed: head counts for each animal category, plus feed
 * lines that give a per-head amount for each category of one stock item drawn from one storage
 * location. Atualiza copies a DTO into the record and reuses existing lines that match on stock
 * item and location. BaixaEstoques then appends an outgoing movement to each line's stock card,
 * recalculates the cards and copies each movement's value back onto its line. Contabiliza turns
 * those line values into a journal entry that debits cost accounts and credits stock accounts.
 * Lines reach the header through owner, which ConsumoTotal needs for the head counts. Related
 * records are loaded on first read and cached until their id changes.
 */
using Constants.Enums;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using DataTransfer.DTO;
using Domain.Evento;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Text;

namespace Domain.Pecuaria
{
    public class ConsumoDeRacoesDaPecuariaBO : 
        BasicBO
    {        
        /// <summary>
        /// Key of the livestock site; changing it through IdLocalDePecuaria discards the cached
        /// localDePecuaria.
        /// </summary>
        private int idLocalDePecuaria;
        /// <summary>
        /// Cache filled on the first read of LocalDePecuaria; null means it has not been loaded
        /// yet.
        /// </summary>
        private LocalDePecuariaBO localDePecuaria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDeReferencia;
        /// <summary>
        /// Head counts per category; each line multiplies its matching per-head amount by one of
        /// these counts in ConsumoTotal.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeBezerros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeBezerras;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeNovilhos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeNovilhas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeBois;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeVacas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeTouros;

        public override int Id
        {
            get
            {
                return base.Id;
            }
        }

        public IRepositorio Repositorio
        {
            get
            {
                return base.Repositorio;
            }
            // Setting a different repository copies it to every line already in Itens; lines added
            // later get it from IncluiItem instead. Setting the same instance returns early and
            // raises no notifications.
            set
            {
                if (Object.Equals(Repositorio, value))
                    return;

                base.Repositorio = value;

                foreach (ConsumoDeRacoesDaPecuariaBO.Item item in this.Itens)
                    item.Repositorio = base.Repositorio;

                // LocalDePecuaria is announced as changed too, because it is loaded through the
                // repository.
                OnPropertyChanged(JsonLabels.LocalDePecuaria);
                OnPropertyChanged(JsonLabels.Repositorio);
            }
        }

        public DateTime DataDeReferencia
        {
            get => dataDeReferencia;
            set
            {
                if (DateTime.Equals(dataDeReferencia, value))
                    return;

                dataDeReferencia = value;

                OnPropertyChanged(JsonLabels.DataDeReferencia);
            }
        }

        public int IdLocalDePecuaria
        {
            get
            {
                return this.idLocalDePecuaria;
            }
            set
            {
                if (this.idLocalDePecuaria == value)
                    return;

                this.idLocalDePecuaria = value;

                OnPropertyChanged(JsonLabels.LocalDePecuaria);
                OnPropertyChanged(JsonLabels.IdLocalDePecuaria);

                // Clearing the cache makes the next LocalDePecuaria read query the repository with
                // the new id.
                this.localDePecuaria = null;
            }
        }

        /// <summary>
        /// Like the other count setters, this one notifies only when the value actually changes.
        /// </summary>
        public int NumeroDeBezerros
        {
            get => numeroDeBezerros;
            set
            {
                if (numeroDeBezerros == value)
                    return;

                numeroDeBezerros = value;

                OnPropertyChanged(JsonLabels.NumeroDeBezerros);
            }
        }

        public int NumeroDeBezerras
        {
            get => numeroDeBezerras;
            set
            {
                if (numeroDeBezerras == value)
                    return;

                numeroDeBezerras = value;

                OnPropertyChanged(JsonLabels.NumeroDeBezerras);
            }
        }

        public int NumeroDeNovilhos
        {
            get => numeroDeNovilhos;
            set
            {
                if (numeroDeNovilhos == value)
                    return;

                numeroDeNovilhos = value;

                OnPropertyChanged(JsonLabels.NumeroDeNovilhos);
            }
        }

        public int NumeroDeNovilhas
        {
            get => numeroDeNovilhas;
            set
            {
                if (numeroDeNovilhas == value)
                    return;

                numeroDeNovilhas = value;

                OnPropertyChanged(JsonLabels.NumeroDeNovilhas);
            }
        }

        public int NumeroDeBois
        {
            get => numeroDeBois;
            set
            {
                if (numeroDeBois == value)
                    return;

                numeroDeBois = value;

                OnPropertyChanged(JsonLabels.NumeroDeBois);
            }
        }

        public int NumeroDeVacas
        {
            get => numeroDeVacas;
            set
            {
                if (numeroDeVacas == value)
                    return;

                numeroDeVacas = value;

                OnPropertyChanged(JsonLabels.NumeroDeVacas);
            }
        }

        public int NumeroDeTouros
        {
            get => numeroDeTouros;
            set
            {
                if (numeroDeTouros == value)
                    return;

                numeroDeTouros = value;

                OnPropertyChanged(JsonLabels.NumeroDeTouros);
            }
        }

        /// <summary>
        /// Loads the site from the repository on first use and caches it. An unknown id throws an
        /// exception that names the id, so callers never receive null. The loaded site is given
        /// this header's repository.
        /// </summary>
        public LocalDePecuariaBO LocalDePecuaria
        {
            get
            {
                if (this.localDePecuaria != null)
                    return this.localDePecuaria;

                this.localDePecuaria = this.repositorio.LocaisDePecuaria.Consulta(this.idLocalDePecuaria);

                if (this.localDePecuaria == null)
                    throw new Exception(String.Format("Local de pecuária {0} não encontrado!", this.idLocalDePecuaria));

                this.localDePecuaria.Repositorio = this.Repositorio;

                return this.localDePecuaria;
            }
        }

        /// <summary>
        /// Lines of the consumption; add them through IncluiItem so each line gets its owner,
        /// header id and repository.
        /// </summary>
        public List<ConsumoDeRacoesDaPecuariaBO.Item> Itens { get; } = new List<ConsumoDeRacoesDaPecuariaBO.Item>();

        /// <summary>
        /// Appends without checking for an existing line that has the same stock item and location.
        /// IdConsumoDeRacoes is copied from the header's Id as it stands at this call; it does not
        /// follow later changes to Id.
        /// </summary>
        public void IncluiItem(ConsumoDeRacoesDaPecuariaBO.Item item)
        {
            this.Itens.Add(item);
            item.IdConsumoDeRacoes = this.Id;
            item.Repositorio = this.repositorio;
            // Setting owner lets the line compute ConsumoTotal from this header's head counts;
            // without an owner, ConsumoTotal is 0.
            item.owner = this;
        }

        /// <summary>
        /// Overwrites the header fields from the DTO, then rebuilds Itens from the DTO lines. The
        /// head counts are set before the lines are rebuilt.
        /// </summary>
        public void Atualiza(ConsumoDeRacoesDaPecuariaDTO consumoDTO)
        {
            DataDeReferencia = consumoDTO.DataDeReferencia;
            IdLocalDePecuaria = consumoDTO.IdLocalDePecuaria;
            NumeroDeBezerros = consumoDTO.NumeroDeBezerros;
            NumeroDeBezerras = consumoDTO.NumeroDeBezerras;
            NumeroDeNovilhos = consumoDTO.NumeroDeNovilhos;
            NumeroDeNovilhas = consumoDTO.NumeroDeNovilhas;
            NumeroDeBois = consumoDTO.NumeroDeBois;
            NumeroDeVacas = consumoDTO.NumeroDeVacas;
            NumeroDeTouros = consumoDTO.NumeroDeTouros;

            // Existing lines are indexed by (stock item, storage location), so a DTO line with the
            // same pair updates that same Item object instead of creating a new one. Building the
            // index throws if two existing lines share a pair. Existing lines with no matching DTO
            // line are not re-added, so they drop out of Itens.
            Dictionary<Tuple<int, int>, ConsumoDeRacoesDaPecuariaBO.Item> itensOld = Itens.ToDictionary(i => new Tuple<int, int>(i.IdItemDeEstoque, i.IdLocalDeArmazenagem));

            Itens.Clear();

            foreach (DataTransfer.DTO.ConsumoDeRacoesDaPecuariaDTO.Item itemDTO in consumoDTO.Itens)
            {
                // DTO lines with a zero total are skipped, so a stored line whose DTO total fell
                // to zero is removed.
                if (itemDTO.ConsumoTotal == 0)
                    continue;

                // Example: an existing line for item 7 at location 2 is found under key (7, 2) and
                // reused; a DTO line for item 7 at location 3 gets a new Item.
                ConsumoDeRacoesDaPecuariaBO.Item item = itensOld.ContainsKey(new Tuple<int, int>(itemDTO.IdItemDeEstoque, itemDTO.IdLocalDeArmazenagem)) ?
                    itensOld[new Tuple<int, int>(itemDTO.IdItemDeEstoque, itemDTO.IdLocalDeArmazenagem)] :
                    new ConsumoDeRacoesDaPecuariaBO.Item();
                item.IdItemDeEstoque = itemDTO.IdItemDeEstoque;
                item.IdLocalDeArmazenagem = itemDTO.IdLocalDeArmazenagem;
                item.ConsumoPorBezerro = itemDTO.ConsumoPorBezerro;
                item.ConsumoPorBezerra = itemDTO.ConsumoPorBezerra;
                item.ConsumoPorNovilho = itemDTO.ConsumoPorNovilho;
                item.ConsumoPorNovilha = itemDTO.ConsumoPorNovilha;
                item.ConsumoPorBoi = itemDTO.ConsumoPorBoi;
                item.ConsumoPorVaca = itemDTO.ConsumoPorVaca;
                item.ConsumoPorTouro = itemDTO.ConsumoPorTouro;

                // IncluiItem stamps owner, header id and repository again, on reused lines as well
                // as new ones.
                this.IncluiItem(item);
            }
        }

        /// <summary>
        /// Books a stock outflow for every line and returns the events produced by recalculating
        /// the affected cards. fichasDeEstoque must hold one card for each (location, item) pair
        /// the lines use. A duplicate pair makes the index throw, and a missing pair throws with
        /// the item and location names. Each line's Valor is filled here, and Contabiliza later
        /// posts that value.
        /// </summary>
        public List<EventoBO> BaixaEstoques(IEnumerable<FichaDeEstoqueBO> fichasDeEstoque)
        {
            // The session user is recorded on every new movement.
            UsuarioBO usuario = this.repositorio.Usuarios.ConsultaUsuarioDaSessao();

            // The key here is (location, item), the reverse of the order used in Atualiza; every
            // lookup in this method uses this same order.
            Dictionary<Tuple<int, int>, FichaDeEstoqueBO> fichas = fichasDeEstoque.ToDictionary(f => new Tuple<int, int>(f.IdLocalDeArmazenagem, f.IdItemDeEstoque));

            foreach (ConsumoDeRacoesDaPecuariaBO.Item item in this.Itens)
            {
                // The check runs line by line, so if a later line has no card, earlier lines have
                // already had movements appended to their cards by the time this throws.
                if (fichas.ContainsKey(new Tuple<int, int>(item.IdLocalDeArmazenagem, item.IdItemDeEstoque)) == false)
                    throw new Exception("Ficha de estoque de " + item.ItemDeEstoque.Nome + " em " + item.LocalDeArmazenagem.Nome + " não encontrada!");

                FichaDeEstoqueBO fichaDeEstoque = fichas[new Tuple<int, int>(item.IdLocalDeArmazenagem, item.IdItemDeEstoque)];

                // Outflow (SAIDA) of ConsumoTotal units in the item's own unit, as one volume with
                // multiple 1, tagged with this record's Id as both origin and document number. No
                // movement value is given here; it is read back after Recalcula.
                FichaDeEstoqueBO.Item itemDeEstoque = new Domain.Estoques.FichaDeEstoqueBO.Item()
                {
                    DataEHora = DateTime.Now,
                    DataReferencia = this.DataDeReferencia,
                    Historico = String.Format("CONSUMO DE {0} KG DE {1} EM {2}", item.ConsumoTotal, item.ItemDeEstoque.Nome, this.LocalDePecuaria.Nome),
                    IdItemDeEstoque = item.IdItemDeEstoque,
                    IdOrigem = this.Id,
                    IdUnidadeDeMedida = fichaDeEstoque.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = fichaDeEstoque.ItemDeEstoque.IdUnidade,
                    IdUsuario = usuario.Id,
                    Multiplo = 1M,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = 1M,
                    NumeroDocumento = this.Id.ToString(),
                    Origem = "Consumo de rações da pecuária",
                    QuantidadeMovimento = item.ConsumoTotal,
                    Repositorio = this.repositorio
                };

                fichaDeEstoque.Itens.Add(itemDeEstoque);
            }

            // Every card is recalculated even if an earlier one fails. All failure messages are
            // collected, one per line, and thrown together. Events are returned only when no card
            // failed.
            StringBuilder exceptionMessage = new StringBuilder();
            List<EventoBO> eventos = new List<EventoBO>();

            foreach (FichaDeEstoqueBO ficha in fichas.Values)
            {
                try
                {
                    List<EventoBO> eventosDaFicha = ficha.Recalcula();

                    if (eventosDaFicha.Any())
                        eventos.AddRange(eventosDaFicha);
                }
                catch (Exception erro)
                {
                    exceptionMessage.AppendLine(erro.Message);
                }
            }

            if (exceptionMessage.Length > 0)
                throw new Exception(exceptionMessage.ToString());

            // After recalculation, each line's Valor is copied from the first movement on its card
            // that carries this origin text and this record's Id.
            foreach (ConsumoDeRacoesDaPecuariaBO.Item item in this.Itens)
            {
                FichaDeEstoqueBO fichaDeEstoque = fichas[new Tuple<int, int>(item.IdLocalDeArmazenagem, item.IdItemDeEstoque)];

                Domain.Estoques.FichaDeEstoqueBO.Item itemDeEstoque = fichaDeEstoque.Itens.FirstOrDefault(i => i.Origem == "Consumo de rações da pecuária" && i.IdOrigem == this.Id);

                if (itemDeEstoque == null)
                    throw new Exception("Movimento de estoque não encontrado!");

                item.Valor = itemDeEstoque.ValorMovimento;
            }

            return eventos;
        }

        /// <summary>
        /// Builds a journal entry for the consumption and validates it. It needs Valor on each
        /// line, normally set by BaixaEstoques, and at least one line, because the company comes
        /// from the first line's storage location. It also needs an active agricultural year that
        /// contains DataDeReferencia.
        /// </summary>
        public LancamentoContabilBO Contabiliza()
        {
            AnoAgricolaBO anoAgricola = this.repositorio.AnosAgricolas.ConsultaAno(this.DataDeReferencia);

            if (anoAgricola == null)
                throw new Exception(String.Format("Ano que contém {0:dd/MM/yyyy} não cadastrado!", this.DataDeReferencia));

            // The year receives the repository before Ativo and AnoFormatado are read.
            anoAgricola.Repositorio = this.repositorio;

            if (anoAgricola.Ativo == false)
                throw new Exception("O ano " + anoAgricola.AnoFormatado + " está encerrado!");

            // Header totals: the quantity is the sum of ConsumoTotal and the value is the sum of
            // Valor over all lines. For example, lines of 8 kg / 40.00 and 12 kg / 30.00 give 20
            // kg and 70.00.
            LancamentoContabilBO lancamento = new LancamentoContabilBO()
            {
                Repositorio = this.repositorio,
                DataReferencia = this.DataDeReferencia,
                Historico = String.Format("CONSUMO DE {0} KG DE RAÇÕES E CONCENTRADOS EM {1}", this.Itens.Sum(i => i.ConsumoTotal), this.LocalDePecuaria.Nome),
                IdAnoAgricola = anoAgricola.Id,
                IdEmpresa = this.Itens.First().LocalDeArmazenagem.IdEmpresa,
                IdOrigem = this.Id,
                NumeroDocumento = this.Id.ToString(),
                Origem = "Consumo de rações da pecuária",
                QuantidadeTotal = this.Itens.Sum(i => i.ConsumoTotal),
                Valor = this.Itens.Sum(i => i.Valor),
            };

            // Debit side: one partida per line against the stock group's cost account, charged to
            // the site's cost center and business unit. A group without IdCustoDespesa stops the
            // whole entry with an exception.
            foreach (ConsumoDeRacoesDaPecuariaBO.Item item in this.Itens)
            {
                if (item.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.HasValue == false)
                    throw new Exception("Conta de custo não definida para o grupo de estoque " + item.ItemDeEstoque.GrupoDeEstoque.Nome + "!");

                LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida()
                {
                    Historico = item.ItemDeEstoque.Nome,
                    IdCentroDeCustos = this.LocalDePecuaria.CentroDeCusto.Id,
                    IdContaContabil = item.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.Value,
                    IdUnidadeDeNegocios = this.LocalDePecuaria.CentroDeCusto.IdUnidade,
                    Quantidade = item.ConsumoTotal,
                    ValorDebito = item.Valor
                };

                lancamento.AdicionaPartida(partida);
            }

            // Credit side: one partida per line against the stock group's own account, with the
            // same quantity and value as its debit and no cost center, so the debits and credits
            // balance line by line.
            foreach (ConsumoDeRacoesDaPecuariaBO.Item item in this.Itens)
            {
                LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida()
                {
                    Historico = item.ItemDeEstoque.Nome,
                    IdContaContabil = item.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                    Quantidade = item.ConsumoTotal,
                    ValorCredito = item.Valor
                };

                lancamento.AdicionaPartida(partida);
            }

            // Partidas are consolidated first and the entry is validated afterwards; both happen
            // before the entry is returned.
            lancamento.ConsolidaPartidas();
            lancamento.Valida();

            return lancamento;
        }

        /// <summary>
        /// One feed line: per-head amounts, by animal category, of one stock item taken from one
        /// storage location.
        /// </summary>
        public class Item : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private ConsumoDeRacoesDaPecuariaBO consumoDeRacoes;
            private int idLocalDeArmazenagem;
            private int idItemDeEstoque;
            /// <summary>
            /// Caches for LocalDeArmazenagem and ItemDeEstoque, cleared whenever the matching id
            /// changes.
            /// </summary>
            private LocalDeArmazenagemBO localDeArmazenagem;
            private ItemDeEstoqueBO itemDeEstoque;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idConsumoDeRacoes;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal consumoPorBezerro;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal consumoPorBezerra;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal consumoPorNovilho;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal consumoPorNovilha;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal consumoPorBoi;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal consumoPorVaca;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal consumoPorTouro;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valor;

            /// <summary>
            /// Changing owner also announces ConsumoTotal, because the total reads the owner's head
            /// counts.
            /// </summary>
            protected internal ConsumoDeRacoesDaPecuariaBO owner
            {
                get => consumoDeRacoes;
                set
                {
                    if (Object.Equals(consumoDeRacoes, value))
                        return;

                    consumoDeRacoes= value;

                    OnPropertyChanged(JsonLabels.ConsumoTotal);
                    OnPropertyChanged(JsonLabels.owner);
                }
            }

            public int IdConsumoDeRacoes
            {
                get => idConsumoDeRacoes;
                set
                {
                    if (idConsumoDeRacoes == value)
                        return;

                    idConsumoDeRacoes = value;

                    OnPropertyChanged(JsonLabels.IdConsumoDeRacoes);
                }
            }

            public int IdLocalDeArmazenagem
            {
                get
                {
                    return this.idLocalDeArmazenagem;
                }
                set
                {
                    if (this.idLocalDeArmazenagem == value)
                        return;

                    this.idLocalDeArmazenagem = value;

                    OnPropertyChanged(JsonLabels.LocalDeArmazenagem);
                    OnPropertyChanged(JsonLabels.IdLocalDeArmazenagem);

                    // Clearing the cache makes the next LocalDeArmazenagem read reload for the new
                    // id.
                    this.localDeArmazenagem = null;
                }
            }

            public int IdItemDeEstoque
            {
                get
                {
                    return this.idItemDeEstoque;
                }
                set
                {
                    if (this.idItemDeEstoque == value)
                        return;

                    this.idItemDeEstoque = value;

                    OnPropertyChanged(JsonLabels.ItemDeEstoque);
                    OnPropertyChanged(JsonLabels.IdItemDeEstoque);

                    // Clearing the cache makes the next ItemDeEstoque read reload for the new id.
                    this.itemDeEstoque = null;
                }
            }

            /// <summary>
            /// Each per-head setter also announces ConsumoTotal, which depends on it.
            /// </summary>
            public decimal ConsumoPorBezerro
            {
                get => consumoPorBezerro;
                set
                {
                    if (decimal.Equals(consumoPorBezerro, value))
                        return;

                    consumoPorBezerro = value;

                    OnPropertyChanged(JsonLabels.ConsumoTotal);
                    OnPropertyChanged(JsonLabels.ConsumoPorBezerro);
                }
            }

            public decimal ConsumoPorBezerra
            {
                get => consumoPorBezerra;
                set
                {
                    if (decimal.Equals(consumoPorBezerra, value))
                        return;

                    consumoPorBezerra = value;

                    OnPropertyChanged(JsonLabels.ConsumoTotal);
                    OnPropertyChanged(JsonLabels.ConsumoPorBezerra);
                }
            }

            public decimal ConsumoPorNovilho
            {
                get => consumoPorNovilho;
                set
                {
                    if (decimal.Equals(consumoPorNovilho, value))
                        return;

                    consumoPorNovilho = value;

                    OnPropertyChanged(JsonLabels.ConsumoTotal);
                    OnPropertyChanged(JsonLabels.ConsumoPorNovilho);
                }
            }

            public decimal ConsumoPorNovilha
            {
                get => consumoPorNovilha;
                set
                {
                    if (decimal.Equals(consumoPorNovilha, value))
                        return;

                    consumoPorNovilha = value;

                    OnPropertyChanged(JsonLabels.ConsumoTotal);
                    OnPropertyChanged(JsonLabels.ConsumoPorNovilha);
                }
            }

            public decimal ConsumoPorBoi
            {
                get => consumoPorBoi;
                set
                {
                    if (decimal.Equals(consumoPorBoi, value))
                        return;

                    consumoPorBoi = value;

                    OnPropertyChanged(JsonLabels.ConsumoTotal);
                    OnPropertyChanged(JsonLabels.ConsumoPorBoi);
                }
            }

            public decimal ConsumoPorVaca
            {
                get => consumoPorVaca;
                set
                {
                    if (decimal.Equals(consumoPorVaca, value))
                        return;

                    consumoPorVaca = value;

                    OnPropertyChanged(JsonLabels.ConsumoTotal);
                    OnPropertyChanged(JsonLabels.ConsumoPorVaca);
                }
            }

            public decimal ConsumoPorTouro
            {
                get => consumoPorTouro;
                set
                {
                    if (decimal.Equals(consumoPorTouro, value))
                        return;

                    consumoPorTouro = value;

                    OnPropertyChanged(JsonLabels.ConsumoTotal);
                    OnPropertyChanged(JsonLabels.ConsumoPorTouro);
                }
            }

            public decimal Valor
            {
                get => valor;
                set
                {
                    if (decimal.Equals(valor, value))
                        return;

                    valor = value;

                    OnPropertyChanged(JsonLabels.Valor);
                }
            }

            /// <summary>
            /// Whole kilograms for the line: each category's per-head amount times the owner's head
            /// count, rounded to an integer per category before summing. Decimal.Round rounds half
            /// to even, so 2.5 per boi with 3 bois gives 7.5, which becomes 8, while 2.5 with 1 boi
            /// gives 2. Because rounding is per category, 0.4 per bezerro and 0.4 per bezerra with
            /// one animal of each gives 0, not 1.
            /// </summary>
            public int ConsumoTotal
            {
                get
                {
                    if (this.owner == null)
                        return 0;

                    int consumoBezerros = (int)Decimal.Round((this.ConsumoPorBezerro * this.owner.NumeroDeBezerros), 0);
                    int consumoBezerras = (int)Decimal.Round((this.ConsumoPorBezerra * this.owner.NumeroDeBezerras), 0);
                    int consumoNovilhos = (int)Decimal.Round((this.ConsumoPorNovilho * this.owner.NumeroDeNovilhos), 0);
                    int consumoNovilhas = (int)Decimal.Round((this.ConsumoPorNovilha * this.owner.NumeroDeNovilhas), 0);
                    int consumoBois = (int)Decimal.Round((this.ConsumoPorBoi * this.owner.NumeroDeBois), 0);
                    int consumoVacas = (int)Decimal.Round((this.ConsumoPorVaca * this.owner.NumeroDeVacas), 0);
                    int consumoTouros = (int)Decimal.Round((this.ConsumoPorTouro * this.owner.NumeroDeTouros), 0);

                    return consumoBezerros + consumoBezerras + consumoNovilhos + consumoNovilhas + consumoBois + consumoVacas + consumoTouros;
                }
            }

            /// <summary>
            /// Loaded from the repository on first read and cached; an unknown id throws. Unlike
            /// ItemDeEstoque, this getter does not give the loaded object a repository.
            /// </summary>
            public LocalDeArmazenagemBO LocalDeArmazenagem
            {
                get
                {
                    if (this.localDeArmazenagem != null)
                        return this.localDeArmazenagem;

                    this.localDeArmazenagem = this.repositorio.LocaisDeArmazenagem.ConsultaLocal(this.idLocalDeArmazenagem);

                    if (this.localDeArmazenagem == null)
                        throw new Exception(String.Format("Local de armazenagem {0} não encontrado!", this.idLocalDeArmazenagem));

                    return this.localDeArmazenagem;
                }
            }

            /// <summary>
            /// Loaded on first read and cached; an unknown id throws, and the loaded item is given
            /// this line's repository.
            /// </summary>
            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (this.itemDeEstoque != null)
                        return this.itemDeEstoque;

                    this.itemDeEstoque = this.repositorio.ItensDeEstoque.Consulta(this.idItemDeEstoque);

                    if (this.itemDeEstoque == null)
                        throw new Exception(String.Format("Item de estoque {0} não encontrado!", this.IdItemDeEstoque));

                    this.itemDeEstoque.Repositorio = this.Repositorio;

                    return this.itemDeEstoque;
                }
            }

            /// <summary>
            /// Builds an outgoing movement priced at the current average cost of the item at this
            /// location, without adding it anywhere. It needs owner, because the date, site name
            /// and origin Id come from it. The value is the average cost times ConsumoTotal: for
            /// example, 1.50 per kg for 8 kg gives 12.00. NumeroDeVolumes and Quantidade both equal
            /// ConsumoTotal.
            /// </summary>
            protected internal MovimentoDeEstoqueBO criaMovimentoDeEstoque(int idUsuario)
            {
                MovimentoDeEstoqueBO movimento = new MovimentoDeEstoqueBO();

                SaldoDeEstoqueBO saldo = this.repositorio.SaldosDeEstoque.ConsultaSaldoAtual(this.IdLocalDeArmazenagem, this.IdItemDeEstoque, null);

                movimento.CustoMedio = saldo.CustoMedio;
                movimento.DataEHora = DateTime.Now;
                movimento.DataReferencia = this.owner.DataDeReferencia;
                movimento.Historico = String.Format("CONSUMO DE {0} KG DE {1} EM {2}", this.ConsumoTotal, this.ItemDeEstoque.Nome, this.owner.LocalDePecuaria.Nome);
                movimento.IdItem = this.IdItemDeEstoque;
                movimento.IdLocal = this.IdLocalDeArmazenagem;
                movimento.IdOrigem = this.owner.Id;
                movimento.IdUnidadeDeMedida = this.ItemDeEstoque.IdUnidade;
                movimento.IdUnidadeDeVolume = this.ItemDeEstoque.IdUnidade;
                movimento.IdUsuario = idUsuario;
                movimento.Multiplo = 1;
                movimento.Natureza = "SAIDA";
                movimento.NumeroDeVolumes = this.ConsumoTotal;
                movimento.NumeroDocumento = this.owner.Id.ToString();
                movimento.Origem = "Consumo de rações da pecuária";
                movimento.Quantidade = this.ConsumoTotal;
                movimento.Valor = saldo.CustoMedio * this.ConsumoTotal;

                return movimento;
            }
        }
    }
}
