/*
 * Represents raw material received at a packing house and turns it into a stock movement and a
 * matching accounting entry. Related records are fetched lazily through repositorio and cached in
 * private fields. The production order, stock item, lavoura, packing house and storage location
 * all derive from IdOrdemDeProducao, the year from DataDeLancamento, and the user from the
 * session, so those values must be set before first access. Atualiza copies the DTO values in.
 * GeraMovimentoDeEstoque then builds the movement, and ContabilizaEntradaEmEstoque reuses that
 * movement to build a balanced two-partida entry.
 */
#pragma warning disable 1591

namespace Domain.Packing
{
    using DataTransfer.DTO;
    using Infra.TypeExtension;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Domain.Estoques;
    using Domain.PlanejamentoAgricola;
    using Domain.Administracao;
    using Domain.ContabilidadeGerencial;

    public class EntradaDeMateriaPrimaPackingBO : BasicBO
    {
        /// <summary>
        /// Lazy-load caches, where null means not fetched yet. Once set they are kept for the
        /// object's life, except anoAgricola, which the DataDeLancamento setter clears; changing
        /// IdOrdemDeProducao later resets none of them.
        /// </summary>
        private OrdemDeProducaoPackingBO ordemDeProducao;
        private ItemDeEstoqueBO itemDeEstoque;
        private LavouraBO lavoura;
        private UsuarioBO usuario;
        private PackingHouseBO packing;
        private LocalDeArmazenagemBO localDeArmazenagem;
        private AnoAgricolaBO anoAgricola;

        private System.DateTime dataDeLancamento { get; set; }
        public int IdOrdemDeProducao { get; set; }
        /// <summary>
        /// PesoLiquidoTotal is the stocked quantity and the base of the movement's value, while
        /// NumeroDeContentores and PesoMedioPorContentor are only copied from the DTO in this
        /// class.
        /// </summary>
        public Nullable<int> NumeroDeContentores { get; set; }
        public Nullable<decimal> PesoMedioPorContentor { get; set; }
        public Nullable<int> PesoLiquidoTotal { get; set; }

        /// <summary>
        /// Data de lançamento da entrada de matéria prima no packing.
        /// </summary>
        public DateTime DataDeLancamento
        {
            get
            {
                return dataDeLancamento;
            }
            set
            {
                // Assigning the same date raises no notification. AnoAgricola is notified too
                // because it depends on this date, and the cached value is cleared to be reloaded.
                if (dataDeLancamento != value)
                {
                    dataDeLancamento = value;
                    anoAgricola = null;
                    OnPropertyChanged(nameof(AnoAgricola));
                    OnPropertyChanged(nameof(DataDeLancamento));
                }
            }
        }

        /// <summary>
        /// Ordem de produção.
        /// </summary>
        public OrdemDeProducaoPackingBO OrdemDeProducao
        {
            get
            {
                if (ordemDeProducao == null)
                {
                    try
                    {
                        ordemDeProducao = repositorio.OrdemDeProducaoPacking.ConsultaOrdem(IdOrdemDeProducao);
                        // Keeps any repositorio the loaded order already carries, as ItemDeEstoque
                        // does; the other lookups overwrite theirs unconditionally. If
                        // ConsultaOrdem returns null, this line throws and the catch reports the
                        // order as not found.
                        ordemDeProducao.Repositorio = ordemDeProducao.Repositorio ?? repositorio;
                    }
                    catch (Exception)
                    {
                        throw new Exception("Ordem de produção não encontrada!");
                    }
                }
                return ordemDeProducao;
            }
        }

        /// <summary>
        /// Item de estoque.
        /// </summary>
        public ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                if (itemDeEstoque == null)
                {
                    try
                    {
                        // Goes through OrdemDeProducao, so a failed order lookup, or a null
                        // IdProduto making .Value throw, is caught below and reported as a missing
                        // stock item instead.
                        itemDeEstoque = repositorio.ItensDeEstoque.Consulta(OrdemDeProducao.IdProduto.Value);
                        itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                    }
                    catch (Exception)
                    {
                        throw new Exception("Item de estoque não encontrado!");
                    }
                }
                return itemDeEstoque;
            }
        }

        /// <summary>
        /// Lavoura.
        /// </summary>
        public LavouraBO Lavoura
        {
            get
            {
                if (lavoura == null)
                {
                    try
                    {
                        // An order without a source lavoura yields null and is not an error here;
                        // ContabilizaEntradaEmEstoque then reports the crop account as missing.
                        lavoura = OrdemDeProducao.IdLavouraDeOrigem.HasValue ? repositorio.Lavouras.Consulta(OrdemDeProducao.IdLavouraDeOrigem.Value)
                                                                             : null;
                        // Because the cache check treats null as not loaded, an order with no
                        // source lavoura repeats this evaluation on every access.
                        if (lavoura != null) lavoura.Repositorio = repositorio;
                    }
                    catch (Exception)
                    {
                        throw new Exception("Lavoura não encontrada!");
                    }
                }
                return lavoura;
            }
        }

        /// <summary>
        /// Usuário logado.
        /// </summary>
        public UsuarioBO Usuario
        {
            get
            {
                if (usuario == null)
                {
                    try
                    {
                        // Not derived from any field of this entry; the user is cached at first
                        // access and becomes the movement's IdUsuario.
                        usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
                        usuario.Repositorio = repositorio;
                    }
                    catch (Exception)
                    {
                        throw new Exception("Usuário não encontrado!");
                    }
                }
                return usuario;
            }
        }

        /// <summary>
        /// Packing house.
        /// </summary>
        public PackingHouseBO Packing
        {
            get
            {
                if (packing == null)
                {
                    try
                    {
                        // Uses the production order's packing house; a null IdPackingHouse makes
                        // .Value throw, which is reported as a missing packing house.
                        packing = repositorio.PackingHouse.ConsultaPackingHouse(OrdemDeProducao.IdPackingHouse.Value);
                        packing.Repositorio = repositorio;
                    }
                    catch (Exception)
                    {
                        throw new Exception("Packing House não encontrada!");
                    }
                }
                return packing;
            }
        }

        /// <summary>
        /// Local de armazenagem do packing house.
        /// </summary>
        public LocalDeArmazenagemBO LocalDeArmazenagem
        {
            get
            {
                if (localDeArmazenagem == null)
                {
                    try
                    {
                        // Chained through Packing, so a missing order, a missing packing house or
                        // a null IdLocalDeArmazenagem all surface as this not-found message.
                        localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(this.Packing.IdLocalDeArmazenagem.Value);
                        localDeArmazenagem.Repositorio = repositorio;
                    }
                    catch (Exception)
                    {
                        throw new Exception("Local de armazenagem não encontrado!");
                    }
                }
                return localDeArmazenagem;
            }
        }

        /// <summary>
        /// Ano agrícola.
        /// </summary>
        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                if (anoAgricola == null)
                {
                    try
                    {
                        // Looked up by DataDeLancamento, so the date must be set before the first
                        // access; a later date change clears the cached year.
                        anoAgricola = repositorio.AnosAgricolas.ConsultaAno(DataDeLancamento);
                        anoAgricola.Repositorio = repositorio;
                    }
                    catch (Exception)
                    {
                        throw new Exception("Ano agrícola não encontrado!");
                    }
                }
                return anoAgricola;
            }
        }

        /// <summary>
        /// Atualiza as propriedades com os valores do DTO passados na assinatura.        
        /// </summary>
        public void Atualiza(EntradaDeMateriaPrimaPackingDTO entradaDTO)
        {
            // IdOrdemDeProducao is assigned directly and leaves already loaded order-dependent
            // objects in place, while DataDeLancamento goes through its setter, so a changed date
            // raises notifications and drops the cached AnoAgricola.
            IdOrdemDeProducao = entradaDTO.IdOrdemDeProducao;
            NumeroDeContentores = entradaDTO.NumeroDeContentores;
            PesoMedioPorContentor = entradaDTO.PesoMedioPorContentor;
            PesoLiquidoTotal = entradaDTO.PesoLiquidoTotal;
            DataDeLancamento = entradaDTO.DataDeLancamento;
            TimeStamp = entradaDTO.TimeStamp;
        }

        /// <summary>
        /// Gera movimento de estoque com as informações desta entrada em packing.
        /// </summary>        
        public MovimentoDeEstoqueBO GeraMovimentoDeEstoque()
        {
            // Checked before any value is computed, so an entry is never stocked at zero cost; a
            // null estimated cost counts as zero.
            if (ItemDeEstoque.CustoUnitarioEstimado.GetValueOrDefault() == 0) throw new Exception("Valor unitário para o item de estoque não pode ser 0!");
            // PesoLiquidoTotal must be set: if it is null, the nullable product below is null and
            // .Value throws InvalidOperationException.
            var pesoLiq = this.PesoLiquidoTotal;
            var custoUnitarioEstimado = ItemDeEstoque.CustoUnitarioEstimado;
            // Value is rounded to cents, and custoMedio divides that rounded value by the weight
            // to four places, so it can differ from the estimated cost: 7 kg at 0.1234 gives
            // 0.8638, stored as 0.86, and 0.86 / 7 = 0.122857 gives 0.1229. decimal.Round uses
            // banker's rounding at exact midpoints.
            decimal valor = decimal.Round((pesoLiq * custoUnitarioEstimado.GetValueOrDefault()).Value, 2);
            // A weight of zero or below gives zero instead of dividing.
            decimal custoMedio = pesoLiq > 0 ? decimal.Round(valor / PesoLiquidoTotal.Value, 4) : decimal.Zero;

            // Reading Packing, Usuario, ItemDeEstoque, Lavoura and LocalDeArmazenagem here
            // triggers their lazy loads, so any of their not-found exceptions can come out of this
            // method. DataEHora is the current clock time, while DataReferencia is the entry date
            // without time. Both unit ids use the item's single unit, the whole weight counts as
            // one volume, and Historico names the lavoura only when there is one.
            var movimentoDeEstoqueBO = new MovimentoDeEstoqueBO
            {
                IdItem = this.OrdemDeProducao.IdProduto.GetValueOrDefault(),
                IdLocal = this.Packing.IdLocalDeArmazenagem.GetValueOrDefault(),
                IdUsuario = this.Usuario.Id,
                DataEHora = DateTime.Now,
                Natureza = "ENTRADA",
                NumeroDocumento = string.Format("Ordem de Produção {0}", OrdemDeProducao.Id),
                IdLote = null,
                DataReferencia = this.DataDeLancamento.Date,
                Quantidade = (decimal)PesoLiquidoTotal,
                NumeroDeVolumes = 1,
                Origem = "Matéria prima packing",
                IdOrigem = this.Id,
                IdUnidadeDeVolume = ItemDeEstoque.IdUnidade,
                IdUnidadeDeMedida = ItemDeEstoque.IdUnidade,
                Valor = valor,
                CustoMedio = custoMedio,
                Historico = Lavoura == null ? string.Format("RECEPÇÃO DE {0:#,##0} Kg DE {1} EM {2}", PesoLiquidoTotal, ItemDeEstoque.Nome, LocalDeArmazenagem.Nome).Truncate(150)
                                            : string.Format("RECEPÇÃO DE {0:#,##0} Kg DE {1} DE {2} EM {3}", PesoLiquidoTotal, ItemDeEstoque.Nome, Lavoura.Descricao, LocalDeArmazenagem.Nome).Truncate(150)

            };
            return movimentoDeEstoqueBO;
        }

        /// <summary>
        /// Gera lançamento contábil de transferência de culturas em formação para cultura final packing.
        /// </summary>
        public LancamentoContabilBO ContabilizaEntradaEmEstoque(MovimentoDeEstoqueBO movimentoDeEstoque)
        {
            // Validação de campos obrigatórios;
            if (Lavoura?.Cultura.IdContaCulturasEmFormacao == null) throw new Exception("Conta contábil de culturas em formação não parametrizada!");
            // O Lançamento contábil:

            var lancamento = new LancamentoContabilBO()
            {
                DataReferencia = this.DataDeLancamento.Date,
                Historico = movimentoDeEstoque.Historico,
                NumeroDocumento = movimentoDeEstoque.NumeroDocumento,
                IdAnoAgricola = AnoAgricola.Id,
                IdEmpresa = Lavoura.IdEmpresa,
                IdOrigem = this.Id,
                Origem = "Entrada de matéria prima packing",
                Valor = movimentoDeEstoque.Valor,
                Repositorio = repositorio
             };

            // Company comes from the lavoura and the year from AnoAgricola, which is looked up by
            // DataDeLancamento. Historico, NumeroDocumento and Valor are taken from the given
            // movement, normally the output of GeraMovimentoDeEstoque. This partida credits that
            // value to the crop-in-formation account of the lavoura's culture.
            var partidaDoCredito = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = Lavoura.Cultura.IdContaCulturasEmFormacao.Value,
                ValorCredito = movimentoDeEstoque.Valor
            };
            lancamento.AdicionaPartida(partidaDoCredito);

            // The matching debit goes to the stock item's group account for the same value, so
            // credits and debits are equal.
            var partidaDoDebito = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = this.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                ValorDebito = movimentoDeEstoque.Valor
            };
            lancamento.AdicionaPartida(partidaDoDebito);

            // Called only after both partidas are added, so the validation sees the complete
            // two-sided entry.
            lancamento.Valida();
            return lancamento;
        }
    }
}

#pragma warning restore 1591
