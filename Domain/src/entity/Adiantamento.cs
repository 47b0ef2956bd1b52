/*
 * Maps one row of an advance-account movement through LINQ to SQL and exposes each value as a
 * property that raises a change notification. Every setter follows the same pattern: compare the
 * incoming value with its backing field, return with no side effect when they match, and otherwise
 * store it and call RaisePropertyChanged with the matching PropertyNames entry. Properties marked
 * [Column] are loaded from and saved to the table. The rest, from IdEmpresa down to Partidas, are
 * ignored by the mapping and keep only what other code assigns in memory. Data is the only setter
 * that alters what it stores, because it stamps the value as UTC.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using Domain.interfaces;
using System.Diagnostics;

namespace Domain.entity
{
    /// <summary>
    /// With no Name given, LINQ to SQL maps the class to a table named after it. The Column
    /// attributes here set no Storage, so rows are read and written through the public setters.
    /// Materializing a row therefore raises one notification for each column whose loaded value
    /// differs from the field default.
    /// </summary>
    [Table]
    public class Adiantamento : BasicEntity, IMovimentoDeEstoque
    {
        /// <summary>
        /// Every backing field except data is hidden from debugger variable windows, so inspect the
        /// property instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idContaDeAdiantamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string natureza;
        /// <summary>
        /// This field has no DebuggerBrowsable attribute, so debuggers list it as well as the Data
        /// property. It holds Unspecified Kind until Data is first assigned, and Utc Kind
        /// afterwards.
        /// </summary>
        private System.DateTime data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string historico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idLocalArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal precoUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idMovimentacaoFinanceira;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal custoMedio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime dataEHora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string origemDaBaixa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idOrigemDaBaixa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idImovelRural;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idOrdemDeCompra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorCredito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDebito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal saldo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idContaContabilContraPartida;
        /// <summary>
        /// Starts as null, and nothing in this class creates the list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<IntegracaoDeNotaFiscalDeFornecedor> integracoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<PartidaContabil> partidas;

        /// <summary>
        /// IsDbGenerated lets the database assign the key on insert, and LINQ to SQL writes the
        /// generated value back through this setter. Zero is both the field default and a skipped
        /// assignment, so setting 0 on a new entity raises nothing.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;
                id = value;
                RaisePropertyChanged(PropertyNames.Id);
            }
        }

        /// <summary>
        /// IsVersion makes LINQ to SQL include this value in the WHERE clause of updates and
        /// deletes and refresh it afterwards. If the row changed elsewhere in between, the submit
        /// fails with a change conflict and does not overwrite the row.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                // object.Equals on two byte arrays compares references, not contents. A fresh
                // array with identical bytes is still stored and notified, and only the same
                // instance, or null replacing null, is skipped.
                if (object.Equals(timeStamp, value))
                    return;
                timeStamp = value;
                RaisePropertyChanged(PropertyNames.TimeStamp);
            }
        }

        /// <summary>
        /// This column is non-nullable, unlike most id columns here, so an entity whose value was
        /// never assigned is saved with 0 rather than NULL.
        /// </summary>
        [Column]
        public int IdContaDeAdiantamento
        {
            get => idContaDeAdiantamento;
            set
            {
                if (idContaDeAdiantamento == value)
                    return;
                idContaDeAdiantamento = value;
                RaisePropertyChanged(PropertyNames.IdContaDeAdiantamento);
            }
        }

        [Column]
        public string Natureza
        {
            get => natureza;
            set
            {
                // Ordinal comparison is case-sensitive and ignores culture. Changing only the
                // letter case notifies, and null against any non-null string also counts as a
                // change.
                if (string.Equals(natureza, value, StringComparison.Ordinal))
                    return;
                natureza = value;
                RaisePropertyChanged(PropertyNames.Natureza);
            }
        }

        [Column]
        public DateTime Data
        {
            get => data;
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind. Assigning the same clock
                // time with a different Kind returns here, and the stored Kind stays as it was.
                if (DateTime.Equals(data, value))
                    return;
                // SpecifyKind relabels the value without converting it, so a Local 10:00 is stored
                // as 10:00 UTC and is not shifted by the machine's offset. Callers that need a
                // true UTC instant must convert before assigning.
                data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                RaisePropertyChanged(PropertyNames.Data);
            }
        }

        [Column]
        public string Historico
        {
            get => historico;
            set
            {
                if (string.Equals(historico, value, StringComparison.Ordinal))
                    return;
                historico = value;
                RaisePropertyChanged(PropertyNames.Historico);
            }
        }

        [Column]
        public decimal Valor
        {
            get => valor;
            set
            {
                // The static decimal.Equals compares numeric value and ignores scale. Replacing
                // 5.0m with 5.00m is skipped, and the stored value keeps its single decimal place.
                if (decimal.Equals(valor, value))
                    return;
                valor = value;
                RaisePropertyChanged(PropertyNames.Valor);
            }
        }

        [Column]
        public string NumeroDocumento
        {
            get => numeroDocumento;
            set
            {
                if (string.Equals(numeroDocumento, value, StringComparison.Ordinal))
                    return;
                numeroDocumento = value;
                RaisePropertyChanged(PropertyNames.NumeroDocumento);
            }
        }

        [Column]
        public string Tipo
        {
            get => tipo;
            set
            {
                if (string.Equals(tipo, value, StringComparison.Ordinal))
                    return;
                tipo = value;
                RaisePropertyChanged(PropertyNames.Tipo);
            }
        }

        [Column]
        public int? IdLocalArmazenagem
        {
            get => idLocalArmazenagem;
            set
            {
                // int.Equals here resolves to the static object.Equals, which boxes both
                // nullables. Two nulls are equal and skipped, while null and 0 differ, so clearing
                // a zero id notifies.
                if (int.Equals(idLocalArmazenagem, value))
                    return;
                idLocalArmazenagem = value;
                RaisePropertyChanged(PropertyNames.IdLocalArmazenagem);
            }
        }

        [Column]
        public int? IdItemDeEstoque
        {
            get => idItemDeEstoque;
            set
            {
                if (int.Equals(idItemDeEstoque, value))
                    return;
                idItemDeEstoque = value;
                RaisePropertyChanged(PropertyNames.IdItemDeEstoque);
            }
        }

        [Column]
        public decimal Quantidade
        {
            get => quantidade;
            set
            {
                if (decimal.Equals(quantidade, value))
                    return;
                quantidade = value;
                RaisePropertyChanged(PropertyNames.Quantidade);
            }
        }

        [Column]
        public decimal PrecoUnitario
        {
            get => precoUnitario;
            set
            {
                if (decimal.Equals(precoUnitario, value))
                    return;
                precoUnitario = value;
                RaisePropertyChanged(PropertyNames.PrecoUnitario);
            }
        }

        [Column]
        public int? IdContaCorrente
        {
            get => idContaCorrente;
            set
            {
                if (int.Equals(idContaCorrente, value))
                    return;
                idContaCorrente = value;
                RaisePropertyChanged(PropertyNames.IdContaCorrente);
            }
        }

        [Column]
        public int IdAnoAgricola
        {
            get => idAnoAgricola;
            set
            {
                if (idAnoAgricola == value)
                    return;
                idAnoAgricola = value;
                RaisePropertyChanged(PropertyNames.IdAnoAgricola);
            }
        }

        [Column]
        public int? IdMovimentacaoFinanceira
        {
            get => idMovimentacaoFinanceira;
            set
            {
                if (int.Equals(idMovimentacaoFinanceira, value))
                    return;
                idMovimentacaoFinanceira = value;
                RaisePropertyChanged(PropertyNames.IdMovimentacaoFinanceira);
            }
        }

        /// <summary>
        /// Stored exactly as assigned. The class derives nothing from Quantidade, PrecoUnitario or
        /// Valor, so keeping these values consistent is left to the code that fills them.
        /// </summary>
        [Column]
        public decimal CustoMedio
        {
            get => custoMedio;
            set
            {
                if (decimal.Equals(custoMedio, value))
                    return;
                custoMedio = value;
                RaisePropertyChanged(PropertyNames.CustoMedio);
            }
        }

        [Column]
        public int IdUsuario
        {
            get => idUsuario;
            set
            {
                if (idUsuario == value)
                    return;
                idUsuario = value;
                RaisePropertyChanged(PropertyNames.IdUsuario);
            }
        }

        /// <summary>
        /// Unlike Data, this setter keeps the Kind of the incoming value, so the field holds Local,
        /// Utc or Unspecified values exactly as they arrive.
        /// </summary>
        [Column]
        public DateTime DataEHora
        {
            get => dataEHora;
            set
            {
                if (DateTime.Equals(dataEHora, value))
                    return;
                dataEHora = value;
                RaisePropertyChanged(PropertyNames.DataEHora);
            }
        }

        [Column]
        public string OrigemDaBaixa
        {
            get => origemDaBaixa;
            set
            {
                if (string.Equals(origemDaBaixa, value, StringComparison.Ordinal))
                    return;
                origemDaBaixa = value;
                RaisePropertyChanged(PropertyNames.OrigemDaBaixa);
            }
        }

        /// <summary>
        /// Nothing here pairs this id with OrigemDaBaixa, so either may be set, changed or cleared
        /// without the other.
        /// </summary>
        [Column]
        public int? IdOrigemDaBaixa
        {
            get => idOrigemDaBaixa;
            set
            {
                if (int.Equals(idOrigemDaBaixa, value))
                    return;
                idOrigemDaBaixa = value;
                RaisePropertyChanged(PropertyNames.IdOrigemDaBaixa);
            }
        }

        [Column]
        public int? IdUnidadeDeNegocio
        {
            get => idUnidadeDeNegocio;
            set
            {
                if (int.Equals(idUnidadeDeNegocio, value))
                    return;
                idUnidadeDeNegocio = value;
                RaisePropertyChanged(PropertyNames.IdUnidadeDeNegocio);
            }
        }

        [Column]
        public int? IdImovelRural
        {
            get => idImovelRural;
            set
            {
                if (int.Equals(idImovelRural, value))
                    return;
                idImovelRural = value;
                RaisePropertyChanged(PropertyNames.IdImovelRural);
            }
        }

        [Column]
        public int? IdOrdemDeCompra
        {
            get => idOrdemDeCompra;
            set
            {
                if (int.Equals(idOrdemDeCompra, value))
                    return;
                idOrdemDeCompra = value;
                RaisePropertyChanged(PropertyNames.IdOrdemDeCompra);
            }
        }

        /// <summary>
        /// From here on no property carries [Column], so LINQ to SQL neither loads nor saves these
        /// values. They start at 0 or null and hold only what code assigns in memory.
        /// </summary>
        public int IdEmpresa
        {
            get => idEmpresa;
            set
            {
                if (idEmpresa == value)
                    return;
                idEmpresa = value;
                RaisePropertyChanged(PropertyNames.IdEmpresa);
            }
        }

        public decimal ValorCredito
        {
            get => valorCredito;
            set
            {
                if (decimal.Equals(valorCredito, value))
                    return;
                valorCredito = value;
                RaisePropertyChanged(PropertyNames.ValorCredito);
            }
        }

        public decimal ValorDebito
        {
            get => valorDebito;
            set
            {
                if (decimal.Equals(valorDebito, value))
                    return;
                valorDebito = value;
                RaisePropertyChanged(PropertyNames.ValorDebito);
            }
        }

        /// <summary>
        /// Saldo is not computed from ValorCredito and ValorDebito. All three are stored as
        /// assigned, so code that changes a credit or a debit must also set Saldo itself.
        /// </summary>
        public decimal Saldo
        {
            get => saldo;
            set
            {
                if (decimal.Equals(saldo, value))
                    return;
                saldo = value;
                RaisePropertyChanged(PropertyNames.Saldo);
            }
        }

        public string NomeDoItemDeEstoque
        {
            get => nomeDoItemDeEstoque;
            set
            {
                if (string.Equals(nomeDoItemDeEstoque, value, StringComparison.Ordinal))
                    return;
                nomeDoItemDeEstoque = value;
                RaisePropertyChanged(PropertyNames.NomeDoItemDeEstoque);
            }
        }

        public int? IdContaContabilContraPartida
        {
            get => idContaContabilContraPartida;
            set
            {
                if (int.Equals(idContaContabilContraPartida, value))
                    return;
                idContaContabilContraPartida = value;
                RaisePropertyChanged(PropertyNames.IdContaContabilContraPartida);
            }
        }

        /// <summary>
        /// Change is detected by reference, so adding or removing items on the current list raises
        /// no notification. Only assigning a different list instance, or null, notifies.
        /// </summary>
        public List<IntegracaoDeNotaFiscalDeFornecedor> Integracoes
        {
            get => integracoes;
            set
            {
                if (object.Equals(integracoes, value))
                    return;
                integracoes = value;
                RaisePropertyChanged(PropertyNames.Integracoes);
            }
        }

        /// <summary>
        /// The same reference rule as Integracoes applies. Replace the list instead of mutating it
        /// when listeners need to see the change.
        /// </summary>
        public List<PartidaContabil> Partidas
        {
            get => partidas;
            set
            {
                if (object.Equals(partidas, value))
                    return;
                partidas = value;
                RaisePropertyChanged(PropertyNames.Partidas);
            }
        }
    }
}
