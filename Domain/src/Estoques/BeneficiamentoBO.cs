/*
 * Records a processing run that takes a quantity of one stock item out of one location and lot and
 * turns it into a list of products. Each product goes into stock at its own item, location and
 * lot. Setting an id raises change notices and clears the cached object for it, so the getter
 * loads it again from the repository the next time it is read. AtualizaEstoques expects the raw
 * material's stock card first. It books the raw material's exit at average cost, spreads that
 * value over the product entries, then re-sorts and recalculates the cards. Contabiliza uses the
 * values AtualizaEstoques assigns, so it gives current figures only when called after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataTransfer.DTO;
using System.Diagnostics;
using Domain.ContabilidadeGerencial;
using Domain.Evento;

namespace Domain.Estoques
{
    /// <summary>
    /// A processing run. Products are kept in Produtos and follow this object's Id and Repositorio
    /// changes through the PropertyChanged subscription that AdicionaProduto makes.
    /// </summary>
    public class BeneficiamentoBO : BasicBO
    {
        #region Fields

        /// <summary>
        /// Raw material ids. Each one has a cached object below that its setter clears, so the
        /// getter reloads it.
        /// </summary>
        private int idMateriaPrima;
        private int idLocalDeArmazenagemDaMateriaPrima;
        private int? idLoteDeMateriaPrima;
        private DateTime data;
        /// <summary>
        /// Objects loaded lazily from the repository. Null means "not loaded yet", not "does not
        /// exist".
        /// </summary>
        private ItemDeEstoqueBO materiaPrima;
        private LocalDeArmazenagemBO localDeArmazenagemDaMateriaPrima;
        private AnoAgricolaBO anoAgricola;
        private LoteDeEstoqueBO loteDeMateriaPrima;
        /// <summary>
        /// Quantity of raw material consumed. It is the QuantidadeMovimento of the exit item and
        /// the base of the history text.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal quantidadeDeMateriaPrima;
        /// <summary>
        /// Set at the end of baixaEstoqueDeMateriaPrima from the final exit value. It is the credit
        /// amount in Contabiliza.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDaMateriaPrima;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Read-only reference, so products must be added and removed through AdicionaProduto and
        /// RemoveProduto to keep the event subscriptions paired.
        /// </summary>
        public List<ProdutoBO> Produtos { get; } = new List<ProdutoBO>();

        public DateTime Data
        {
            get => data;
            set
            {
                // An assignment that changes nothing raises no notices and keeps the cached
                // agricultural year.
                if (DateTime.Equals(data, value))
                    return;

                data = value;

                // AnoAgricola is also announced and its cache cleared, because the year is looked
                // up by this date.
                PropertyHasChanged(PropertyNames.AnoAgricola);
                PropertyHasChanged(PropertyNames.Data);
                anoAgricola = null;
            }
        }

        public int IdLocalDeArmazenagemDaMateriaPrima
        {
            get => idLocalDeArmazenagemDaMateriaPrima;
            set
            {
                if (idLocalDeArmazenagemDaMateriaPrima == value)
                    return;

                idLocalDeArmazenagemDaMateriaPrima = value;

                // The stock keys are built from this id, so ChaveDeEstoque and ChavesDeEstoque are
                // announced as changed too.
                PropertyHasChanged(PropertyNames.LocalDeArmazenagemDaMateriaPrima);
                PropertyHasChanged(PropertyNames.ChaveDeEstoque);
                PropertyHasChanged(PropertyNames.ChavesDeEstoque);
                PropertyHasChanged(PropertyNames.IdLocalDeArmazenagemDaMateriaPrima);
                localDeArmazenagemDaMateriaPrima = null;
            }
        }

        public int IdMateriaPrima
        {
            get => idMateriaPrima;
            set
            {
                if (idMateriaPrima == value)
                    return;

                idMateriaPrima = value;

                PropertyHasChanged(PropertyNames.MateriaPrima);
                PropertyHasChanged(PropertyNames.ChaveDeEstoque);
                PropertyHasChanged(PropertyNames.ChavesDeEstoque);
                PropertyHasChanged(PropertyNames.IdMateriaPrima);
                materiaPrima = null;
            }
        }

        public int? IdLoteDeMateriaPrima
        {
            get => idLoteDeMateriaPrima;
            set
            {
                // Nullable.Equals treats two nulls as equal, so clearing an already empty lot does
                // nothing.
                if (Nullable.Equals(idLoteDeMateriaPrima, value))
                    return;

                idLoteDeMateriaPrima = value;

                PropertyHasChanged(PropertyNames.LoteDeMateriaPrima);
                PropertyHasChanged(PropertyNames.ChaveDeEstoque);
                PropertyHasChanged(PropertyNames.ChavesDeEstoque);
                PropertyHasChanged(PropertyNames.IdLoteDeMateriaPrima);
                loteDeMateriaPrima = null;
            }
        }

        public decimal QuantidadeDeMateriaPrima
        {
            get => quantidadeDeMateriaPrima;
            set
            {
                if (decimal.Equals(quantidadeDeMateriaPrima, value))
                    return;

                quantidadeDeMateriaPrima = value;

                PropertyHasChanged(PropertyNames.QuantidadeDeMateriaPrima);
            }
        }

        public decimal ValorDaMateriaPrima
        {
            get => valorDaMateriaPrima;
            set
            {
                if (decimal.Equals(valorDaMateriaPrima, value))
                    return;

                valorDaMateriaPrima = value;

                PropertyHasChanged(PropertyNames.ValorDaMateriaPrima);
            }
        }

        public ItemDeEstoqueBO MateriaPrima
        {
            get
            {
                if (materiaPrima != null)
                    return materiaPrima;

                // Loaded by IdMateriaPrima on first read and cached until that id changes. An
                // unknown id throws instead of returning null.
                materiaPrima = repositorio.ItensDeEstoque.Consulta(IdMateriaPrima);

                if (materiaPrima == null)
                    throw new Exception("Matéria prima não cadastrada!");

                // The loaded object keeps its own repository if it has one. Otherwise it borrows
                // this one.
                materiaPrima.Repositorio = materiaPrima.Repositorio ?? repositorio;

                return materiaPrima;
            }
        }

        public LocalDeArmazenagemBO LocalDeArmazenagemDaMateriaPrima
        {
            get
            {
                if (localDeArmazenagemDaMateriaPrima != null)
                    return localDeArmazenagemDaMateriaPrima;

                localDeArmazenagemDaMateriaPrima = repositorio.LocaisDeArmazenagem.ConsultaLocal(IdLocalDeArmazenagemDaMateriaPrima);

                if (localDeArmazenagemDaMateriaPrima == null)
                    throw new Exception("Local de armazenagem da matéria prima não cadastrado!");

                localDeArmazenagemDaMateriaPrima.Repositorio = localDeArmazenagemDaMateriaPrima.Repositorio ?? repositorio;

                return localDeArmazenagemDaMateriaPrima;
            }
        }

        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                if (anoAgricola != null)
                    return anoAgricola;

                // The year is found by the processing date, not by an id, so changing Data clears
                // this cache.
                anoAgricola = repositorio.AnosAgricolas.ConsultaAno(data);

                if (anoAgricola == null)
                    throw new Exception("Ano não cadastrado!");

                anoAgricola.Repositorio = anoAgricola.Repositorio ?? repositorio;

                return anoAgricola;
            }
        }

        public LoteDeEstoqueBO LoteDeMateriaPrima
        {
            get
            {
                if (loteDeMateriaPrima != null)
                    return loteDeMateriaPrima;

                // A raw material without a lot gives null here, and the stock keys then carry a
                // null IdLote.
                if (!idLoteDeMateriaPrima.HasValue)
                    return null;

                loteDeMateriaPrima = repositorio.LotesDeEstoque.ConsultaLote(idLoteDeMateriaPrima.Value);

                loteDeMateriaPrima.Repositorio = loteDeMateriaPrima.Repositorio ?? repositorio;

                return loteDeMateriaPrima;
            }
        }

        /// <summary>
        /// A new key on every read. Its IdLote comes through LoteDeMateriaPrima, which may load the
        /// lot from the repository.
        /// </summary>
        public FichaDeEstoqueBO.Chave ChaveDeEstoque => new FichaDeEstoqueBO.Chave
        {
            IdItemDeEstoque = IdMateriaPrima,
            IdLocalDeArmazenagem = IdLocalDeArmazenagemDaMateriaPrima,
            IdLote = LoteDeMateriaPrima?.Id
        };

        /// <summary>
        /// The stock cards this run touches, with the raw material's key always first, which is the
        /// order AtualizaEstoques expects for the cards. Products sharing item, location and lot
        /// with a key already listed are skipped. Example: raw material A at L1 without a lot,
        /// product A at L1 without a lot (skipped), product B at L1 (added) gives two keys.
        /// </summary>
        public List<FichaDeEstoqueBO.Chave> ChavesDeEstoque
        {
            get
            {
                List<FichaDeEstoqueBO.Chave> semDuplicatas = new List<FichaDeEstoqueBO.Chave>();

                semDuplicatas.Add(ChaveDeEstoque);

                foreach (ProdutoBO produto in Produtos)
                {
                    // IdLote comparison is nullable equality, so two keys without a lot count as
                    // equal.
                    IEnumerable<FichaDeEstoqueBO.Chave> iguais = semDuplicatas.Where(c => c.IdItemDeEstoque == produto.IdItemDeEstoque
                                                                                       && c.IdLocalDeArmazenagem == produto.IdLocalDeArmazenagem
                                                                                       && c.IdLote == produto.Lote?.Id);

                    FichaDeEstoqueBO.Chave repetido = iguais.FirstOrDefault();

                    if (repetido != null)
                        continue;

                    semDuplicatas.Add(produto.ChaveDeEstoque);
                }

                return semDuplicatas;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Links the product to this run's current Id and repository. The subscription keeps
        /// IdBeneficiamento and the repository in step when this object later raises "Id" or
        /// "Repositorio". Adding the same product twice subscribes its handler twice.
        /// </summary>
        public void AdicionaProduto(ProdutoBO produto)
        {
            Produtos.Add(produto);
            produto.IdBeneficiamento = Id;
            produto.Repositorio = repositorio;
            PropertyChanged += produto.BeneficiamentoChanged;
        }

        public void AdicionaProdutos(IEnumerable<ProdutoBO> produtosaAdicionar)
        {
            foreach (ProdutoBO produto in produtosaAdicionar)
                AdicionaProduto(produto);
        }

        public void RemoveProduto(ProdutoBO produto)
        {
            // Unsubscribes first so a removed product no longer follows this object's changes. Its
            // IdBeneficiamento is left as it was.
            PropertyChanged -= produto.BeneficiamentoChanged;
            Produtos.Remove(produto);
        }

        public void RemoveProdutos()
        {
            // Iterates over a copy because RemoveProduto changes Produtos. Enumerating the live
            // list while removing would throw InvalidOperationException.
            List<ProdutoBO> produtosaRemover = Produtos.ToList();
            foreach (var produto in produtosaRemover)
                RemoveProduto(produto);
        }

        /// <summary>
        /// Loads header and products from the DTO through the setters, so only values that differ
        /// raise notices. ValorDaMateriaPrima and each product's Valor are not taken from the DTO.
        /// AtualizaEstoques assigns them.
        /// </summary>
        public void Atualiza(BeneficiamentoDTO beneficiamentoDTO)
        {
            Data = beneficiamentoDTO.Data;

            // MateriaPrima, its LocalDeArmazenagem and ItemDeEstoque must be present in the DTO.
            // Only Lote may be null.
            IdLocalDeArmazenagemDaMateriaPrima = beneficiamentoDTO.MateriaPrima.LocalDeArmazenagem.Id;
            IdMateriaPrima = beneficiamentoDTO.MateriaPrima.ItemDeEstoque.Id;
            IdLoteDeMateriaPrima = beneficiamentoDTO.MateriaPrima.Lote?.Id;
            QuantidadeDeMateriaPrima = beneficiamentoDTO.MateriaPrima.Quantidade;

            TimeStamp = beneficiamentoDTO.TimeStamp;

            // Products are rebuilt from scratch rather than matched by Id, and old handlers are
            // unsubscribed before the new products are added.
            RemoveProdutos();

            foreach (var produtoDTO in beneficiamentoDTO.Produtos)
            {
                ProdutoBO produtoBo = new ProdutoBO
                {
                    Id = produtoDTO.Id,
                    IdBeneficiamento = produtoDTO.IdBeneficiamento,
                    IdItemDeEstoque = produtoDTO.ItemDeEstoque.Id,
                    IdLocalDeArmazenagem = produtoDTO.LocalDeArmazenagem.Id,
                    IdLote = produtoDTO.Lote?.Id,
                    Quantidade = produtoDTO.Quantidade,
                    QuantidadeEmUnidadesBasicas = produtoDTO.QuantidadeEmUnidadesBasicas,
                    Rendimento = produtoDTO.Rendimento,
                };

                // AdicionaProduto overwrites the IdBeneficiamento copied from the DTO with this
                // object's Id.
                AdicionaProduto(produtoBo);
            }
        }

        /// <summary>
        /// The first card must be the raw material's, and First() throws on an empty sequence. The
        /// exit must be booked before the products, because geraEstoquesDeProdutos looks up that
        /// exit item on the card to price the entries. Union leaves out events that compare equal.
        /// </summary>
        public List<EventoBO> AtualizaEstoques(IEnumerable<FichaDeEstoqueBO> fichasDeEstoque)
        {
            FichaDeEstoqueBO fichaDeEstoqueDaMateriaPrima = fichasDeEstoque.First();

            List<EventoBO> eventosDaMateriaPrima = baixaEstoqueDeMateriaPrima(fichaDeEstoqueDaMateriaPrima);

            List<EventoBO> eventosDosProdutos = geraEstoquesDeProdutos(fichaDeEstoqueDaMateriaPrima, fichasDeEstoque);

            return eventosDaMateriaPrima.Union(eventosDosProdutos).ToList();
        }

        /// <summary>
        /// Builds a double-entry posting: one credit of ValorDaMateriaPrima to the raw material
        /// group's account, and one debit per product of its Valor. After geraEstoquesDeProdutos
        /// spreads the rounding residual, the debits add up to the credit. Example: credit 10.00,
        /// debits 3.33, 3.33 and 3.34.
        /// </summary>
        public LancamentoContabilBO Contabiliza()
        {
            LancamentoContabilBO lancamento = new LancamentoContabilBO
            {
                IdOrigem = Id,
                Origem = "Beneficiamento",
                DataReferencia = Data,
                Historico = $"BENEFICIAMENTO DE {QuantidadeDeMateriaPrima:#,##0.00} {MateriaPrima.Unidade.Abreviatura} " +
                            $"DE {MateriaPrima.Nome}, ORIGEM {LocalDeArmazenagemDaMateriaPrima.Nome}",
                IdAnoAgricola = AnoAgricola.Id,
                IdEmpresa = LocalDeArmazenagemDaMateriaPrima.IdEmpresa,
                NumeroDocumento = $"Beneficiamento {Id}",
                Repositorio = repositorio,
                Valor = ValorDaMateriaPrima
            };

            LancamentoContabilBO.Partida partidaDaMateriaPrima = new LancamentoContabilBO.Partida
            {
                IdContaContabil = MateriaPrima.GrupoDeEstoque.IdContaContabil,
                ValorCredito = ValorDaMateriaPrima
            };
            lancamento.AdicionaPartida(partidaDaMateriaPrima);

            foreach (ProdutoBO produto in Produtos)
            {
                LancamentoContabilBO.Partida partidaDoProduto = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = produto.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                    ValorDebito = produto.Valor
                };
                lancamento.AdicionaPartida(partidaDoProduto);
            }

            // Runs the entry's own check before the entry is handed back.
            lancamento.Valida();

            return lancamento;
        }

        private List<EventoBO> baixaEstoqueDeMateriaPrima(FichaDeEstoqueBO fichaDeEstoque)
        {
            // Only items dated exactly on the processing date count, and this run's own items
            // (same IdOrigem) are left out, so a repeated run does not include its own earlier
            // exit.
            IEnumerable<FichaDeEstoqueBO.Item> itens = fichaDeEstoque.Itens.Where(i => i.DataReferencia == Data && (i.IdOrigem != Id));

            List<FichaDeEstoqueBO.Item> itensDeEntrada = itens.Where(m => m.Natureza == "ENTRADA").ToList();
            List<FichaDeEstoqueBO.Item> itensDeSaida = itens.Where(m => m.Natureza == "SAIDA").ToList();

            // The Any() checks fall back to zero explicitly when a side has no items.
            decimal movimentoDeEntradaEmQuantidade = itensDeEntrada.Any() ? itensDeEntrada.Sum(e => e.QuantidadeMovimento) : decimal.Zero;
            decimal movimentoDeSaidaEmQuantidade = itensDeSaida.Any() ? itensDeSaida.Sum(e => e.QuantidadeMovimento) : decimal.Zero;

            decimal movimentoDeEntradaEmValor = itensDeEntrada.Any() ? itensDeEntrada.Sum(e => e.ValorMovimento) : decimal.Zero;
            decimal movimentoDeSaidaEmValor = itensDeSaida.Any() ? itensDeSaida.Sum(e => e.ValorMovimento) : decimal.Zero;

            // The average cost base is the opening balance plus the same day's entries. Exits do
            // not change the average.
            decimal baseQuantidade = fichaDeEstoque.QuantidadeInicial + movimentoDeEntradaEmQuantidade;
            decimal baseValor = fichaDeEstoque.ValorInicial + movimentoDeEntradaEmValor;

            // Cost per unit rounded to 4 places, or zero when the base quantity is zero. Example:
            // opening 100 units worth 500.00 plus entries of 50 units worth 300.00 gives 800.00 /
            // 150 = 5.3333, so an exit of 30 is valued at 159.999, rounded to 160.00.
            decimal custoMedio = baseQuantidade == decimal.Zero ? decimal.Zero : decimal.Round(baseValor / baseQuantidade, 4);

            FichaDeEstoqueBO.Item movimentoDeSaida = new FichaDeEstoqueBO.Item
            {
                DataEHora = DateTime.Now,
                DataReferencia = Data,
                Historico = $"BENEFICIAMENTO DE {QuantidadeDeMateriaPrima:#,##0.00} {MateriaPrima.Unidade.Abreviatura} " +
                            $"DE {MateriaPrima.Nome}, ORIGEM {LocalDeArmazenagemDaMateriaPrima.Nome}",
                IdItemDeEstoque = IdMateriaPrima,
                IdLocalDeArmazenagem = fichaDeEstoque.IdLocalDeArmazenagem,
                IdOrigem = Id,
                IdUnidadeDeMedida = fichaDeEstoque.ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = fichaDeEstoque.ItemDeEstoque.IdUnidade,
                IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Multiplo = decimal.One,
                Natureza = "SAIDA",
                NumeroDeVolumes = decimal.One,
                NumeroDocumento = $"Beneficiamento {Id}",
                IdLote = LoteDeMateriaPrima?.Id,
                Origem = "Beneficiamento",
                QuantidadeMovimento = QuantidadeDeMateriaPrima,
                Repositorio = repositorio,
                ValorMovimento = decimal.Round(custoMedio * QuantidadeDeMateriaPrima, 2),
            };

            // Added before the closing adjustment. The adjustment below changes this same object,
            // so the card sees the corrected value.
            fichaDeEstoque.Itens.Add(movimentoDeSaida);

            // When this exit leaves the quantity at exactly zero, the value left over from
            // rounding is moved into the exit so the card ends at zero value. Example: 1.00
            // available, earlier exits of 0.49, this exit valued 0.50: the remaining 0.01 makes it
            // 0.51.
            decimal quantidadeEmEstoque = fichaDeEstoque.QuantidadeInicial + movimentoDeEntradaEmQuantidade - movimentoDeSaidaEmQuantidade - movimentoDeSaida.QuantidadeMovimento;
            if (quantidadeEmEstoque == decimal.Zero)
            {
                decimal diferencaEmValor = fichaDeEstoque.ValorInicial + movimentoDeEntradaEmValor - movimentoDeSaidaEmValor - movimentoDeSaida.ValorMovimento;
                if (diferencaEmValor != decimal.Zero)
                    movimentoDeSaida.ValorMovimento += diferencaEmValor;
            }

            // Sorted by date, then Natureza, so a day's ENTRADA items come before its SAIDA items
            // alphabetically, then by Id. Recalcula runs over this order.
            var itensOrdenados = fichaDeEstoque.Itens.OrderBy(i => i.DataReferencia).ThenBy(i => i.Natureza).ThenBy(i => i.Id);
            fichaDeEstoque.Itens = itensOrdenados.ToList();

            StringBuilder erros = new StringBuilder();
            List<EventoBO> eventos = new List<EventoBO>();
            try
            {
                // A failure in the recalculation comes back as a new Exception that carries only
                // the message text.
                List<EventoBO> eventosRecalculo = fichaDeEstoque.Recalcula();
                if (eventosRecalculo.Any())
                    eventos.AddRange(eventosRecalculo);
            }
            catch (Exception ex)
            {
                erros.AppendLine(ex.Message);
            }

            if (erros.Length > 0)
                throw new Exception(erros.ToString());

            // Read after Recalcula, so the run's value is whatever the exit item holds after
            // recalculation.
            ValorDaMateriaPrima = movimentoDeSaida.ValorMovimento;

            return eventos;
        }

        private List<EventoBO> geraEstoquesDeProdutos(FichaDeEstoqueBO fichaDeEstoqueDaMateriaPrima,
                                                     IEnumerable<FichaDeEstoqueBO> fichasDeEstoqueDosProdutos)
        {
            // Finds the exit that baixaEstoqueDeMateriaPrima booked for this run. The first match
            // is used.
            IEnumerable<FichaDeEstoqueBO.Item> itensGeradosPorEste = fichaDeEstoqueDaMateriaPrima.Itens.Where(i => i.Origem == "Beneficiamento" && i.IdOrigem == Id);
            FichaDeEstoqueBO.Item baixaMateriaPrima = itensGeradosPorEste.FirstOrDefault();
            if (baixaMateriaPrima == null)
                throw new Exception("Baixa da matéria prima não localizada!");

            // Unit cost of the consumed raw material, rounded to 4 places, or zero for a
            // zero-quantity exit. Example: 100 units for 160.00 gives 1.6000.
            decimal custoMedio = baixaMateriaPrima.QuantidadeMovimento == decimal.Zero ?
                                 decimal.Zero : decimal.Round(baixaMateriaPrima.ValorMovimento / baixaMateriaPrima.QuantidadeMovimento, 4);

            List<FichaDeEstoqueBO.Item> movimentosDeEntrada = new List<FichaDeEstoqueBO.Item>();
            foreach (ProdutoBO produto in Produtos)
            {
                // The product's card is the first one with the same item, location and lot.
                // Matching on lot also covers a card and a product that both have no lot. A
                // product without a matching card throws.
                IEnumerable<FichaDeEstoqueBO> fichaDeEstoqueDoProduto = fichasDeEstoqueDosProdutos.Where(f => f.IdItemDeEstoque == produto.IdItemDeEstoque
                                                                                                           && f.IdLocalDeArmazenagem == produto.IdLocalDeArmazenagem
                                                                                                           && ((f.IdLote == produto.Lote?.Id) || (!f.IdLote.HasValue && produto.Lote == null)));
                FichaDeEstoqueBO fichaDeEstoque = fichaDeEstoqueDoProduto.FirstOrDefault();
                if (fichaDeEstoque == null)
                    throw new Exception("Ficha de estoque não localizada!");

                FichaDeEstoqueBO.Item movimentoDeEntrada = new FichaDeEstoqueBO.Item
                {
                    ValorMovimento = decimal.Round(produto.Quantidade * custoMedio, 2),
                    DataEHora = DateTime.Now,
                    DataReferencia = Data,
                    Historico = $"BENEFICIAMENTO DE {QuantidadeDeMateriaPrima:#,##0.00} {MateriaPrima.Unidade.Abreviatura} " +
                                $"DE {MateriaPrima.Nome}, ORIGEM {LocalDeArmazenagemDaMateriaPrima.Nome}",
                    IdItemDeEstoque = produto.IdItemDeEstoque,
                    IdLocalDeArmazenagem = fichaDeEstoque.IdLocalDeArmazenagem,
                    IdOrigem = Id,
                    IdUnidadeDeMedida = fichaDeEstoque.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = fichaDeEstoque.ItemDeEstoque.IdUnidade,
                    IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                    Multiplo = decimal.One,
                    Natureza = "ENTRADA",
                    NumeroDeVolumes = decimal.One,
                    NumeroDocumento = $"Beneficiamento {Id}",
                    IdLote = produto.Lote?.Id,
                    Origem = "Beneficiamento",
                    QuantidadeMovimento = produto.Quantidade,
                    Repositorio = repositorio,
                };

                movimentosDeEntrada.Add(movimentoDeEntrada);
                fichaDeEstoque.Itens.Add(movimentoDeEntrada);

                // Stored on the product so that Contabiliza can debit the same amount.
                produto.Valor = movimentoDeEntrada.ValorMovimento;
            }

            decimal somatorioDosMovimentosDeEntrada = movimentosDeEntrada.Sum(e => e.ValorMovimento);
            // Rounding residual between the exit value and the sum of the entries. Example: 10.00
            // spread over three products of 1 unit at 3.3333 gives 9.99, so 0.01 goes to the last
            // one, which ends at 3.34.
            decimal diferencaEmValor = baixaMateriaPrima.ValorMovimento - somatorioDosMovimentosDeEntrada;
            if (diferencaEmValor != decimal.Zero)
            {
                // There is one entry per product, in Produtos order, so the last entry and the
                // last product belong together. With no products and a nonzero residual, Last()
                // throws.
                FichaDeEstoqueBO.Item ultimoMovimentoDeEntrada = movimentosDeEntrada.Last();
                ultimoMovimentoDeEntrada.ValorMovimento += diferencaEmValor;

                ProdutoBO ultimoProduto = Produtos.Last();
                ultimoProduto.Valor += diferencaEmValor;
            }

            // The collection from AtualizaEstoques still holds the raw material's card, so that
            // card is sorted and recalculated here as well.
            foreach (FichaDeEstoqueBO fichaDeEstoque in fichasDeEstoqueDosProdutos)
            {
                var itensOrdenados = fichaDeEstoque.Itens.OrderBy(i => i.DataReferencia).ThenBy(i => i.Natureza).ThenBy(i => i.Id);
                fichaDeEstoque.Itens = itensOrdenados.ToList();
            }

            StringBuilder erros = new StringBuilder();
            List<EventoBO> eventos = new List<EventoBO>();
            // Every card is recalculated even when an earlier one fails. Their messages are joined
            // into a single exception after the loop, and events from the cards that succeeded are
            // dropped when it is thrown.
            foreach (FichaDeEstoqueBO fichaDeEstoque in fichasDeEstoqueDosProdutos)
            {
                try
                {
                    List<EventoBO> eventosRecalculo = fichaDeEstoque.Recalcula();
                    if (eventosRecalculo.Any())
                        eventos.AddRange(eventosRecalculo);
                }
                catch (Exception ex)
                {
                    erros.AppendLine(ex.Message);
                }
            }

            if (erros.Length > 0)
                throw new Exception(erros.ToString());

            return eventos;
        }

        #endregion Methods

        #region Subclasses
        /// <summary>
        /// A product of the run. Its own setters clear the cached item, location and lot, and its
        /// stock key feeds the parent's ChavesDeEstoque.
        /// </summary>
        public class ProdutoBO : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idBeneficiamento;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idLocalDeArmazenagem;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idItemDeEstoque;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idLote;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal quantidade;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal quantidadeEmUnidadesBasicas;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal rendimento;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valor;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private ItemDeEstoqueBO itemDeEstoque;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private LocalDeArmazenagemBO localDeArmazenagem;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private LoteDeEstoqueBO lote;

            public int IdBeneficiamento
            {
                get => idBeneficiamento;
                set
                {
                    if (idBeneficiamento == value)
                        return;

                    idBeneficiamento = value;

                    PropertyHasChanged(PropertyNames.IdBeneficiamento);
                }
            }

            public int IdLocalDeArmazenagem
            {
                get => idLocalDeArmazenagem;
                set
                {
                    if (idLocalDeArmazenagem == value)
                        return;

                    idLocalDeArmazenagem = value;

                    PropertyHasChanged(PropertyNames.LocalDeArmazenagem);
                    PropertyHasChanged(PropertyNames.ChaveDeEstoque);
                    PropertyHasChanged(PropertyNames.IdLocalDeArmazenagem);
                    localDeArmazenagem = null;
                }
            }

            public int IdItemDeEstoque
            {
                get => idItemDeEstoque;
                set
                {
                    if (idItemDeEstoque == value)
                        return;

                    idItemDeEstoque = value;

                    // Changing the item also announces LocalDeArmazenagem, along with the item and
                    // the key.
                    PropertyHasChanged(PropertyNames.ItemDeEstoque);
                    PropertyHasChanged(PropertyNames.LocalDeArmazenagem);
                    PropertyHasChanged(PropertyNames.ChaveDeEstoque);
                    PropertyHasChanged(PropertyNames.IdItemDeEstoque);
                    itemDeEstoque = null;
                }
            }

            public int? IdLote
            {
                get => idLote;
                set
                {
                    if (Nullable.Equals(idLote, value))
                        return;

                    idLote = value;

                    PropertyHasChanged(PropertyNames.Lote);
                    PropertyHasChanged(PropertyNames.ChaveDeEstoque);
                    PropertyHasChanged(PropertyNames.IdLote);
                    lote = null;
                }
            }

            public decimal Quantidade
            {
                get => quantidade;
                set
                {
                    if (decimal.Equals(quantidade, value))
                        return;

                    quantidade = value;

                    PropertyHasChanged(PropertyNames.Quantidade);
                }
            }
            /// <summary>
            /// QuantidadeEmUnidadesBasicas and Rendimento are only stored and announced in this
            /// class. The stock and posting calculations use Quantidade.
            /// </summary>
            public decimal QuantidadeEmUnidadesBasicas
            {
                get => quantidadeEmUnidadesBasicas;
                set
                {
                    if (decimal.Equals(quantidadeEmUnidadesBasicas, value))
                        return;

                    quantidadeEmUnidadesBasicas = value;

                    PropertyHasChanged(PropertyNames.QuantidadeEmUnidadesBasicas);
                }
            }
            public decimal Rendimento
            {
                get => rendimento;
                set
                {
                    if (decimal.Equals(rendimento, value))
                        return;

                    rendimento = value;

                    PropertyHasChanged(PropertyNames.Rendimento);
                }
            }
            /// <summary>
            /// Assigned by geraEstoquesDeProdutos, including any rounding residual, and debited in
            /// Contabiliza.
            /// </summary>
            public decimal Valor
            {
                get => valor;
                set
                {
                    if (decimal.Equals(valor, value))
                        return;

                    valor = value;

                    PropertyHasChanged(PropertyNames.Valor);
                }
            }

            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (itemDeEstoque != null)
                        return itemDeEstoque;

                    // Loaded by idItemDeEstoque and cached until that id changes. An unknown id
                    // throws.
                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);

                    if (itemDeEstoque == null)
                        throw new Exception("Item de estoque não cadastrado!");

                    itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;

                    return itemDeEstoque;
                }
            }

            public LocalDeArmazenagemBO LocalDeArmazenagem
            {
                get
                {
                    if (localDeArmazenagem != null)
                        return localDeArmazenagem;

                    localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(idLocalDeArmazenagem);

                    if (localDeArmazenagem == null)
                        throw new Exception("Local de armazenagem de " + ItemDeEstoque.Nome + " não cadastrado!");

                    localDeArmazenagem.Repositorio = localDeArmazenagem.Repositorio ?? repositorio;

                    return localDeArmazenagem;
                }
            }

            public FichaDeEstoqueBO.Chave ChaveDeEstoque => new FichaDeEstoqueBO.Chave
            {
                IdItemDeEstoque = IdItemDeEstoque,
                IdLocalDeArmazenagem = IdLocalDeArmazenagem,
                IdLote = Lote?.Id
            };

            public LoteDeEstoqueBO Lote
            {
                get
                {
                    if (lote != null)
                        return lote;

                    // No lot id gives null, and ChaveDeEstoque then carries a null IdLote.
                    if (!idLote.HasValue)
                        return null;

                    lote = repositorio.LotesDeEstoque.ConsultaLote(idLote.Value);

                    lote.Repositorio = lote.Repositorio ?? repositorio;

                    return lote;
                }
            }

            /// <summary>
            /// Subscribed by AdicionaProduto. It reacts only to "Id" and "Repositorio" and ignores
            /// every other property name. The sender is cast with as, so a sender that is not a
            /// BeneficiamentoBO causes a NullReferenceException.
            /// </summary>
            public void BeneficiamentoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdBeneficiamento = (sender as BeneficiamentoBO).Id;
                        break;
                    case "Repositorio":
                        // Writes the field directly rather than the Repositorio property.
                        repositorio = (sender as BeneficiamentoBO).Repositorio;
                        break;
                }
            }
        }
        #endregion
    }
}
