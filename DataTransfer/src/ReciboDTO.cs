/*
 * Holds one receipt's fields, each stored through a setter that compares the old and new value
 * and, only on a real change, stores it and then calls SendPropertyChanging with that property's
 * name. Setting Id also writes the new number into Texto wherever the placeholder still appears.
 * Valida checks the fields together and reports every failure in one exception.
 */
using System;
using System.Text;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using Constants;

namespace DataTransfer.DTO
{
    public class ReciboDTO : DTOBase
    {
        private int id;
        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                // Only an actual change replaces the placeholder. Because the token is consumed, a
                // later Id change cannot update Texto. Texto must therefore be set before Id for
                // the substitution to happen at all. For example, "Recibo [Numero do Recibo]" with
                // Id set to 42 becomes "Recibo 42".
                if ((this.id != value))
                {
                    this.id = value;
                    this.SendPropertyChanging(PropertyNames.Id);
                    if (Texto != null)
                    {
                        // This assignment goes through the Texto setter, so it raises its own
                        // SendPropertyChanging for Texto.
                        Texto = Texto.Replace("[Numero do Recibo]", id.ToString());
                    }
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        public byte[] TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
            set
            {
                // Object.Equals on arrays compares references, so a new array holding the same
                // bytes still counts as a change.
                if ((Object.Equals(this.timeStamp, value) == false))
                {
                    this.timeStamp = value;
                    this.SendPropertyChanging(PropertyNames.TimeStamp);
                }
            }
        }

        private System.DateTime dataDeEmissao;
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this.dataDeEmissao;
            }
            set
            {
                // DateTime.Equals compares ticks and ignores Kind. A value equal in ticks to the
                // stored one is therefore skipped, even if its Kind differs.
                if ((DateTime.Equals(this.dataDeEmissao, value) == false))
                {
                    // SpecifyKind relabels the value as UTC without shifting the clock time.
                    this.dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.SendPropertyChanging(PropertyNames.DataDeEmissao);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valor;
        public decimal Valor
        {
            get
            {
                return this.valor;
            }
            set
            {
                // decimal.Equals ignores scale, so changing 1.0 to 1.00 raises no notification.
                if ((decimal.Equals(this.valor, value) == false))
                {
                    this.valor = value;
                    this.SendPropertyChanging(PropertyNames.Valor);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string origem;
        public string Origem
        {
            get
            {
                return this.origem;
            }
            set
            {
                // The comparison is ordinal, so a change of letter case alone is treated as a
                // change.
                if ((String.Equals(this.origem, value, StringComparison.Ordinal) == false))
                {
                    this.origem = value;
                    this.SendPropertyChanging(PropertyNames.Origem);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idOrigem;
        public int IdOrigem
        {
            get
            {
                return this.idOrigem;
            }
            set
            {
                if ((this.idOrigem != value))
                {
                    this.idOrigem = value;
                    this.SendPropertyChanging(PropertyNames.IdOrigem);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string texto;
        public string Texto
        {
            get
            {
                return this.texto;
            }
            set
            {
                if ((String.Equals(this.texto, value, StringComparison.Ordinal) == false))
                {
                    this.texto = value;
                    this.SendPropertyChanging(PropertyNames.Texto);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> idFornecedor;
        public Nullable<int> IdFornecedor
        {
            get
            {
                return this.idFornecedor;
            }
            set
            {
                // Nullable.Equals treats two nulls as equal, so repeated null assignments are
                // ignored.
                if ((Nullable.Equals(this.idFornecedor, value) == false))
                {
                    this.idFornecedor = value;
                    this.SendPropertyChanging(PropertyNames.IdFornecedor);
                }
            }
        }

        public void Valida()
        {
            // Each failed check appends its own line, so all problems are reported together
            // instead of stopping at the first.
            var mensagemDeErro = new StringBuilder();

            // The bounds are today's local midnight shifted by years. A time after midnight on the
            // last allowed day fails the upper check.
            var dataMinima = DateTime.Today.AddYears(-5);
            var dataMaxima = DateTime.Today.AddYears(1);
            if (DataDeEmissao.CompareTo(dataMinima) < 0 || DataDeEmissao.CompareTo(dataMaxima) > 0)
                mensagemDeErro.AppendLine("Data de emissão inválida!");

            if (Valor <= 0)
                mensagemDeErro.AppendLine("Valor inválido!");

            // The null test runs first, so Contains is never asked about a null origin.
            if (Origem == null || !Constants.Constants.OrigensDeRecibos.Origens.Contains(Origem))
                mensagemDeErro.AppendLine("Origem inválida!");

            if (IdOrigem <= 0)
                mensagemDeErro.AppendLine("Identificador da origem inválido!");

            // Trim makes whitespace-only text count as missing.
            if (Texto == null || Texto.Trim().Length == 0)
                mensagemDeErro.AppendLine("Texto não informado!");

            // Id and IdFornecedor are not checked here.
            if (mensagemDeErro.Length > 0)
                throw new Exception(mensagemDeErro.ToString());
        }
    }
}
