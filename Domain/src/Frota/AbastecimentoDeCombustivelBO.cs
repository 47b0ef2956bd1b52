/*
 * Represents a fuel fill-up of a fixed asset from a storage location and turns it into stock and
 * accounting records. Property setters act only when the value changes, recording the property
 * name through Lembrar. The id setters also drop the cached related object, so the lazy
 * ItemDeImobilizado, LocalDeArmazenagem and ItemDeEstoque getters reload it from the repository on
 * the next read. Atualiza copies a DTO in. Valida checks the hour/odometer reading against
 * history, and GeraMovimentoDeEstoque and BaixaEstoque build outgoing stock records. Contabiliza
 * turns a stock write-off into a debit/credit entry. All of them need the repository set first.
 */
using Domain.Estoques;
using Domain.Imobilizado;
using DataTransfer.DTO;
using System;
using System.Text;
using Domain.ContabilidadeGerencial;

namespace Domain.Frota
{
    public class AbastecimentoDeCombustivelBO : BasicBO
    {
        private int _idAnoAgricola;
        private int idLocalDeArmazenagem;
        private int idItemDeEstoque;
        private int? idItemDeImobobilizado;
        private ItemDeImobilizadoBO itemDeImobilizado;
        private LocalDeArmazenagemBO localDeArmazenagem;
        private ItemDeEstoqueBO itemDeEstoque;
        private DateTime _DataReferencia;
        private decimal _Quantidade;
        private int _HorimetroOdometro;
        private int? _IdOperacao;
        private int? _IdOperador;
        private int? _IdFazenda;
        private int _IdUsuario;
        private DateTime _DataEHora;
        private string _Origem;
        private int? _IdOrigem;

        public int IdAnoAgricola { get => _idAnoAgricola; set { if (_idAnoAgricola != value) { _idAnoAgricola = value; Lembrar("IdAnoAgricola"); } } }
        /// <summary>
        /// Changing the id records both the object and id names and clears the cached location, so
        /// the LocalDeArmazenagem getter fetches the new one instead of returning a stale instance.
        /// </summary>
        public int IdLocalDeArmazenagem { get => idLocalDeArmazenagem; set { if (idLocalDeArmazenagem != value) { idLocalDeArmazenagem = value; Lembrar("LocalDeArmazenagem"); Lembrar("IdLocalDeArmazenagem"); localDeArmazenagem = null; } } }
        public int IdItemDeEstoque { get => idItemDeEstoque; set { if (idItemDeEstoque != value) { idItemDeEstoque = value; Lembrar("ItemDeEstoque"); Lembrar("IdItemDeEstoque"); itemDeEstoque = null; } } }
        /// <summary>
        /// Unlike the other two related ids, only the id name is recorded here. Null is allowed and
        /// makes the ItemDeImobilizado getter throw.
        /// </summary>
        public int? IdItemDeImobilizado { get => idItemDeImobobilizado; set { if (IdItemDeImobilizado != value) { idItemDeImobobilizado = value; itemDeImobilizado = null; Lembrar("IdItemDeImobilizado"); } } }
        public DateTime DataReferencia { get => _DataReferencia; set { if (_DataReferencia != value) { _DataReferencia = value; Lembrar("DataReferencia"); } } }
        public decimal Quantidade { get => _Quantidade; set { if (_Quantidade != value) { _Quantidade = value; Lembrar("Quantidade"); } } }
        public int HorimetroOdometro { get => _HorimetroOdometro; set { if (_HorimetroOdometro != value) { _HorimetroOdometro = value; Lembrar("HorimetroOdometro"); } } }
        public int? IdOperacao { get => _IdOperacao; set { if (this._IdOperacao != value) { this._IdOperacao = value; this.Lembrar("IdOperacao"); } } }
        public int? IdOperador { get => _IdOperador; set { if (this._IdOperador != value) { this._IdOperador = value; this.Lembrar("IdOperador"); } } }
        public int? IdFazenda { get => _IdFazenda; set { if (this._IdFazenda != value) { this._IdFazenda = value; this.Lembrar("IdFazenda"); } } }
        public int IdUsuario { get => _IdUsuario; set { if (this._IdUsuario != value) { this._IdUsuario = value; this.Lembrar("IdUsuario"); } } }
        public DateTime DataEHora { get => _DataEHora; set { if (this._DataEHora != value) { this._DataEHora = value; this.Lembrar("DataEHora"); } } }
        public string Origem { get => _Origem; set { if (this._Origem != value) { this._Origem = value; this.Lembrar("Origem"); } } }
        public int? IdOrigem { get => _IdOrigem; set { if (this._IdOrigem != value) { this._IdOrigem = value; this.Lembrar("IdOrigem"); } } }

        public ItemDeImobilizadoBO ItemDeImobilizado
        {
            // Returns the cached asset if one is present. Otherwise it requires an id and a
            // repository, loads the asset, throws if it is not found, and hands it the same
            // repository so its own lookups work.
            get
            {
                if (itemDeImobilizado != null) return itemDeImobilizado;

                if (idItemDeImobobilizado == null) throw new Exception("Abastecimento sem informação do item de imobilizado!");
                if (repositorio == null) throw new Exception("Erro ao acessar repositório do imobilizado!");

                itemDeImobilizado = repositorio.ItensDoImobilizado.Consulta(idItemDeImobobilizado.Value);
                if (itemDeImobilizado == null) throw new Exception("Item de imobilizado não encontrado!");
                
                itemDeImobilizado.Repositorio = repositorio;
                return itemDeImobilizado;
            }
        }

        public LocalDeArmazenagemBO LocalDeArmazenagem
        {
            get
            {
                if (localDeArmazenagem != null) return localDeArmazenagem;

                // The id is a non-nullable int, so zero is treated as not set.
                if (idLocalDeArmazenagem == 0) throw new Exception("Abastecimento sem informação do local de armazenagem!");
                if (repositorio == null) throw new Exception("Erro ao acessar repositório dos locais de armazenagem!");

                localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(idLocalDeArmazenagem);
                if (localDeArmazenagem == null) throw new Exception("Local de armazenagem não encontrado!");
                
                localDeArmazenagem.Repositorio = repositorio;
                return localDeArmazenagem;
            }
        }

        public ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                if (itemDeEstoque != null) return itemDeEstoque;

                if (idItemDeEstoque == 0) throw new Exception("Abastecimento sem informação do item de estoque!");
                if (repositorio == null) throw new Exception("Erro ao acessar repositório dos itens de estoque!");

                itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);
                if (itemDeEstoque == null) throw new Exception("Item de estoque não encontrado!");
                
                itemDeEstoque.Repositorio = repositorio;
                return itemDeEstoque;
            }
        }

        /// <summary>
        /// Overwrites every field from the DTO. DataEHora takes the current clock time and
        /// IdUsuario the session user instead of DTO values, so they reflect who saved the record
        /// and when. Setters that receive an unchanged value record nothing.
        /// </summary>
        public void Atualiza(AbastecimentoDeCombustivelDTO abastecimentoDTO)
        {
            DataEHora = DateTime.Now;
            DataReferencia = abastecimentoDTO.DataReferencia;
            HorimetroOdometro = abastecimentoDTO.HorimetroOdometro;
            IdAnoAgricola = abastecimentoDTO.IdAnoAgricola;
            IdFazenda = abastecimentoDTO.IdFazenda;
            IdItemDeEstoque = abastecimentoDTO.IdItemDeEstoque;
            IdItemDeImobilizado = abastecimentoDTO.IdItemDeImobilizado;
            IdLocalDeArmazenagem = abastecimentoDTO.IdLocalDeArmazenagem;
            IdOperacao = abastecimentoDTO.IdOperacao;
            IdOperador = abastecimentoDTO.IdOperador;
            IdOrigem = abastecimentoDTO.IdOrigem;
            // Needs repositorio to be set before Atualiza is called.
            IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id;
            Origem = abastecimentoDTO.Origem;
            Quantidade = abastecimentoDTO.Quantidade;
            TimeStamp = abastecimentoDTO.TimeStamp;
        }
        
        public void Valida()
        {
            var erros = new StringBuilder();

            // The history check runs only when the parameter is on and an asset is set, and
            // nothing is checked when the asset has no stored history. The outcome of the check is
            // left to historico.Valida.
            if (repositorio.ParametrosDeSistema.ValorDeParametroAsBool("HORIMETRO_OBRIGATORIO_ABASTECIMENTOS") && IdItemDeImobilizado != null)
            {
                var historico = repositorio.HistoricosDeHorimetrosOdometros.ConsultaHistorico(IdItemDeImobilizado.Value);
                if (historico != null)
                    historico.Valida(DataReferencia, HorimetroOdometro);
            }

            if (erros.Length > 0) throw new Exception(erros.ToString());
        }
                
        /// <summary>
        /// Builds an unsaved outgoing stock movement, valued from the current balance of this item
        /// at this location.
        /// </summary>
        public MovimentoDeEstoqueBO GeraMovimentoDeEstoque()
        {
            var saldoDeEstoque = repositorio.SaldosDeEstoque.ConsultaSaldoAtual(IdLocalDeArmazenagem, IdItemDeEstoque, null);

            // When the fill-up takes exactly the remaining balance, the balance's whole value is
            // used, so no rounding residue is left in stock. Otherwise quantity times average cost
            // is rounded to cents, e.g. 20 × 5.4321 = 108.642 → 108.64.
            var valorMovimento = Quantidade == saldoDeEstoque.Quantidade ? saldoDeEstoque.Valor : Math.Round(Quantidade * saldoDeEstoque.CustoMedio, 2);

            // CustoMedio divides the value back by Quantidade (108.64 / 20 = 5.4320), so a zero
            // Quantidade throws DivideByZeroException. Initializers run in written order, so
            // Historico reads the ItemDeEstoque property and loads the itemDeEstoque field before
            // IdUnidadeDeMedida reads that field. Historico also needs an asset id.
            var movimentoDeEstoqueBO = new MovimentoDeEstoqueBO
            {
                CustoMedio = Math.Round(valorMovimento / Quantidade, 4),
                DataEHora = DataEHora,
                DataReferencia = DataReferencia,
                Historico = $"ABASTECIMENTO DE {ItemDeImobilizado.Descricao} COM {Quantidade:0.00} LITROS DE {ItemDeEstoque.Nome}",
                IdItem = IdItemDeEstoque,
                IdLocal = IdLocalDeArmazenagem,
                IdOrigem = Id,
                IdUnidadeDeMedida = itemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = itemDeEstoque.IdUnidade,
                IdUsuario = IdUsuario,
                Multiplo = 1,
                Natureza = "SAIDA",
                NumeroDeVolumes = Quantidade,
                NumeroDocumento = Convert.ToString(Id),
                Origem = "AbastecimentoDeCombustivel",
                Quantidade = Quantidade,
                Valor = valorMovimento,
                Repositorio = repositorio
            };
            return movimentoDeEstoqueBO;
        }

        /// <summary>
        /// Builds the stock-card write-off entry without a value. Unlike GeraMovimentoDeEstoque, it
        /// stamps the current time and the session user instead of DataEHora and IdUsuario.
        /// </summary>
        public FichaDeEstoqueBO.Item BaixaEstoque()
        {
            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();

            return new FichaDeEstoqueBO.Item()
            {
                DataEHora = DateTime.Now,
                DataReferencia = DataReferencia,
                Historico = $"ABASTECIMENTO DE {ItemDeImobilizado.Descricao} COM {Quantidade:0.00} LITROS DE {ItemDeEstoque.Nome}",
                IdItemDeEstoque = IdItemDeEstoque,
                IdOrigem = Id,
                IdUnidadeDeMedida = ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = ItemDeEstoque.IdUnidade,
                IdUsuario = usuario.Id,
                Multiplo = 1,
                Natureza = "SAIDA",
                NumeroDeVolumes = Quantidade,
                NumeroDocumento = Convert.ToString(Id),
                Origem = "AbastecimentoDeCombustivel",
                QuantidadeMovimento = Quantidade,
                Repositorio = repositorio
            };
        }

        /// <summary>
        /// Creates a two-line journal entry for a stock write-off and validates it before
        /// returning. The caller's debit account, with an optional cost center, stands against the
        /// stock group's account, both for the write-off's ValorMovimento. IdOrigem and Origem
        /// point to the write-off, not to this fill-up.
        /// </summary>
        public LancamentoContabilBO Contabiliza(FichaDeEstoqueBO.Item baixaDeEstoque, int idContaDebito, int? idCentroDeCusto)
        {
            var lancamento = new LancamentoContabilBO()
            {
                DataReferencia = DataReferencia,
                Historico = baixaDeEstoque.Historico,
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = LocalDeArmazenagem.IdEmpresa,
                IdOrigem = baixaDeEstoque.Id,
                NumeroDocumento = baixaDeEstoque.NumeroDocumento,
                Origem = "MovimentoDeEstoque",
                Repositorio = repositorio,
                Valor = baixaDeEstoque.ValorMovimento
            };

            // The rural property comes from the location's state registration and the business
            // unit from the cost center. Either is null when any link in its chain is missing.
            var partidaDebito = new LancamentoContabilBO.Partida()
            {
                IdCentroDeCustos = idCentroDeCusto,
                IdContaContabil = idContaDebito,
                IdImovelRural = LocalDeArmazenagem.InscricaoEstadualBO?.ImovelPrincipal?.Id,
                IdUnidadeDeNegocios = idCentroDeCusto.HasValue ? repositorio.CentrosDeCustos.Consulta(idCentroDeCusto.Value)?.IdUnidade : null,
                Quantidade = Quantidade,
                Repositorio = repositorio,
                ValorDebito = baixaDeEstoque.ValorMovimento
            };
            lancamento.AdicionaPartida(partidaDebito);

            var partidaCredito = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                Repositorio = repositorio,
                ValorCredito = baixaDeEstoque.ValorMovimento
            };
            lancamento.AdicionaPartida(partidaCredito);
            
            lancamento.Valida();

            return lancamento;
        }
    }
}
