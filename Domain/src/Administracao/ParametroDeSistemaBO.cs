/*
 * Holds one named system parameter whose value is kept as a string and read back through typed
 * views: int, nullable int, decimal, DateTime, nullable DateTime, bool and a list of ints. The
 * views are computed from Valor on each read, so the Valor setter announces every view before
 * Valor itself. Atualiza copies a full DTO, while AtualizaValor changes only the value.
 */
using System;
using System.Collections.Generic;
using Constants.Enums;
using Infra;
using Infra.TypeExtension;
using DataTransfer.DTO;
using System.Diagnostics;

namespace Domain.Administracao
{
    public class ParametroDeSistemaBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;
        public string Nome
        {
            get => nome;
            set
            {
                if (String.Equals(nome, value, StringComparison.Ordinal)) return;
                nome = value;
                this.OnPropertyChanged(JsonLabels.Nome);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string valor;
        public string Valor
        {
            get => valor;
            set
            {
                // An equal string, compared ordinally, returns early and raises none of the eight
                // notices.
                if (String.Equals(valor, value, StringComparison.Ordinal)) return;
                valor = value;
                this.OnPropertyChanged(JsonLabels.ValorAsInt);
                this.OnPropertyChanged(JsonLabels.ValorAsNulableInt);
                this.OnPropertyChanged(JsonLabels.ValorAsDecimal);
                this.OnPropertyChanged(JsonLabels.ValorAsDateTime);
                this.OnPropertyChanged(JsonLabels.ValorAsNullableDateTime);
                this.OnPropertyChanged(JsonLabels.ValorAsBool);
                this.OnPropertyChanged(JsonLabels.ValorAsIntList);
                this.OnPropertyChanged(JsonLabels.Valor);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descricao;
        public string Descricao
        {
            get => descricao;
            set
            {
                if (String.Equals(descricao, value, StringComparison.Ordinal)) return;
                descricao = value;
                this.OnPropertyChanged(JsonLabels.Descricao);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool protegido;
        public bool Protegido
        {
            get => protegido;
            set
            {
                if (protegido == value) return;
                protegido = value;
                this.OnPropertyChanged(JsonLabels.Protegido);
            }
        }

        /// <summary>
        /// The conversions are handed to the Infra helpers; what null or unparsable text yields is
        /// whatever those helpers return.
        /// </summary>
        public int ValorAsInt {
            get {
                return MyInteger.ToInt(Valor);
            }
        }
        public int? ValorAsNulableInt {
            get {
                return MyInteger.ToNulableInt(Valor);
            }
        }
        public decimal ValorAsDecimal {
            get {
                return MyDecimal.ToDecimal(this.Valor);
            }
        }
        public DateTime ValorAsDateTime {
            get {
                return MyDate.ToDateTime(this.Valor);
            }
        }
        public DateTime? ValorAsNullableDateTime {
            get {
                return MyDate.FromString(this.Valor);
            }
        }
        /// <summary>
        /// Reads yes/no text after trimming and upper-casing it: " sim " becomes "SIM" and gives
        /// true, "n" gives false, "1" gives true, and null, empty, "0" or any text outside the
        /// accepted forms, such as "2", gives false.
        /// </summary>
        public Boolean ValorAsBool {
            get {
                if (this.Valor == null)
                    return false;
                string upper = this.Valor.Trim().ToUpper();
                if (upper.Length == 0 || upper == "0")
                    return false;
                if (upper == "1")
                    return true;
                // Both the accented and the unaccented spelling are accepted as no.
                if (upper == "NÃO" || upper == "NAO" || upper == "N")
                    return false;
                if (upper == "SIM" || upper == "S")
                    return true;
                return false;
            }
        }
        public List<int> ValorAsIntList {
            get {
                return StringExtension.ToIntList(this.Valor);
            }
        }

        public void Atualiza(ParametroDeSistemaDTO parametroDTO) {
            Descricao = parametroDTO.Descricao;
            Id = parametroDTO.Id;
            Nome = parametroDTO.Nome;
            Protegido = parametroDTO.Protegido;
            TimeStamp = parametroDTO.TimeStamp;
            Valor = parametroDTO.Valor;
        }

        /// <summary>
        /// Goes through the Valor setter, so the typed views are announced exactly as when Atualiza
        /// changes the value.
        /// </summary>
        public void AtualizaValor(string valor) {
            this.Valor = valor;
        }
    }
}
