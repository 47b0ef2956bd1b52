using Constants.VO;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using System;
using System.Diagnostics;

namespace Domain.Imobilizado
{
    /// <summary>
    /// Representa a movimentação de um item do imobilizado.
    /// </summary>
    public class MovimentoDeImobilizadoBO : BasicBO
    {
        private int idItem;

        private int? idAnoAgricola;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idTipo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dataDeReferencia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDoMovimento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valor;

        private ItemDeImobilizadoBO itemDeImobilizado;

        private AnoAgricolaBO anoAgricola;

        #region Propriedades

        /// <summary>
        /// Obtém ou define o identificador do item do imobilizado.
        /// </summary>
        public int IdItem
        {
            get => idItem;
            set
            {
                if (idItem == value) return;
                // Raising ItemDeImobilizado and Referencia lets bound views re-read the item; the
                // cached item is cleared so the next read loads the new id. It is cleared before
                // the store, as PropertyChanged.Fody raises the notices right after it.
                itemDeImobilizado = null;
                idItem = value;
                RaisePropertiesChanged(PropertyNames.ItemDeImobilizado, PropertyNames.Referencia, PropertyNames.IdItem);
            }
        }

        /// <summary>
        /// Obtém ou define o identificador de tipo de movimentação.
        /// </summary>
        public int IdTipo
        {
            get => idTipo;
            set
            {
                if (idTipo == value) return;
                idTipo = value;
                RaisePropertiesChanged(PropertyNames.IdTipo);
            }
        }

        /// <summary>
        /// Obtém ou define o identificador do usuário que efetuou a movimentação
        /// </summary>
        public int IdUsuario
        {
            get => idUsuario;
            set
            {
                if (idUsuario == value) return;
                idUsuario = value;
                RaisePropertiesChanged(PropertyNames.IdUsuario);
            }
        }

        /// <summary>
        /// Obtém ou define o identificador do ano agrícola à qual a movimentação se refere.
        /// </summary>
        public int? IdAnoAgricola
        {
            get => idAnoAgricola;
            set
            {
                if (idAnoAgricola == value) return;
                // Referencia changes too, because in annual mode it is built from the agricultural
                // year; the cached year is dropped so the next read reloads it, before the store,
                // as for IdItem.
                anoAgricola = null;
                idAnoAgricola = value;
                RaisePropertiesChanged(PropertyNames.AnoAgricola, PropertyNames.Referencia, PropertyNames.IdAnoAgricola);
            }
        }

        /// <summary>
        /// Obtém ou define a data da referência da movimentação.
        /// </summary>
        public DateTime? DataDeReferencia
        {
            get => dataDeReferencia;
            set
            {
                if (dataDeReferencia == value) return;
                dataDeReferencia = value;
                // Referencia depends on this date when the item's depreciation is monthly.
                RaisePropertiesChanged(PropertyNames.Referencia, PropertyNames.DataDeReferencia);
            }
        }

        /// <summary>
        /// Obtém ou define a data do movimento.
        /// </summary>
        public DateTime DataDoMovimento
        {
            get => dataDoMovimento;
            set
            {
                if (dataDoMovimento == value) return;
                dataDoMovimento = value;
                RaisePropertiesChanged(PropertyNames.DataDoMovimento);
            }
        }

        /// <summary>
        /// Obtém ou define o valor da movimentação.
        /// </summary>
        public decimal Valor
        {
            get => valor;
            set
            {
                if (valor == value) return;
                valor = value;
                RaisePropertiesChanged(PropertyNames.Valor);
            }
        }

        /// <summary>
        /// Obtém a representação do período da depreciação (ano ou mês/ano).
        /// </summary>
        public string Referencia => ItemDeImobilizado.IsDepreciacaoAnual ? AnoAgricola.AnoFormatado : DataDeReferencia.Value.ToString("MM/yyyy");

        /// <summary>
        /// Loaded lazily from the repository on first access and cached until IdItem changes.
        /// Throws if there is no repository or the id is not found.
        /// </summary>
        public ItemDeImobilizadoBO ItemDeImobilizado
        {
            get
            {
                if (itemDeImobilizado != null) return itemDeImobilizado;

                if (repositorio == null) throw new Exception("Falha ao acessar repositório do imobilizado!");

                itemDeImobilizado = repositorio.ItensDoImobilizado.Consulta(idItem);
                if (itemDeImobilizado == null) throw new Exception($"Item de imobilizado {idItem} não encontrado!");

                itemDeImobilizado.Repositorio = repositorio;
                return itemDeImobilizado;
            }
        }

        /// <summary>
        /// Returns null when there is no IdAnoAgricola. Otherwise it loads and caches the year, and
        /// throws if the repository is missing or the year is not found.
        /// </summary>
        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                if (anoAgricola != null) return anoAgricola;
                if (!idAnoAgricola.HasValue) return null;
                if (repositorio == null) throw new Exception("Falha ao acessar repositório de anos!");

                anoAgricola = repositorio.AnosAgricolas.ConsultaAno(idAnoAgricola.Value);
                if (anoAgricola == null) throw new Exception("Ano agrícola não encontrado!");

                anoAgricola.Repositorio = repositorio;
                return anoAgricola;
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Gera o lançamento contábil correspondente à depreciação.
        /// </summary>
        public LancamentoContabilBO Contabiliza()
        {
            // Monthly movements have no IdAnoAgricola, so the year is looked up from the reference
            // date. That date must then have a value.
            var ano = IdAnoAgricola.HasValue ? AnoAgricola : repositorio.AnosAgricolas.ConsultaAno(DataDeReferencia.Value);
            if (ano == null) throw new Exception("Ano não encontrado!");

            // The history text is upper-cased and an absent fleet code becomes an empty string.
            // IdOrigem ties the entry back to this movement.
            var lancamentoContabil = new LancamentoContabilBO
            {
                DataReferencia = DataDoMovimento,
                Historico = $"DEPRECIAÇÃO {ItemDeImobilizado.Descricao} {ItemDeImobilizado.CodigoDeFrota ?? string.Empty} - REF.{Referencia}".ToUpper(),
                IdAnoAgricola = ano.Id,
                IdEmpresa = ItemDeImobilizado.IdEmpresa,
                IdOrigem = Id,
                Origem = "Depreciação",
                Repositorio = repositorio,
                Valor = Valor
            };

            // The depreciation expense account is debited. IdContaContabilDepreciacao.Value throws
            // if the item has no depreciation account.
            var debito = new LancamentoContabilBO.Partida()
            {
                IdCentroDeCustos = ItemDeImobilizado.IdCentroDeCustoDepreciacao,
                IdUnidadeDeNegocios = ItemDeImobilizado.CentroDeCustoDepreciacao?.IdUnidade,
                IdContaContabil = ItemDeImobilizado.IdContaContabilDepreciacao.Value,
                ValorDebito = Valor
            };
            lancamentoContabil.AdicionaPartida(debito);

            // The asset's own account is credited for the same Valor, so debit and credit balance.
            var credito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = ItemDeImobilizado.IdContaContabil,
                ValorCredito = Valor
            };
            lancamentoContabil.AdicionaPartida(credito);

            // Validation runs only after both entries are added, so the entry it checks is
            // complete.
            lancamentoContabil.Valida();
            return lancamentoContabil;
        }

        #endregion
    }
}
