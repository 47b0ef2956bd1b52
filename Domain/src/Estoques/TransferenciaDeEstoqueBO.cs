using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Evento;

namespace Domain.Estoques
{
    /// <summary>
    /// Tabela que representa as transferencias de estoque entre locais de armazenagem.
    /// Tabela a nivel de cabecalho.
    /// 
    /// Para cada transferencia submetida criar movimentos e fichas para o local de origem
    /// e para o destino. 
    /// Os movimentos e fichas devem ser exibidos em conjunto com os demais
    /// movimentos e fichas, para poder refletir as informacoes apuradas no fechamento fiscal.
    /// </summary>
    public class TransferenciaDeEstoqueBO : BasicBO
    {

        /// <summary>
        /// Each id is paired with a cached entity below; setting the id clears that cache so the
        /// next read reloads the matching record from the repository.
        /// </summary>
        int idLocalDeOrigem = 0;
        int idLocalDeDestino = 0;
        int idItemDeEstoque = 0;
        int? idLote = null;              //Id do lote caso o item de estoque utilize esta funcionalidade
        LocalDeArmazenagemBO localDeOrigem = null;
        LocalDeArmazenagemBO localDeDestino = null;
        ItemDeEstoqueBO itemDeEstoque = null;
        LoteDeEstoqueBO lote = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime _DataReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        decimal _Quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _NumeroDocumento;


        /// <summary>
        /// DataReferencia is the date the transfer is booked on. It sets the balance date in
        /// CriaMovimentos and the start date of a new destination card.
        /// </summary>
        public DateTime DataReferencia
        {
            get { return this._DataReferencia; }
            set
            {
                if ((DateTime.Equals(this._DataReferencia, value) == false))
                {
                    this._DataReferencia = value;
                    this.SendPropertyChanged("DataReferencia");
                }
            }
        }
        #region Propriedades Similares ao DTO
        /// <summary>
        /// Id do local de armazenagem de origem desta transferencia
        /// </summary>
        public int IdLocalDeOrigem
        {
            get
            {
                return this.idLocalDeOrigem;
            }
            set
            {
                if (this.idLocalDeOrigem != value)
                {
                    // Both the id and the entity name are raised, so bindings on either one
                    // refresh. The cached entity is cleared before the store, as
                    // PropertyChanged.Fody raises the notices right after it, and reloads lazily
                    // on the next read.
                    this.localDeOrigem = null;
                    this.idLocalDeOrigem = value;
                    SendPropertyChanged("LocalDeOrigem");
                    SendPropertyChanged("IdLocalDeOrigem");
                }
            }
        }

        /// <summary>
        /// Id do local de armazenagem de destino desta transferencia
        /// </summary>
        public int IdLocalDeDestino
        {
            get
            {
                return this.idLocalDeDestino;
            }
            set
            {
                if (this.idLocalDeDestino != value)
                {
                    this.localDeDestino = null;
                    this.idLocalDeDestino = value;
                    SendPropertyChanged("LocalDeDestino");
                    SendPropertyChanged("IdLocalDeDestino");
                }
            }
        }

        /// <summary>
        /// Id do item de estoque que esta sendo transferido
        /// </summary>
        public int IdItemDeEstoque
        {
            get
            {
                return this.idItemDeEstoque;
            }
            set
            {
                if (this.idItemDeEstoque != value)
                {
                    this.itemDeEstoque = null;
                    this.idItemDeEstoque = value;
                    SendPropertyChanged("ItemDeEstoque");
                    SendPropertyChanged("IdItemDeEstoque");
                }
            }
        }

        /// <summary>
        /// Id do lote de estoque caso o item utilize esse controle, campo opcional
        /// </summary>
        public int? IdLote
        {
            get
            {
                return this.idLote;
            }
            set
            {
                if (this.idLote != value)
                {
                    this.lote = null;
                    this.idLote = value;
                    SendPropertyChanged("Lote");
                    SendPropertyChanged("IdLote");
                }
            }
        }

        public decimal Quantidade
        {
            get { return this._Quantidade; }
            set
            {
                if ((decimal.Equals(this._Quantidade, value) == false))
                {
                    this._Quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        public string NumeroDocumento
        {
            get { return this._NumeroDocumento; }
            set
            {
                if ((string.Equals(this._NumeroDocumento, value) == false))
                {
                    this._NumeroDocumento = value;
                    this.SendPropertyChanged("NumeroDocumento");
                }
            }
        }
        #endregion

        // Indica se o sistema permite transferencias entre locais de empresas distintas
        public bool IsPermiteTransferenciasEntreEmpresas
        {
            get
            {
                // Read from the repository on every access, so a change in the system parameter
                // takes effect without rebuilding this object.
                return this.repositorio.ParametrosDeSistema.ValorDeParametroAsBool(
                    "PERMITE_TRANSFERENCIAS_ENTRE_EMPRESAS");
            }
        }

        // Busca o local de origem
        public LocalDeArmazenagemBO LocalDeOrigem
        {
            get
            {
                // Lazy loaded and kept until IdLocalDeOrigem changes. A missing location throws
                // here instead of returning null, so callers such as Valida never get a null back.
                if (localDeOrigem != null) return localDeOrigem;
                localDeOrigem = repositorio.LocaisDeArmazenagem.ConsultaLocal(this.idLocalDeOrigem);
                if (localDeOrigem == null)
                    throw new Exception("Local de origem não encontrado!");
                localDeOrigem.Repositorio = repositorio;
                return localDeOrigem;
            }
        }

        // Busca o local de destino
        public LocalDeArmazenagemBO LocalDeDestino
        {
            get
            {
                if (localDeDestino != null) return localDeDestino;
                localDeDestino = repositorio.LocaisDeArmazenagem.ConsultaLocal(this.idLocalDeDestino);
                if (localDeDestino == null)
                    throw new Exception("Local de destino não encontrado!");
                localDeDestino.Repositorio = repositorio;
                return localDeDestino;
            }
        }

        // Busca o item de estoque
        public ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                if (itemDeEstoque != null) return itemDeEstoque;
                this.itemDeEstoque = repositorio.ItensDeEstoque.Consulta(this.idItemDeEstoque);
                if (itemDeEstoque == null)
                    throw new Exception("Item de estoque não encontrado!");
                this.itemDeEstoque.Repositorio = repositorio;
                return this.itemDeEstoque;
            }
        }

        // Busca o lote de estoque, caso informado
        public LoteDeEstoqueBO Lote
        {
            get
            {
                if (lote != null) return lote;
                // The lot is optional. With no IdLote this returns null without querying, which is
                // the state Valida rejects for lot-controlled items.
                if (this.idLote == null) return null;
                lote = repositorio.LotesDeEstoque.ConsultaLote((int)idLote);
                // The right-hand side reads the repository of the lot just fetched. An existing
                // repository on that instance is kept, and the repository of this transfer is only
                // a fallback.
                lote.Repositorio = this.lote.Repositorio ?? this.repositorio;
                return lote;
            }
        }

        #region Funcoes B.O.

        /// <summary>
        /// Atualiza as informacoes desta transferencia a partir de um DTO.
        /// </summary>
        /// <param name="dto">DTO de origem da atualizacao</param>
        public void Atualiza(TransferenciaDeEstoqueDTO dto)
        {
            // Values go through the property setters, so the id setters drop stale cached entities
            // and raise change notifications. A null dto.Lote gives a null IdLote.
            this.DataReferencia = dto.DataReferencia;
            this.IdItemDeEstoque = dto.IdItemDeEstoque;
            this.IdLocalDeDestino = dto.IdLocalDeDestino;
            this.IdLocalDeOrigem = dto.IdLocalDeOrigem;
            this.NumeroDocumento = dto.NumeroDocumento;
            this.IdLote = dto.Lote?.Id;
            this.Quantidade = dto.Quantidade;
            this.TimeStamp = dto.TimeStamp;
        }

        /// <summary>
        /// Rotina de validacao para fins de consistencia de dados
        /// </summary>
        public void Valida()
        {
            // All failures are collected and thrown together as one exception with one message per
            // line, so the user sees every problem at once.
            var erros = new StringBuilder();
            if (this.IdLocalDeOrigem == 0)
                erros.AppendLine("Local de origem não informado!");
            if (this.IdLocalDeDestino == 0)
                erros.AppendLine("Local de destino não informado!");
            if (this.IdLocalDeDestino == this.IdLocalDeOrigem)
                erros.AppendLine("Local de destino igual ao de origem!");
            // Reading LocalDeDestino and LocalDeOrigem loads them and throws "não encontrado" when
            // an id matches no location. This includes id 0, so this check can throw before the
            // remaining errors are added.
            if ((this.IsPermiteTransferenciasEntreEmpresas == false) &&
                (this.LocalDeDestino.IdEmpresa != this.LocalDeOrigem.IdEmpresa))
                erros.AppendLine("Transferência entre empresas não permitida!");
            if (this.IdItemDeEstoque == 0)
                erros.AppendLine("Item de estoque não informado!");
            // Reading ItemDeEstoque throws if the item does not exist, so the null test here only
            // guards the short-circuit.
            if (this.ItemDeEstoque != null && this.ItemDeEstoque.ControlarEstoquePorLote && this.Lote == null)
                erros.AppendLine("Lote não informado!");
            // An unset DateTime equals DateTime.MinValue, so this catches a date that was never
            // filled in.
            if (this.DataReferencia <= DateTime.MinValue)
                erros.AppendLine("Data de referência não informada!");
            if (this.Quantidade <= decimal.Zero)
                erros.AppendLine("Quantidade inválida!");
            if (erros.Length > 0) throw new Exception(erros.ToString());
        }

        /// <summary>
        /// Cria os movimentos a serem registrados caso esta transferencia seja gravada
        /// </summary>
        /// <returns></returns>
        public List<MovimentoDeEstoqueBO> CriaMovimentos()
        {
            // Busca o saldo na unidade de origem para calcular / ajustar o valor
            var saldoOrigem = repositorio.SaldosDeEstoque.ConsultaSaldo(this.IdLocalDeOrigem, this.IdItemDeEstoque, 
                this.Lote?.Id, this.DataReferencia);
            // With no balance at the origin, the unit cost is zero and both movements are valued
            // at zero.
            decimal custoMedio = (saldoOrigem == null ? decimal.Zero : saldoOrigem.CustoMedio);
            int idUsuario = this.repositorio.Usuarios.ConsultaUsuarioDaSessao().Id;
            // Crias os movimentos de saida
            var movimentoDeOrigem = new MovimentoDeEstoqueBO
            {
                CustoMedio = custoMedio,
                DataEHora = DateTime.Now,
                DataReferencia = this.DataReferencia,
                Historico = "TRANSFERÊNCIA PARA " + this.LocalDeDestino.Nome,
                IdItem = this.IdItemDeEstoque,
                IdLocal = this.IdLocalDeOrigem,
                IdOrigem = this.Id,
                IdUnidadeDeMedida = this.ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = this.ItemDeEstoque.IdUnidade,
                IdUsuario = idUsuario,
                Multiplo = 1M,
                Natureza = "SAIDA",
                NumeroDeVolumes = this.Quantidade,
                NumeroDocumento = this.NumeroDocumento,
                IdLote = this.Lote?.Id,
                Origem = "Transferência",
                Quantidade = this.Quantidade,
                Valor = (saldoOrigem != null && this.Quantidade == saldoOrigem.Quantidade ? saldoOrigem.Valor : decimal.Round(this.Quantidade * custoMedio, 2))
            };
            // The destination entry mirrors the origin exit: same cost, same timestamp and same
            // Valor. A transfer moves value between locations without creating or losing any.
            var movimentoDeDestino = new MovimentoDeEstoqueBO
            {
                CustoMedio = movimentoDeOrigem.CustoMedio,
                DataEHora = movimentoDeOrigem.DataEHora,
                DataReferencia = this.DataReferencia,
                Historico = "TRANSFERÊNCIA DE " + this.LocalDeOrigem.Nome,
                IdItem = this.IdItemDeEstoque,
                IdLocal = this.IdLocalDeDestino,
                IdOrigem = this.Id,
                IdUnidadeDeMedida = this.ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = this.ItemDeEstoque.IdUnidade,
                IdUsuario = idUsuario,
                Multiplo = 1M,
                Natureza = "ENTRADA",
                NumeroDeVolumes = this.Quantidade,
                NumeroDocumento = this.NumeroDocumento,
                IdLote = this.Lote?.Id,
                Origem = "Transferência",
                Quantidade = this.Quantidade,
                Valor = movimentoDeOrigem.Valor
            };
            // The order is origin exit first, then destination entry.
            return new List<MovimentoDeEstoqueBO> { movimentoDeOrigem, movimentoDeDestino };
        }

        /// <summary>
        /// Rotina que cria as fichas de cada unidade (origem / destino),
        /// caso nao existam e em seguida cria o item que representa a
        /// transferencia. A rotina tambem faz o recalculo das fichas.
        /// A rotina devolve uma lista de eventos que precisam ser despachados
        /// por um executor caso as fichas sejam recalculadas.
        /// </summary>
        /// <param name="fichasDeEstoque">Fichas de estoque existentes</param>
        /// <returns>Eventos de estoque para despachar pelo executor</returns>
        public List<EventoBO> TransfereEstoque(List<FichaDeEstoqueBO> fichasDeEstoque)
        {
            // Unlike CriaMovimentos, the ficha items get NumeroDeVolumes = 1 and an unrounded
            // value. The value comes from the card's initial figures, not from the stored balance.
            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
            // Consulta a ficha da origem
            var fichaDeOrigem = fichasDeEstoque.FirstOrDefault(f => f.IdLocalDeArmazenagem == this.IdLocalDeOrigem);
            // The origin must already have a card. Only the destination card may be created here.
            if (fichaDeOrigem == null) throw new Exception("Ficha de estoque do local de origem não encontrada!");
            // Cria o item de movimento na ficha onde esta saindo o estoque
            decimal valorMovimento = default(decimal);
            // Valuation follows the same rule as CriaMovimentos. A zero initial value gives a zero
            // movement, moving the whole initial quantity takes the initial value, and otherwise
            // the value is quantity × initial average cost. Example: 4 of 10 units at 2.50 gives
            // 10.00.
            if (fichaDeOrigem.ValorInicial == decimal.Zero) valorMovimento = default(decimal);
            else if (fichaDeOrigem.QuantidadeInicial == this.Quantidade) valorMovimento = fichaDeOrigem.ValorInicial;
            else valorMovimento = this.Quantidade * fichaDeOrigem.CustoMedioInicial;
            var itemFichaDeOrigem = new FichaDeEstoqueBO.Item
            {
                DataEHora = DateTime.Now,
                DataReferencia = this.DataReferencia,
                Historico = "TRANSFERÊNCIA PARA " + this.LocalDeDestino.Nome,
                IdItemDeEstoque = this.IdItemDeEstoque,
                IdLote = this.IdLote,
                IdOrigem = this.Id,
                IdUnidadeDeMedida = this.ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = this.ItemDeEstoque.IdUnidade,
                IdUsuario = usuario.Id,
                Multiplo = 1M,
                Natureza = "SAIDA",
                NumeroDeVolumes = 1M,
                NumeroDocumento = this.NumeroDocumento,
                Origem = "Transferência",
                QuantidadeMovimento = this.Quantidade,
                Repositorio = this.repositorio,
                ValorMovimento = valorMovimento
            };
            // The origin item must be added before the recalculation, since Recalcula runs over
            // the card's Itens.
            fichaDeOrigem.Itens.Add(itemFichaDeOrigem);
            // Consulta a ficha do destino
            var fichaDeDestino = fichasDeEstoque.FirstOrDefault(f => f.IdLocalDeArmazenagem == this.idLocalDeDestino);
            // Caso a ficha de destino nao exista, cria
            if (fichaDeDestino == null)
            {
                // A new destination card starts at the transfer date with no items. It is added to
                // the caller's list, so the caller also sees and persists it.
                fichaDeDestino = new FichaDeEstoqueBO
                {
                    DataInicial = DataReferencia,
                    IdItemDeEstoque = this.IdItemDeEstoque,
                    IdLocalDeArmazenagem = this.IdLocalDeDestino,
                    IdLote = this.IdLote,
                    Itens = new List<FichaDeEstoqueBO.Item>(),
                    Repositorio = this.repositorio
                };
                fichasDeEstoque.Add(fichaDeDestino);
            }
            // Cria item de movimento na ficha onde esta entrando o estoque
            var itemFichaDeDestino = new FichaDeEstoqueBO.Item
            {
                DataEHora = DateTime.Now,
                DataReferencia = this.DataReferencia,
                Historico = "TRANSFERÊNCIA DE " + this.LocalDeOrigem.Nome,
                IdItemDeEstoque = this.IdItemDeEstoque,
                IdLote = this.IdLote,
                IdOrigem = this.Id,
                IdUnidadeDeMedida = this.ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = this.ItemDeEstoque.IdUnidade,
                IdUsuario = usuario.Id,
                Multiplo = 1M,
                Natureza = "ENTRADA",
                NumeroDeVolumes = 1M,
                NumeroDocumento = this.NumeroDocumento,
                Origem = "Transferência",
                QuantidadeMovimento = this.Quantidade,
                Repositorio = this.repositorio,
                ValorMovimento = valorMovimento
            };
            fichaDeDestino.Itens.Add(itemFichaDeDestino);
            // Agora recalcula as fichas de estoque
            StringBuilder erros = new StringBuilder();
            var eventos = new List<EventoBO>();
            // The origin is recalculated first because it may change
            // itemFichaDeOrigem.ValorMovimento. That value is then copied to the destination item
            // before the destination is recalculated, so the entry matches the final exit value.
            try
            {
                // Recalculo da ficha de origem
                var eventosDeRecalculo = fichaDeOrigem.Recalcula();
                if (eventosDeRecalculo.Any()) eventos.AddRange(eventosDeRecalculo);
                // Copia o valor do movimento da origem para o destino
                itemFichaDeDestino.ValorMovimento = itemFichaDeOrigem.ValorMovimento;
                // Faz o recalculo da ficha de destino
                eventosDeRecalculo = fichaDeDestino.Recalcula();
                if (eventosDeRecalculo.Any()) eventos.AddRange(eventosDeRecalculo);
            }
            catch (Exception er)
            {
                // Only the message is kept. The original exception and its stack trace are lost
                // when it is rethrown below.
                erros.AppendLine(er.Message);
            }
            if (erros.Length > 0) throw new Exception(erros.ToString());
            // Events are returned in order, origin recalculation first. The caller must dispatch
            // them, since nothing here executes them.
            return eventos;
        }
        #endregion
    }
}
